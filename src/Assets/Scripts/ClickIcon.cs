/*
 * Defines a component whose mouse-down handler takes no action.
 */
using UnityEngine;

public class ClickIcon : MonoBehaviour {

	void OnMouseDown () {
	}
	
}
