/*
 * Deals a fixed 25 damage to a character that is not invincible when it enters this trigger,
 * passing along this object's box collider.
 */
using UnityEngine;

public class Hurt : MonoBehaviour {

	private float mDamage = 25f;
	
	void OnTriggerEnter2D (Collider2D _other ) {
		if(_other.GetComponent<Character>() && !_other.GetComponent<Character>().mInvincible){
			_other.GetComponent<Character> ().TakeDamage (mDamage,GetComponent<BoxCollider2D>());
		}
	}
}
