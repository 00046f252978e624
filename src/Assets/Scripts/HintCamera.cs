/*
 * Moves the object through its children's positions at one second per step, regardless of time
 * scale, and each completed move calls ShowHint again. After the last step, a half-second wait
 * resets the index and position and then deactivates the object. Enabling the object starts the
 * tour.
 */
using UnityEngine;

public class HintCamera : MonoBehaviour {

	private Vector3[] mPositions;
	private Vector3 mInitPosition;
	private int mIndex;

	void Awake () {
		// Positions are captured once here, so moving the children later does not change the path.
		mPositions = new Vector3[transform.childCount];
		mInitPosition = transform.position;
		for (int i = 0; i < transform.childCount; i++) {
			mPositions [i] = transform.GetChild (i).position;
		}
	}
	void OnEnable () {
		ShowHint ();
	}
	public void ShowHint () {
		if (mIndex == 0) {
			GameManager.instance.mPauseGame (false);
		}
		moveToNextPosition ();
	}
	void moveToNextPosition () {
		if (mIndex >= transform.childCount) {
			iTween.ValueTo (gameObject, iTween.Hash ("from", 0,
				"to", 1,
				"time", 0.5f,
				"ignoretimescale", true,
				"onupdate", "dummy1",
				"oncomplete", "stopHint",
				"oncompletetarget", gameObject));
		}else {
			iTween.MoveTo(gameObject,iTween.Hash("position",mPositions[mIndex],
				"time",1,
				"ignoretimescale",true,
				"easetype",iTween.EaseType.linear,
				"oncomplete", "ShowHint",
				"oncompletetarget", gameObject));
			mIndex ++;
		}
	}
	void stopHint () {
		GameManager.instance.mPauseGame (false);
		mIndex = 0;
		transform.position = mInitPosition;
		gameObject.SetActive (false);
	}
}
