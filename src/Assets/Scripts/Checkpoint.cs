/*
 * When the player's child collider enters, saves progress and respawns here.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {
	
	void OnTriggerEnter2D (Collider2D _other) {
		if (_other.transform.parent && _other.transform.parent.gameObject == GameManager.instance.player){
			CheckPointManager.instance.SaveData(transform);
		}
	}
}
