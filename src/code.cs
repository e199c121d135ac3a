using UnityEngine;
using System;

public class code : MonoBehaviour {

    public static Transform[] pos;
    public static GameObject[] numbers;

    void Start()
    {
        shuffle(numbers);
    }

    /// <summary>
    /// Integer Range excludes its upper bound, so r is 0..i and a slot may keep its entry. Only
    /// four entries are placed, so both arrays need at least four.
    /// </summary>
    public static void shuffle(GameObject[] arr)
    {
        for (int i = arr.Length - 1; i > 0; i--)
        {
            int r = UnityEngine.Random.Range(0, i + 1);
            GameObject tmp = arr[i];
            arr[i] = arr[r];
            arr[r] = tmp;
        }
        for (int j = 0; j < 4; j++)
        {
            numbers[j].transform.position = pos[j].position;
        }
    }
		
}
