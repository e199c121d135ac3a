using UnityEngine;

public class closeinstructions : MonoBehaviour {
	
	// here we detect a simple click
	public GameObject panel;
	/// <summary>
	/// Hides the panel on click; openinstructions shows it again.
	/// </summary>
	void OnClick()
	{
		panel.SetActive (false);
		}
	}
