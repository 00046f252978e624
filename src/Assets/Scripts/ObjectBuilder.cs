/*
 * Moves a set of pieces from a loose starting layout into an assembled layout, one piece at a
 * time. Child 0 holds the pieces and child 1 holds target markers; Start records both into
 * index-aligned lists. When the player is in range, the trigger callbacks call BuildObject, which
 * sets mBuild, stops the idle bouncing and takes control from the player. FixedUpdate then moves
 * piece mIndex until it snaps, advances to the next, and at the end restores control and runs an
 * ending chosen by mLastIsKey and mShouldScale. The "Map" scene takes a lighter path through the
 * same methods.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnitySampleAssets.CrossPlatformInput;

public class ObjectBuilder : MonoBehaviour
{
	private Transform initTrans;
	private Transform finalTrans;
	[HideInInspector]
	public List<Vector3> initPositions;
	[HideInInspector]
	public List<Transform> movingTransforms;
	[HideInInspector]
	public List<Vector3> finalPositions;
	[HideInInspector]
	public List<Quaternion> finalRotations;
	public bool mEnableBoxCollider;
	public bool mEnablePolyCollider;
	public bool mEnableElevator;
	bool mBuild;
	/// <summary>
	/// mIndex is the piece now moving; aggTime counts seconds since it started and is reset at each
	/// snap.
	/// </summary>
	int mIndex;
	float aggTime;
	public Sprite mUpArrow;
	public Sprite mUpJoystick;
	public Sprite mPlayerItemName;
	public Transform mCameraTarget;
	public bool mRequireKey;
	public float mDistanceCheck;
	/// <summary>
	/// This many trailing pieces are left out of the lerp loop; the value 1 also selects the
	/// useCrankWheel ending.
	/// </summary>
	public int mLastIsKey;
	public Vector3 mPositionOffsetForObject;
	public Vector3 mRotation;
	public Vector3 mScale;
	public bool mDeconstruct;
	public bool mShouldScale;
	public Vector3 mKeyPartFinalScale;
	bool mDown;

	public float mBuildSpeed = 1;


	void Start ()
	{
		initTrans = transform.GetChild (0);
		finalTrans = transform.GetChild (1);

		// The lists are filled in child order, so finalTrans needs at least as many children as
		// initTrans, in matching order, for index i to pair up.
		foreach (Transform child in initTrans) {
			movingTransforms.Add (child);
		}

		foreach (Transform child in initTrans) {
			initPositions.Add (child.position);
		}

		foreach (Transform child in finalTrans) {
			finalPositions.Add (child.position);
			finalRotations.Add (child.rotation);
		}
		if (!mDeconstruct) {
			InvokeRepeating ("bounceChildObject", 0.5f, 0.75f);
		}

	}

	void FixedUpdate ()
	{
		if (mBuild) {
			aggTime += Time.fixedDeltaTime;
				
			if (mShouldScale) {

				// On the map, pieces with names longer than one character are not animated: the
				// index skips past them, never beyond the last piece, and the timer restarts.
				if (Application.loadedLevelName == "Map") {
					if (movingTransforms [mIndex].name.Length > 1) {
						if (mIndex < movingTransforms.Count - 1)
							mIndex++;
						aggTime = 0;
					}
				}


				if (Application.loadedLevelName != "Map") {
					// The lerp factor grows with the cube of elapsed time. With mBuildSpeed 1 it
					// is 0.125 at 0.5 s and 1 at 1 s; the /20 here stretches that to about 2.7 s.
					// Lerp clamps above 1, so the piece lands exactly on its target.
					movingTransforms [mIndex].position = Vector3.Lerp (initPositions [mIndex], finalPositions [mIndex], aggTime * aggTime * aggTime * mBuildSpeed / 20);
					// Scale and rotation lerp from their current values each step, so they close
					// in at least as fast as the position path.
					movingTransforms [mIndex].transform.localScale = Vector3.Lerp (movingTransforms [mIndex].transform.localScale, mKeyPartFinalScale, aggTime * aggTime * aggTime * mBuildSpeed / 20);
				} else {
					movingTransforms [mIndex].position = Vector3.Lerp (initPositions [mIndex], finalPositions [mIndex], aggTime * aggTime * aggTime * mBuildSpeed);
					movingTransforms [mIndex].transform.localScale = Vector3.Lerp (movingTransforms [mIndex].transform.localScale, mKeyPartFinalScale, aggTime * aggTime * aggTime * mBuildSpeed);
				}


			} else {
				movingTransforms [mIndex].position = Vector3.Lerp (initPositions [mIndex], finalPositions [mIndex], aggTime * aggTime * aggTime * mBuildSpeed);
			}

			movingTransforms [mIndex].rotation = Quaternion.Lerp (movingTransforms [mIndex].rotation, finalRotations [mIndex], aggTime * aggTime * aggTime * mBuildSpeed);

			// Arriving within 0.001 units counts as a snap; the next index then starts from time
			// zero.
			if (Vector3.Distance (movingTransforms [mIndex].position, finalPositions [mIndex]) < 0.001f) {

				if (Application.loadedLevelName != "Map") {
					SoundManager.instance.PlayClip (SoundManager.instance.m_LegoBuild);
					if (mShouldScale) {
						Instantiate (GameManager.instance.mKeyParticleSnap, movingTransforms [mIndex].position, transform.rotation);

					}
				} else {
					
					// Arriving resets to scale one every piece whose name shares this piece's
					// first letter.
					for (int i = 0; i < movingTransforms.Count; i++) {
						if (movingTransforms [i].name.Substring (0, 1) == movingTransforms [mIndex].name.Substring (0, 1)) {
							movingTransforms [i].localScale = Vector3.one;
						}
					}
					if (movingTransforms [mIndex].name.Length < 2) {
						Instantiate (LevelSelectManager.instance.mKeyParticleSnap, movingTransforms [mIndex].position, transform.rotation);
						LevelSelectManager.instance.mSource.PlayOneShot (LevelSelectManager.instance.mKeySnap);
					}
				}
				mIndex++;
				aggTime = 0;
			}

			// With mLastIsKey 1 the loop ends one piece early; for example, with 6 pieces it stops
			// after indexes 0 to 4.
			if (mIndex >= movingTransforms.Count - mLastIsKey) {
				mBuild = false;

				if (Application.loadedLevelName != "Map") {
					Platformer2DUserControl.playerHasControl = true;
					GameManager.instance.character.animator.SetBool ("Build", false);
					GameManager.instance.mScooby.GetComponent<Animator> ().SetBool ("Build", false);
					if (mEnableBoxCollider) {
						finalTrans.GetComponent<BoxCollider2D>().enabled = true;
					} else if (mEnablePolyCollider) {
						finalTrans.GetComponent<PolygonCollider2D>().enabled = true;
					}

					if (mEnableElevator) {
						initTrans.GetChild(0).GetComponent<PolygonCollider2D>().enabled = true;
						// Each reparent removes a child from initTrans, so index 7 is refilled by
						// the next child. The five passes move the pieces first at indexes 7 to 11
						// under child 0, which needs at least 12 children.
						for (int i = 0; i < 5; i++) {
							initTrans.GetChild(7).transform.parent = initTrans.GetChild(0);
						}


					}

					if (mLastIsKey == 1) {
						useCrankWheel ();
					} else {
						if (mShouldScale) {
							// The pieces were flown onto the inventory key (see BuildObject).
							// Control, just restored above, is taken away again, and the parent
							// shrinks to nothing before turnOff deactivates it.
							Platformer2DUserControl.playerHasControl = false;
							InventoryManager.instance.swapSprite (InventoryManager.instance.mKeyInstance);
							initTrans.gameObject.SetActive (false);
							iTween.ScaleTo (transform.parent.gameObject, iTween.Hash ("scale", Vector3.zero, "time", 0.25f, "oncomplete", "turnOff", "oncompletetarget", gameObject));
							InventoryManager.instance.mKeyParticle.gameObject.SetActive (false);

						} else {
							bounceObject ();
							if (!mDeconstruct) {
								SoundManager.instance.PlayClipDelayed (0.5f, SoundManager.instance.m_LegoBuildComplete);
							}
						}
					}
				} else {

					LevelSelectManager.instance.SwapKey ();
					gameObject.SetActive (false);
				}
			}
		} else {
			if (Application.loadedLevelName == "Map") {				
				return;
			}
			// The hand child named like mPlayerItemName's sprite is shown when the player is
			// within mDistanceCheck, a key is required and it has been collected. It is hidden
			// once the player moves farther away.
			if (Vector3.Distance (transform.position, GameManager.instance.character.transform.position) < mDistanceCheck) {
				if (mRequireKey) {
					if (InventoryManager.instance.mTreasureKey2Collected && mPlayerItemName && GameManager.instance.character.mRightHandTrans.FindChild (mPlayerItemName.name)) {
						GameManager.instance.character.mRightHandTrans.FindChild (mPlayerItemName.name).gameObject.SetActive (true);
					}	
				}
			} else {
				if (mPlayerItemName && GameManager.instance.character.mRightHandTrans.FindChild(mPlayerItemName.name)) {
					GameManager.instance.character.mRightHandTrans.FindChild(mPlayerItemName.name).gameObject.SetActive(false);
				}
			}
		}
	}

	void turnOff ()
	{
		transform.parent.gameObject.SetActive (false);
	}

	void bounceChildObject ()
	{
		if (Application.loadedLevelName != "Map") {
			int randIndex = UnityEngine.Random.Range (0, movingTransforms.Count);
			// Hops a random piece 1.5 units up and back; BuildObject stops these tweens so they do
			// not fight the build lerp.
			iTween.MoveTo (movingTransforms [randIndex].gameObject, iTween.Hash ("position", movingTransforms [randIndex].position + new Vector3 (0, 1.5f, 0), "time", 0.25f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuad));
		}
	}


	void OnTriggerEnter2D (Collider2D _other)
	{
		if (GameManager.instance && GameManager.instance.character) {
			// The hint shows when no key is needed, or when a key is needed but not yet collected;
			// a collected required key starts the build on entry.
			if ((_other.gameObject == GameManager.instance.character.gameObject && !mRequireKey) || (_other.gameObject == GameManager.instance.character.gameObject && mRequireKey && !InventoryManager.instance.mTreasureKey2Collected)) {
				if (!Application.isMobilePlatform) {
					GameManager.instance.mScooby.GetComponent<Scooby> ().showHint (mUpArrow, true, 0.5f);
				} else {
					if (mUpJoystick) {
						GameManager.instance.mScooby.GetComponent<Scooby> ().showHint (mUpJoystick, true, 0.5f);
					} else {
						GameManager.instance.mScooby.GetComponent<Scooby> ().showHint (mUpArrow, true, 0.5f);
					}
				}
			}
			else if (_other.gameObject == GameManager.instance.character.gameObject && mRequireKey && InventoryManager.instance.mTreasureKey2Collected) {
				BuildObject ();
			}
		}

	}

	void OnTriggerStay2D (Collider2D _other)
	{
		if (GameManager.instance) {
			if (GameManager.instance.character) {
				if (_other.gameObject == GameManager.instance.character.gameObject) {
					// The mobile stick must be pushed to 0.75, while the keyboard axis needs only
					// 0.1.
					if (GameShell.instance.mIsMobile) {
						if (CrossPlatformInputManager.GetAxis ("Vertical") >= 0.75f) {
							BuildObject ();
						}
					} else {
						if (Input.GetAxis ("Vertical") >= 0.1) {
							BuildObject ();
						}
					}
				}
			}
		}
	}

	void OnTriggerExit2D (Collider2D _other)
	{
		if (GameManager.instance) {
			if (GameManager.instance.character) {
				if (_other.gameObject == GameManager.instance.character.gameObject) {
					GameManager.instance.mScooby.GetComponent<Scooby> ().HideHint ();
				}
			}
		}
	}



	/// <summary>
	/// _bounceObject is null when called from FixedUpdate and is the placed key part when called
	/// from the useCrankWheel tween's completion; only the mLastIsKey 1 path uses it.
	/// </summary>
	void bounceObject (GameObject _bounceObject = null)
	{
		if (!mDeconstruct) {
			iTween.MoveTo (initTrans.gameObject, iTween.Hash ("position", initTrans.position + new Vector3 (0, 1.5f, 0), "time", 0.25f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuad));
		} else {
			if (initTrans.GetComponent<BoxCollider2D> ()) {
				initTrans.GetComponent<BoxCollider2D> ().enabled = false;
			} else {
				initTrans.GetComponent<PolygonCollider2D> ().enabled = false;
			}
		}
			
		if (mLastIsKey == 1) {
			if (!mDeconstruct) {
				SoundManager.instance.PlayClipDelayed (0.5f, SoundManager.instance.m_LegoBuildComplete);
			}
			iTween.MoveTo (_bounceObject, iTween.Hash ("position", _bounceObject.transform.position + new Vector3 (0, 1.5f, 0), "time", 0.25f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuad));
		}

		// Returns the camera to the player after BuildObject aimed it at mCameraTarget.
		Invoke ("resetCamera", 0.75f);

	}

	void useCrankWheel ()
	{
		GameManager.instance.character.FreezePlayer ();
		Invoke ("unfreezePlayer", 3);

		// The item in the right hand becomes the last piece. It is unparented so it keeps its
		// world pose, then tweened over 1 s to this object's position plus
		// mPositionOffsetForObject.
		GameObject keyPart = GameManager.instance.character.mRightHandTrans.FindChild (mPlayerItemName.name).gameObject;
		keyPart.transform.parent = null;
		iTween.RotateTo (keyPart, iTween.Hash ("rotation", mRotation, "time", 1, "easetype", iTween.EaseType.easeInQuad));
		iTween.MoveTo (keyPart, iTween.Hash ("position", transform.position + mPositionOffsetForObject, "time", 1, "easetype", iTween.EaseType.easeInQuad));
		iTween.ScaleTo (keyPart, iTween.Hash (
												"scale", mScale,
												"time", 1,
												"easetype", iTween.EaseType.easeInQuad,
												"oncomplete", "bounceObject",
												"oncompletetarget", gameObject,
												"oncompleteparams", keyPart
											));
	
	}

	void resetCamera ()
	{
		Camera2DFollow.instance.target = GameManager.instance.character.transform;
	}

	public void BuildObject ()
	{
		if (mRequireKey && !InventoryManager.instance.mTreasureKey2Collected) {
			return;
		}
		if (mShouldScale) {
			if (Application.loadedLevelName == "Map") {
				for (int i = 0; i < movingTransforms.Count; i++) {
					if (movingTransforms [i].name == "key") {
						movingTransforms [i].gameObject.SetActive (true);
					}
				}
			} else {
				// The target layout is attached to the inventory key and its world positions are
				// re-read now, so the pieces fly to where the key currently is.
				finalTrans.parent = InventoryManager.instance.mKeyInstance.transform;
				finalTrans.transform.localPosition = Vector3.zero;

				finalPositions.Clear ();

				foreach (Transform child in finalTrans) {
					finalPositions.Add (child.position);
				}
			}
		} else {
			Camera2DFollow.instance.target = mCameraTarget;
		}
			
		mBuild = true;
		// Stops the repeating bounceChildObject and any other pending Invoke on this component.
		CancelInvoke ();
		foreach (Transform t in movingTransforms) iTween.Stop (t.gameObject);
		GetComponent<BoxCollider2D>().enabled = false;
		if (Application.loadedLevelName != "Map") {
			GameManager.instance.mScooby.GetComponent<Scooby> ().HideHint ();
			Platformer2DUserControl.playerHasControl = false;
			GameManager.instance.character.rb.velocity = Vector2.zero;
			GameManager.instance.character.animator.SetFloat ("Speed", 0);
			if (!mDeconstruct) {
				GameManager.instance.character.animator.SetBool ("Build", true);
			} else {
				GameManager.instance.mScooby.GetComponent<Animator> ().SetBool ("Build", true);
			}

			// Turns the character to face the pieces: left (x scale -1) when standing to their
			// right, otherwise right.
			if (GameManager.instance.character.transform.position.x > initTrans.position.x) {
				GameManager.instance.character.transform.localScale = new Vector3 (-1, 1, 1);
				GameManager.instance.character.facingRight = false;
			} else {
				GameManager.instance.character.transform.localScale = new Vector3 (1, 1, 1);
				GameManager.instance.character.facingRight = true;
			}
		}
	}

	/// <summary>
	/// Runs 3 s after useCrankWheel froze the player.
	/// </summary>
	void unfreezePlayer ()
	{
		Platformer2DUserControl.playerHasControl = true;
		GameManager.instance.character.rb.isKinematic = false;
	}
}
