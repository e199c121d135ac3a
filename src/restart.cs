/*
 * Clicking zeroes the bomb count, refills kits and reloads scene 0.
 */
using UnityEngine;

public class restart : MonoBehaviour {
	void OnClick(){
		rays.bombnumber= 0;
		rays.diffusekit= 200;
		Application.LoadLevel(0);
	}
}
