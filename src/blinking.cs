/*
 * Start runs as a coroutine that flips the light on and off every waitingTime seconds, forever.
 */
using UnityEngine;
using System.Collections;

public class blinking : MonoBehaviour {

    public float waitingTime = 0.2f;

    // Use this for initialization
    IEnumerator Start()
    {
        for (; ; )
        {
            light.enabled = !light.enabled;
            yield return new WaitForSeconds(waitingTime);
        }
    }
}
