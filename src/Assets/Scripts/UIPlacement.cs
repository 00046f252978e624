/*
 * Each frame moves worldObjectToMove to the world point under this UI element, set to z 0, and
 * optionally prints both positions.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlacement : MonoBehaviour {

	public Text positionText;
	public GameObject worldObjectToMove;
    	
	void Update () {
		Vector3 screenPos = GetComponent<RectTransform>().position;
		// Treats the RectTransform position as a screen point for the main camera.
		Vector3 worldPos = Camera.main.ScreenToWorldPoint(screenPos);
		if (positionText){
			positionText.text = "Abs Pos: " + GetComponent<RectTransform>().position.ToString() + "\nWorld Pos: " + worldPos.ToString();
		}
		worldPos.z = 0;
		worldObjectToMove.transform.position = worldPos;
	}
}
