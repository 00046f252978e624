/*
 * When the player enters this trigger, it wipes the screen to mDoor and sets mHasEnteredLevel4.
 */
using UnityEngine;

public class ElevatorTransition : MonoBehaviour
{
	public Door mDoor;

	void OnTriggerEnter2D( Collider2D _other )
	{
		if( _other.gameObject == GameManager.instance.character.gameObject )
		{
			GameManager.instance.WipeScreen( mDoor );
			GameManager.instance.character.mHasEnteredLevel4 = true;
		}
	}
}
