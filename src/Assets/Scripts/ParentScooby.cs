/*
 * Sets the Scooby component's mOnElevator while the player is inside this trigger; leaving clears
 * it along with mCopyInput.
 */
using UnityEngine;

public class ParentScooby : MonoBehaviour
{
	public void OnTriggerEnter2D (Collider2D _other)
	{
		if (_other.gameObject == GameManager.instance.character.gameObject) {
			GameManager.instance.mScooby.GetComponent<Scooby> ().mOnElevator = true;
		}
	}

	public void OnTriggerExit2D (Collider2D _other)
	{
		if (_other.gameObject == GameManager.instance.character.gameObject) {
			GameManager.instance.mScooby.GetComponent<Scooby> ().mOnElevator = false;
			GameManager.instance.mScooby.GetComponent<Scooby> ().mCopyInput = false;
		}
	}

}
