/*
 * Makes a companion trail the player character by recording the character's position, facing and
 * animator values on every physics step and replaying them about thirty steps later, one unit to
 * the right. FixedUpdate calls CopyMovement to append one entry to six parallel lists. Then,
 * depending on the mode, it either replays the oldest entry or trims it while the companion is
 * snapped directly onto the character. Elevator, paused-copy, game-over and boss-room modes
 * override the replay, and the hint methods drive an icon above its head with iTween. Start must
 * run first because it caches the child transforms, facing scales and the character's Animator.
 */
using UnityEngine;
using System.Collections.Generic;

public class Scooby : MonoBehaviour
{
	public Transform mTarget;
	/// <summary>
	/// Six parallel buffers, one entry per physics step. They are appended together in CopyMovement
	/// and removed together from index 0, so they must stay the same length or replay would mix
	/// data from different steps.
	/// </summary>
	public List<Vector3> mPositions = new List<Vector3>();
	public List<float> mSpeeds = new List<float>();
	public List<float> mVSpeeds = new List<float>();
	public List<bool> mGrounds = new List<bool>();
	public List<bool> mFacingRight = new List<bool>();
	public List<bool> mJumps = new List<bool>();
	public GameObject mHintIcon;
	public LayerMask mGroundMask;
	public bool mOnElevator;
	/// <summary>
	/// Divisor for the elevator catch-up lerp; the lerp factor reaches 1 after this many seconds in
	/// that mode.
	/// </summary>
	public float mElevatorLerpTime;
	private GameObject mJoystickBackground;

	private float mTimer = 0;

	/// <summary>
	/// Becomes true once the elevator catch-up has come within 0.1 units of the character; after
	/// that the companion snaps to the character every step.
	/// </summary>
	private bool mLerpedToTarget = false;

	/// <summary>
	/// Built once from the starting scale: the right scale always has a positive x, and the left
	/// scale is the same with x negated.
	/// </summary>
	private Vector3 mRightScale;
	private Vector3 mLeftScale;

	private int index = 0;
	private Animator mAnimCopy;
	public Animator mAnim;
	private Transform trans;
	private Transform mLeftLeg;
	private Transform mRightLeg;

	private bool mRunningAway = false;
	/// <summary>
	/// Incremented by every MoveLeft call; only the first call starts the run-away.
	/// </summary>
	public int mScaredJumps = 0;

	public GameObject mHintIconSprite;

	private bool mShowIcon = false;
	/// <summary>
	/// Seconds left before a non-staying hint hides itself; HideHint puts it back to 5.
	/// </summary>
	private float mShowTimer = 5;
	/// <summary>
	/// Countdown used only while copying is paused off the elevator; copying resumes once it is
	/// below zero on a grounded step.
	/// </summary>
	private float mElevatorInterruptTime = 3;

	/// <summary>
	/// When false and not on an elevator, the companion snaps to the character instead of
	/// replaying; in this class only FixedUpdate sets it back to true.
	/// </summary>
	public bool mCopyInput = true;

	void Start()
	{
		trans = transform;
		// Abs keeps the right-facing scale positive even if the object starts flipped.
		mRightScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
		mLeftScale = new Vector3(mRightScale.x * -1, transform.localScale.y, transform.localScale.z);
		mTarget = GameManager.instance.character.transform;
		mAnimCopy = GameManager.instance.character.GetComponent<Animator>();
		mAnim = GetComponent<Animator>();
		mJoystickBackground = trans.FindChild("JoystickBackground").gameObject;

		mLeftLeg = trans.FindChild("LeftLeg");
		mRightLeg = trans.FindChild("RightLeg");

		mHintIcon = trans.FindChild("HintIcon").gameObject;
		// The icon starts at zero scale so showHint can tween it up from nothing.
		mHintIcon.transform.localScale = Vector3.zero;

	}

	public void ScaredScooby()
	{
		mAnim.SetTrigger("Lose");
	}

