/*
 * Handles taps for digit entry. Tapping an object tagged star or 1 to 9 plays that object's sound,
 * shows and animates the pad, and stores the object as target. Tapping a pad key tagged one to
 * nine hides the pad and replaces target with the matching prefab at the same position and
 * rotation. Awake also starts an ad banner.
 */
using UnityEngine;
using System.Collections;using System.Runtime.InteropServices ;

public class selection : MonoBehaviour
{


	public GameObject pad;
	public GameObject pad_sound ;
	public GameObject one;
	public GameObject two;
	public GameObject three;
	public GameObject four;
	public GameObject five;
	public GameObject six;
	public GameObject seven;
	public GameObject eight;
	public GameObject nine;
	/// <summary>
	/// Slot object chosen by the latest star or digit tap; a pad key replaces this object.
	/// </summary>
	public GameObject target ;
		/// <summary>
		/// Initializes the ad plugin with the given publisher id string and places a 320x50 phone
		/// banner at bottom center.
		/// </summary>
		void Awake(){
		
			AdMobAndroid.init("YOUR_ADMOB_PUBLISHER_ID");
			AdMobAndroid.createBanner( AdMobAndroidAd.phone320x50, AdMobAdPlacement.BottomCenter );
		
	}
	// Use this for initialization
	void Start ()
	{
		// The pad stays hidden until a slot is tapped.
		pad.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnTap (TapGesture gesture){
		
	// Dispatches on the tapped object's tag; unlisted tags and bomb do nothing.
	switch(gesture.Selection.tag){
		// Star and digit tags share one behaviour, so a slot already holding a digit can be tapped
		// again to change it.
		case "star":
			gesture.Selection.gameObject.audio.Play ();
			pad.SetActive(true);
				pad.animation.Play ();
				target=gesture.Selection.gameObject;
				
		break;
		case "1":
			gesture.Selection.gameObject.audio.Play();
			pad.SetActive(true);
			pad.animation.Play();
		target=gesture.Selection.gameObject;
		break;
		case "2":
			gesture.Selection.gameObject.audio.Play ();
			pad.SetActive(true);
			pad.animation.Play();
			target=gesture.Selection.gameObject;
		break;
		case "3":
			gesture.Selection.gameObject.audio.Play();
			pad.SetActive(true);
			pad.animation.Play();
		target=gesture.Selection.gameObject;
		break;
		case "4":
			gesture.Selection.gameObject.audio.Play ();
			pad.SetActive(true);
			pad.animation.Play();
		target=gesture.Selection.gameObject;
		break;
		case "5":
			gesture.Selection.gameObject.audio.Play();
			pad.SetActive(true);
			pad.animation.Play();
		target=gesture.Selection.gameObject;break;
		case "6":
			gesture.Selection.gameObject.audio.Play();
			pad.SetActive(true);
			pad.animation.Play();
		target=gesture.Selection.gameObject;
		break;
		case "7":
			gesture.Selection.gameObject.audio.Play();
			pad.SetActive(true);
			pad.animation.Play();
		target=gesture.Selection.gameObject;
		break;
		case "8":
			gesture.Selection.gameObject.audio.Play();
			pad.SetActive(true);
			pad.animation.Play();
		target=gesture.Selection.gameObject;
		break;
		case "9":
			gesture.Selection.gameObject.audio.Play();
			pad.SetActive(true);
			pad.animation.Play();
		target=gesture.Selection.gameObject;
		break;
		// Each key plays the pad sound, hides the pad, spawns its prefab at target's position and
		// rotation, then destroys target.
		case "one":
			pad_sound.audio.Play ();
			pad.SetActive(false);
			Instantiate(one,target.transform.position,target.transform.rotation);
			Destroy(target);
			break;
		case "two":
			pad_sound.audio.Play ();
			pad.SetActive(false);
			Instantiate(two,target.transform.position,target.transform.rotation);
			Destroy(target);
			break;
		case "three":
			pad_sound.audio.Play ();
			pad.SetActive(false);
			Instantiate(three,target.transform.position,target.transform.rotation);
			Destroy(target);
			break;
		case "four":
			pad_sound.audio.Play ();
			pad.SetActive(false);
			Instantiate(four,target.transform.position,target.transform.rotation);
			Destroy(target);
			break;
		case "five":
			pad_sound.audio.Play ();
			pad.SetActive(false);
			Instantiate(five,target.transform.position,target.transform.rotation);
			Destroy(target);
			break;
		case "six":
			pad_sound.audio.Play ();
			pad.SetActive(false);
			Instantiate(six,target.transform.position,target.transform.rotation);
			Destroy(target);
			break;
		case "seven":
			pad_sound.audio.Play ();
			pad.SetActive(false);
			Instantiate(seven,target.transform.position,target.transform.rotation);
			Destroy(target);
			break;
		case "eight":
			pad_sound.audio.Play ();
			pad.SetActive(false);
			Instantiate(eight,target.transform.position,target.transform.rotation);
			Destroy(target);
			break;
		case "nine":
			pad_sound.audio.Play ();
			pad.SetActive(false);
			Instantiate(nine,target.transform.position,target.transform.rotation);
			Destroy(target);
			break;
		// bomb is matched explicitly but takes no action.
		case "bomb" :
		break;
		}
	}
	
}
