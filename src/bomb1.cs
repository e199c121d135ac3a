/*
 * When OnSelect receives a number word from "zero" to "nine", the bomb spawns the matching prefab
 * with its own position and rotation and then destroys itself. The ten digit fields hold those
 * prefabs, one per word, and the switch is the only place they are read.
 */
using UnityEngine;

public class bomb1 : MonoBehaviour
{
    public GameObject start;
    /// <summary>
    /// If a word's prefab field is left unassigned, Instantiate throws for that word and the bomb
    /// is then not destroyed.
    /// </summary>
    public GameObject zero;
    public GameObject one;
    public GameObject two;
    public GameObject three;
    public GameObject four;
    public GameObject five;
    public GameObject six;
    public GameObject seven;
    public GameObject eight;
    public GameObject nine;

    void OnSelect(string command)
    {
        // Matching is exact and case-sensitive, so "Zero" or "zero " spawns nothing.
        switch (command)
        {
            // Any other command matches no case and leaves the bomb untouched.
            case "zero":
                // Instantiate runs first and reads this transform, and Unity defers Destroy until
                // the end of the frame.
                Instantiate(zero, transform.position, transform.rotation);
                Destroy(gameObject);
                break;

            case "one":
                Instantiate(one, transform.position, transform.rotation);
                Destroy(gameObject);
                break;

            case "two":
                Instantiate(two, transform.position, transform.rotation);
                Destroy(gameObject);

                break;

            case "three":
                Instantiate(three, transform.position, transform.rotation);
                Destroy(gameObject);

                break;

            case "four":
                Instantiate(four, transform.position, transform.rotation);
                Destroy(gameObject);
                break;

            case "five":
                Instantiate(five, transform.position, transform.rotation);
                Destroy(gameObject);
                break;

            case "six":
                Instantiate(six, transform.position, transform.rotation);
                Destroy(gameObject);
                break;

            case "seven":
                Instantiate(seven, transform.position, transform.rotation);
                Destroy(gameObject);
                break;

            case "eight":
                Instantiate(eight, transform.position, transform.rotation);
                Destroy(gameObject);
                break;

            case "nine":
                Instantiate(nine, transform.position, transform.rotation);
                Destroy(gameObject);
                break;
        }
    }
}