	public void showHint(Sprite _sprite, bool _stay = false, float _hintScale = 1)
	{
		mHintIcon.SetActive(true);
		mHintIcon.GetComponent<SpriteRenderer>().sprite = _sprite;
		mHintIcon.transform.localPosition = new Vector3(1.98f, 4.3f, 0);
		mHintIcon.GetComponent<SpriteRenderer>().color = Color.white;
		mAnim.SetBool("Hint", true);
		iTween.ScaleTo(mHintIcon, iTween.Hash("scale", _hintScale, "time", .25f, "easetype", iTween.EaseType.linear));
		mHintIconSprite.transform.localScale = Vector3.one * _hintScale;
		// The joystick-up hint is not shown as an icon; the inventory tutorial animation with its
		// Build trigger plays instead.
		if (_sprite.name == "btn_joystick_up")
		{
			mHintIcon.gameObject.SetActive(false);
			InventoryManager.instance.mTutorialAnim.gameObject.SetActive(true);
			InventoryManager.instance.mTutorialAnim.SetTrigger("Build");
		}
		// With _stay false, FixedUpdate hides the hint once mShowTimer (5 s) runs out; with _stay
		// true it stays until HideHint is called.
		if (!_stay) mShowIcon = true;
	}

	/// <summary>
	/// Fades the icon and joystick background from alpha 1 to 0 over 0.25 s after a 0.25 s delay,
	/// then calls animateJoystick, which ends by calling this again, so the two methods loop.
	/// </summary>
	void fadeIcons()
	{
		iTween.ValueTo(mHintIcon, iTween.Hash("from", 1, "to", 0, "time", .25f, "delay", .25f, "onupdate", "changeIconColors", "onupdatetarget", gameObject, "easetype", iTween.EaseType.linear, "oncomplete", "animateJoystick", "oncompletetarget", gameObject));
	}

	void changeIconColors(float _value)
	{
		Color color = Color.white;
		color.a = _value;
		mHintIcon.GetComponent<SpriteRenderer>().color = color;
		mJoystickBackground.GetComponent<SpriteRenderer>().color = color;
	}

	/// <summary>
	/// Restores full alpha and half scale, then raises the icon 0.35 units and squashes it to (0.5,
	/// 0.3) over 0.75 s, ignoring time scale, before handing back to fadeIcons.
	/// </summary>
	void animateJoystick()
	{
		mHintIcon.transform.localPosition = new Vector3(1.98f, 4.2f, 0);
		mHintIcon.transform.localScale = new Vector3(.5f, .5f, .5f);
		mHintIcon.GetComponent<SpriteRenderer>().color = Color.white;
		mJoystickBackground.GetComponent<SpriteRenderer>().color = Color.white;
		iTween.MoveTo(mHintIcon, iTween.Hash("position", mHintIcon.transform.localPosition + new Vector3(0, .35f, 0), "time", .75, "islocal", true, "ignoretimescale", true, "easetype", iTween.EaseType.linear, "oncomplete", "fadeIcons", "oncompletetarget", gameObject));
		iTween.ScaleTo(mHintIcon, iTween.Hash("scale", new Vector3(.5f, .3f, 1), "time", .75, "islocal", true, "ignoretimescale", true, "easetype", iTween.EaseType.linear));
	}

	public void HideHint()
	{
		mShowIcon = false;
		mShowTimer = 5;
		mAnim.SetBool("Hint", false);
		// The renderer and sprite are checked before reading the name because the icon may never
		// have been given a sprite.
		if (mHintIcon.GetComponent<SpriteRenderer>() && mHintIcon.GetComponent<SpriteRenderer>().sprite && mHintIcon.GetComponent<SpriteRenderer>().sprite.name == "btn_joystick_up")
		{
			InventoryManager.instance.mTutorialAnim.gameObject.SetActive(false);
		}
		iTween.ScaleTo(mHintIcon, iTween.Hash("scale", new Vector3(0, 0, 1), "time", .25f, "easetype", iTween.EaseType.linear));
	}

