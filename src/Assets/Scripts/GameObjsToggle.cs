/*
 * Shows one object at a time in a repeating cycle. After cycleDelay, each target is enabled alone
 * for delay seconds, then all are hidden and the coroutine starts itself again. The flag picks
 * either the direct children or the assigned array as targets, in both the cycle and the hide
 * helper.
 */
using UnityEngine;
using System.Collections;

public class GameObjsToggle : MonoBehaviour {
	public bool mUseChildren = false;
	public float delay;
	public float cycleDelay;
	public GameObject[] mToggleObjects;
	
	void Start () {
		turnOffObjects ();
		StartCoroutine ("toggleObjects");
	}
	IEnumerator toggleObjects () {
		yield return new WaitForSeconds (cycleDelay);
		if (mUseChildren) {
			foreach (Transform child in transform) {
				turnOffObjects ();
				child.gameObject.SetActive (true);
				yield return new WaitForSeconds (delay);
			}
			turnOffObjects ();
			// Starting the coroutine again by name restarts the whole cycle, including its
			// cycleDelay wait.
			StartCoroutine ("toggleObjects");
		} else {
			for (int i = 0; i < mToggleObjects.Length; i++) {
				turnOffObjects ();
				mToggleObjects [i].SetActive (true);
				yield return new WaitForSeconds (delay);
			}
			turnOffObjects ();
			StartCoroutine ("toggleObjects");
		}
	}
	void turnOffObjects () {
		if (mUseChildren) {
			foreach (Transform child in transform) {
				child.gameObject.SetActive (false);
			}
		} else {
			for (int i = 0; i < mToggleObjects.Length; i++) {
				mToggleObjects [i].SetActive (false);
			}
		}
	}
}
