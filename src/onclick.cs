/*
 * Starts a round from the menu. Start hides the game and green-parent objects. OnClick waits a
 * second, swaps the menu panels for the game and resets the static counters in rays. Update quits
 * on Escape.
 */
using UnityEngine;
using System.Collections;

public class onclick : MonoBehaviour {

    public GameObject classic;
    public GameObject tictoc;
    public GameObject instructions;
    public GameObject game;
    public GameObject mm;
    public GameObject greenparent;
    public static float wastedtime;
    public static bool levelstart = false;
    public GameObject white;
    public GameObject GameOver;

    void Start()
    {
        greenparent.SetActive(false);
        levelstart = false;
        game.SetActive(false);
    }

	void Update () {
		// Terminate the program with the "ESC" key.
        if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			Application.Quit();
		}
	}

    IEnumerator OnClick()
    {
        yield return new WaitForSeconds(1f);
        white.SetActive(false);
        GameOver.SetActive(false);
        mm.SetActive(false);
        // Captures timeSinceLevelLoad after the one-second wait, not at the moment of the click.
        wastedtime = Time.timeSinceLevelLoad;
        greenparent.SetActive(true);
        classic.SetActive(false);
        tictoc.SetActive(false);
        instructions.SetActive(false);
        game.SetActive(true);
        rays.diffusekit = 200;
        rays.bombnumber = 0;
    }
}
