using UnityEngine;

public class openinstructions : MonoBehaviour {

	// here we detect a simple click
	public GameObject panel;
	/// <summary>
	/// Shows the panel on click; closeinstructions hides it again.
	/// </summary>
	void OnClick()
	{
		panel.SetActive (true);
	}
}