	/// <summary>
	/// Every call clears the rotation and counts a scare. Only the first call flips the scale x to
	/// -1 and sets mRunningAway, which FixedUpdate acts on only in the boss room.
	/// </summary>
	public void MoveLeft()
	{
		trans.localEulerAngles = Vector3.zero;
		mScaredJumps++;
		if (mScaredJumps == 1)
		{
			mRunningAway = true;
			trans.localScale = new Vector3(-1, 1, 1);
		}
	}

	void FixedUpdate()
	{
	
		if (mShowIcon)
		{
			mShowTimer -= Time.fixedDeltaTime;
			if (mShowTimer <= 0)
			{
				mShowIcon = false;
				HideHint();
					mShowTimer = 5;
			}
		}
		mAnim.SetBool("GameOver", GameManager.instance.mGameOver);
		// In the boss room nothing is recorded or replayed; a running-away companion moves 0.2
		// units per physics step along its own negative x axis.
		if (Camera2DFollow.instance.mBossRoom)
		{
			if (mRunningAway)
			{
				trans.Translate(-.2f, 0, 0);
			}
			return;
		}
		if (GameManager.instance.mGameOver)
		{
			// On game over it sits on the character, offset 0.1 along z, and copies the
			// character's scale.
			trans.position = mTarget.position + new Vector3(0, 0, .1f);
			trans.localScale = mTarget.localScale;
			return;
		}	

		// Recording runs on every step that reaches this point, whatever the mode, so each branch
		// below removes index 0 once more than 30 entries exist to keep the buffers bounded.
		CopyMovement();

		if (!mOnElevator && mCopyInput)
		{
			// Replay starts only when there are more than 30 entries, and each step then adds one
			// entry and removes one, so the lag stays at 31 steps. For example, at a 0.02 s fixed
			// step that is 0.62 s.
			if (mPositions.Count > 30)
			{
				trans.position = new Vector3(mPositions[0].x, mPositions[0].y, trans.position.z);
				if (mFacingRight[0])
				{
					trans.localScale = mRightScale;
				}
				else
				{
	
					trans.localScale = mLeftScale;
				}
				mAnim.SetFloat("Speed", mSpeeds[0]);
				mAnim.SetFloat("vSpeed", mVSpeeds[0]);
				mAnim.SetBool("Ground", mGrounds[0]);
				// Stored jump flags were already thinned in CopyMovement, so this trigger does not
				// fire on back-to-back steps.
				if (mJumps[0])
				{
					mAnim.SetTrigger("jump");
				}
				mPositions.RemoveAt(0);
				mFacingRight.RemoveAt(0);
				mSpeeds.RemoveAt(0);
				mVSpeeds.RemoveAt(0);
				mGrounds.RemoveAt(0);
				mJumps.RemoveAt(0);
	
			}
			else
			{
				// Until the buffer fills, it stands still with Speed 0.
				mAnim.SetFloat("Speed", 0);
			}
		}
		else if (mOnElevator && mLerpedToTarget)
		{
			trans.position = mTarget.position + new Vector3(0, 0, .1f);
			trans.localScale = mTarget.localScale;
			mAnim.SetFloat("Speed", mAnimCopy.GetFloat("Speed"));
			mAnim.SetFloat("vSpeed", mAnimCopy.GetFloat("vSpeed"));
			mAnim.SetBool("Ground", mAnimCopy.GetBool("Ground"));
			if (mPositions.Count > 30)
			{
				mPositions.RemoveAt(0);
				mFacingRight.RemoveAt(0);
				mSpeeds.RemoveAt(0);
				mVSpeeds.RemoveAt(0);
				mGrounds.RemoveAt(0);
				mJumps.RemoveAt(0);
	
			}
		}
		else if (mOnElevator && !mLerpedToTarget)
		{
			mTimer += Time.fixedDeltaTime;
			// The lerp starts from the current position, so each step closes a growing share of
			// the remaining gap. For example, with mElevatorLerpTime 1 and 0.02 s steps, the first
			// step covers 2% of it.
			trans.position = Vector3.Lerp(trans.position, mTarget.position + new Vector3(0, 0, .1f), mTimer / mElevatorLerpTime);
			mAnim.SetBool("Ground", true);
			if (Vector3.Distance(trans.position, mTarget.position + new Vector3(0, 0, .1f)) < .1f)
			{
				mLerpedToTarget = true;
				// mTimer is reset so the next elevator ride starts its catch-up from zero.
				mTimer = 0;
			}
			if (mPositions.Count > 30)
			{
				mPositions.RemoveAt(0);
				mFacingRight.RemoveAt(0);
				mSpeeds.RemoveAt(0);
				mVSpeeds.RemoveAt(0);
				mGrounds.RemoveAt(0);
				mJumps.RemoveAt(0);
	
			}
		}
		else if (!mOnElevator && !mCopyInput)
		{
			mElevatorInterruptTime -= Time.fixedDeltaTime;
			// Copying resumes only after at least 3 s and on a grounded step. Clearing the buffers
			// makes replay wait for 31 fresh entries, during which the companion stands with Speed
			// 0.
			if (mElevatorInterruptTime < 0 && mAnim.GetBool("Ground"))
			{
				mElevatorInterruptTime = 3;
				mCopyInput = true;
				mLerpedToTarget = false;
				mPositions.Clear();
				mFacingRight.Clear();
				mSpeeds.Clear();
				mVSpeeds.Clear();
				mGrounds.Clear();
				mJumps.Clear();
			}
	
			trans.position = mTarget.position + new Vector3(0, 0, .1f);
			trans.localScale = mTarget.localScale;
			mAnim.SetFloat("Speed", mAnimCopy.GetFloat("Speed"));
			mAnim.SetFloat("vSpeed", mAnimCopy.GetFloat("vSpeed"));
			mAnim.SetBool("Ground", mAnimCopy.GetBool("Ground"));
			if (mPositions.Count > 30)
			{
				mPositions.RemoveAt(0);
				mFacingRight.RemoveAt(0);
				mSpeeds.RemoveAt(0);
				mVSpeeds.RemoveAt(0);
				mGrounds.RemoveAt(0);
				mJumps.RemoveAt(0);
	
			}
		}
	}

