/*
 * A one-way platform: its box collider is disabled at start and enabled only once the player is
 * above it. With fallAndBreak, touching layer 9 makes the body dynamic, and touching layer 12
 * hides it and shows objectOnBreak.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{
	public bool mOn = false;
	BoxCollider2D boxCollider;
	public bool fallAndBreak;
	public GameObject objectOnBreak;

	// Use this for initialization
	void Start ()
	{
		if (GetComponent<BoxCollider2D> ()) {
			boxCollider = GetComponent<BoxCollider2D> ();
			boxCollider.enabled = false;
		}
	}
	
	void FixedUpdate ()
	{
		// The collider turns on when the player is more than 0.5 above the platform and off when
		// more than 0.5 below. Between those bounds the last state holds, so the player can jump
		// up through it and land on it.
		if (GameManager.instance.character.transform.position.y > transform.position.y + 0.5f && !mOn) {
			boxCollider.enabled = true;
			mOn = true;
		} else if (GameManager.instance.character.transform.position.y < transform.position.y - 0.5f && mOn) {
			boxCollider.enabled = false;
			mOn = false;
		}
	}


	void OnCollisionEnter2D (Collision2D collision)
	{	
		if (fallAndBreak) {
			if (collision.gameObject.layer == 9) {
				GetComponent<Rigidbody2D> ().isKinematic = false;			
			}
			if (collision.gameObject.layer == 12) {
				gameObject.SetActive (false);
				objectOnBreak.SetActive (true);
			}
		}
	}

}
