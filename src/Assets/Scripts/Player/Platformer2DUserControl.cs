/*
 * Forwards horizontal movement, jump and attack input to the Character. The static
 * playerHasControl flag, which other scripts set, gates all of it. Update handles the attack and
 * pause keys only while time is running.
 */
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;


[RequireComponent(typeof (Character))]
public class Platformer2DUserControl : MonoBehaviour
{
	private Character character;
	private bool jump = false;
	float mXMovement = 0;
	Animator mAnim;
	Rigidbody2D mRb;
	bool mJumpButtonUp = true;
	bool mJumpLast = false;

	public static bool playerHasControl = true;

	private void Awake ()
	{
		character = GetComponent<Character> ();
		mAnim = GetComponent<Animator> ();
		mRb = GetComponent <Rigidbody2D> ();
		

		Input.multiTouchEnabled = true;
	}
	
	private void Update()
	{
		if (playerHasControl && Time.timeScale > 0) {
			if (Input.GetKeyDown (KeyCode.RightControl) ||
			   Input.GetKeyDown (KeyCode.LeftControl) ||
			   Input.GetKeyDown (KeyCode.A)) {
				character.Attack ();
			}
			if (Input.GetKeyDown (KeyCode.P)) {
				GameManager.instance.mPauseGame (true);
			}
		}
	}
	
	private void FixedUpdate()
	{
		character.animator.SetBool("jump", false);
		if (playerHasControl) {
			if (Input.GetKeyDown (KeyCode.Space)) {
				jump = true;
			}

			// mJumpButtonUp lets a held button jump only once: it is cleared when the jump is
			// taken and set again only after both the button and Space are released.
			if (CrossPlatformInputManager.GetButton("Jump") || Input.GetKey (KeyCode.Space)) {
				if (mJumpButtonUp) {
					jump = true;
					mJumpButtonUp = false;
				}
			} else if (!CrossPlatformInputManager.GetButton("Jump") && !Input.GetKey (KeyCode.Space)) {
				mJumpButtonUp = true;
			}



			if (Application.isMobilePlatform) {
				if (CrossPlatformInputManager.GetButton ("Attack")) {
					character.Attack ();
				} 
			}


			// Pass all parameters to the character control script.
			float h = 0;
			// A jump sent in the previous step is dropped, so two consecutive physics steps never
			// both pass jump to Move.
			if (mJumpLast) {
				jump = false;
			}
			if (character.animator.GetBool ("Ground")) {
				character.animator.SetBool ("jump", jump);
			}

			h = CrossPlatformInputManager.GetAxis("Horizontal");
			// Off mobile, the keyboard axis replaces the cross-platform value. On mobile, the
			// first nonzero stick input hides the movement tutorial once.
			if (!GameShell.instance.mIsMobile) {
				h = Input.GetAxis ("Horizontal");
			} else {
				if (h != 0 && InventoryManager.instance.mJoystickArrowMoving) {
					InventoryManager.instance.mTutorialAnim.gameObject.SetActive (false);
					InventoryManager.instance.mJoystickArrowMoving = false;
				}
			}
			character.Move (h, jump);
			mJumpLast = jump;
			jump = false;
		} 

		// Once the game has ended, velocity and the Speed parameter are zeroed every step, whether
		// or not the player has control.
		if (GameManager.instance.mEndGame) {
			mRb.velocity = Vector2.zero;
			mAnim.SetFloat ("Speed", 0);
		}
	}

	public void MoveWithTouch ()
	{
		
	}

	public void Jump () {
		
	}


}