	/// <summary>
	/// Appends the character's current state to every buffer. The position is shifted one unit
	/// along +x, and facing comes from the sign of the character's scale x, so zero counts as left.
	/// </summary>
	void CopyMovement()
	{
		mPositions.Add(mTarget.position + new Vector3(1, 0, 0));
		if (mTarget.localScale.x > 0)
		{
			mFacingRight.Add(true);
		}
		else
		{
			mFacingRight.Add(false);
		}
		mSpeeds.Add(mAnimCopy.GetFloat("Speed"));
		mVSpeeds.Add(mAnimCopy.GetFloat("vSpeed"));
		mGrounds.Add(mAnimCopy.GetBool("Ground"));
		mJumps.Add(mAnimCopy.GetBool("jump"));


		// Thins jump flags so that true is not stored on two adjacent steps. For example,
		// appending true after [F, T] gives [F, T, F]; the second check clears the previous entry
		// when the one before it was true.
		if (mJumps.Count > 2)
		{
			if (mJumps[mJumps.Count - 2])
			{
				mJumps[mJumps.Count - 1] = false;
			}
		}
		if (mJumps.Count > 3)
		{
			if (mJumps[mJumps.Count - 3])
			{
				mJumps[mJumps.Count - 2] = false;
			}
		}
	}

	void setRotation()
	{
		RaycastHit2D leftHit = Physics2D.Raycast(mLeftLeg.position, new Vector2(0, -1), .3f, mGroundMask);
		RaycastHit2D rightHit = Physics2D.Raycast(mRightLeg.position, new Vector2(0, -1), .3f, mGroundMask);
		Vector3 normal = Vector3.Normalize(rightHit.point - leftHit.point);
		float angle = normal.y / normal.x * 45;

		if (leftHit && rightHit)
		{
			trans.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
		}
	}
}
