/*
 * Fires the Animator's "Open" trigger when the player character enters this trigger.
 */
using UnityEngine;

public class OpenDoor : MonoBehaviour
{
	void OnTriggerEnter2D (Collider2D _other)
	{
		if (_other.gameObject == GameManager.instance.character.gameObject) {
			GetComponent<Animator> ().SetTrigger ("Open");
		}
	}
}
