/*
 * Destroys its own game object mKillTime seconds after it starts.
 */
using UnityEngine;

public class KillScript : MonoBehaviour {
    public float mKillTime;
    void Start () {
       Destroy(this.gameObject, mKillTime);
	}
}
