/*
 * Marks a ground height: IsPlayerOnGround is true when the player is below this object, false
 * without a character; the gizmo draws 25 units either side.
 */
using UnityEngine;

public class BossGroundLevel : MonoBehaviour {

	void OnDrawGizmosSelected(){
		Gizmos.color = Color.green;
		
		Vector3 boundGroundLeft = transform.position - new Vector3(25, 0, 0);
		Vector3 boundGroundRight = transform.position + new Vector3(25, 0, 0);

		Gizmos.DrawLine(boundGroundLeft, boundGroundRight);
	}

	public bool IsPlayerOnGround(){
		if (GameManager.instance.character) {
			return GameManager.instance.character.transform.position.y < transform.position.y;
		}

		return false;
	}
}
