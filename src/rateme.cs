/*
 * Opens a market store link through Application.OpenURL when clicked.
 */
using UnityEngine;

public class rateme : MonoBehaviour {

	void OnClick()
	{
		Application.OpenURL ("market://details?id=com.calnorexgames.defusethebombs");
	}
}
