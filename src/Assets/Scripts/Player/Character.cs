/*
 * Drives the player character: physics-based running and jumping with ground detection, attacks
 * through a weapon object, and health with invincibility, knockback and timed regeneration that
 * the HUD portrait, fill and colour follow. Move is called from outside with input, and
 * FixedUpdate refreshes the grounded flag that Move depends on. Trigger and collision callbacks
 * dispatch on the other object's components to collect items, open doors and switches, start boss
 * fights, show mobile tutorials and ride elevators. State is shared through static singletons and
 * Platformer2DUserControl.playerHasControl.
 */
using UnityEngine;
using Spine;
using System.Collections.Generic;

public class Character : MonoBehaviour
{
	public bool facingRight = true;
	/// <summary>
	/// When true, Move applies horizontal input and facing flips while airborne; otherwise it does
	/// so only while grounded.
	/// </summary>
	[SerializeField] private bool airControl = false;
	[SerializeField] private LayerMask whatIsGround;
	[SerializeField] private float maxSpeed = 10f;
	[SerializeField] private float maxVelocity = 10f;
	[SerializeField] private float jumpForce = 400f;
    public float groundedRadius = 0.2f;
	private Transform groundCheck;
	public bool grounded = false;
	private Animator anim;
	public bool active = true;
	public bool activeNPC = false;
    public bool runAutomatically = false;
    public float runSpeed = 0f;
    public bool jumpRandomly = false;
    public Vector3 lastPositionHit = Vector3.zero;
    public Animator animator;
    public Rigidbody2D rb;
    /// <summary>
    /// Kept in 25-point steps between 0 and 100: the portrait index (mHealth / -25) + 4 maps 100,
    /// 75, 50, 25 and 0 to sprites 0 through 4.
    /// </summary>
    public float mHealth = 100f;
    public bool mInvincible = false;
    public float mInvincibleTimer = 1.5f;
    /// <summary>
    /// Countdown to the next pass that enables or disables nearby hazards.
    /// </summary>
    public float mCheckAnimatorsTimer = 1.0f;
    public Color mFadeColor;
    public bool mOpeningDoor = false;
    MeshRenderer mMr;
    public GameObject mWeapon;
    /// <summary>
    /// While mGettingHit is set and this is positive, Move ignores input; Update zeroes velocity
    /// when it runs out.
    /// </summary>
    public float mHitBackTimer = 0.0f;
    /// <summary>
    /// Base horizontal velocity that Move writes before adding input; any collision resets it to
    /// zero.
    /// </summary>
    public float mBounceX = 0.0f;
    public bool mGettingHit = false;
    public List<Sprite> mHealthSprites;
    public Transform mRightHandTrans;
    /// <summary>
    /// Set by a jump so that the next landing skips the landing sound; a landing without a jump
    /// plays it.
    /// </summary>
    bool m_playerJustJumped = false;
    /// <summary>
    /// Seconds until the next heal: 15 after Awake or any damage, then 5 between heals.
    /// </summary>
    public float mHealTimer = 0.0f;
    public bool mJumpingTutorial = false;
    public bool mAttackingTutorial = false;
    public bool mHasEnteredLevel4 = false;

    Transform mIcon;
    // Use this for initialization

	void Awake ()
	{
		// Setting up references.
		groundCheck = transform.Find("GroundCheck");
		anim = GetComponent<Animator>();
        animator = gameObject.GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        mMr = GetComponent<MeshRenderer>();
        mIcon = transform.FindChild("Icon");
        mHealTimer = 15.0f;
        // Only Level4 starts with mHasEnteredLevel4 false.
        if(Application.loadedLevelName != "Level4")
        {
            mHasEnteredLevel4 = true;
        }
	}

    void Update()
    {
        // While invincible, both timers count down and healing is paused; healing also stops once
        // the game is over or ended.
        if(mInvincible)
        {
            mInvincibleTimer -= Time.deltaTime;
            mHitBackTimer -= Time.deltaTime;

            // After the 0.5 s knockback, stopping the body and clearing mGettingHit lets Move take
            // input again.
            if(mGettingHit && mHitBackTimer < 0)
            {
                mGettingHit = false;

                rb.velocity = Vector2.zero;
            }

            if(mInvincibleTimer < 0)
            {
                mInvincible = false;
                // Restores the skeleton alpha that TakeDamage dims to 0.75.
                GetComponent<SkeletonAnimator>().skeleton.A = 1.0f;
            }
        }
        else if(!GameManager.instance.mGameOver && !GameManager.instance.mEndGame)
        {
            mHealTimer -= Time.deltaTime;

            // Example: a hit leaving 50 health, then 15 s without damage heals to 75, and 5 s
            // later to 100.
            if(mHealTimer < 0)
            {
                regenHealth();
                mHealTimer = 5.0f;
            }
        }

        mCheckAnimatorsTimer -= Time.deltaTime;

        // Once a second, hazards within a squared distance of 1000 (about 31.6 units) are enabled
        // unless already killed; all farther ones are disabled.
        if(mCheckAnimatorsTimer < 0 && CheckPointManager.instance)
        {
            for(int i = 0; i < CheckPointManager.instance.mHazards.Count; i++)
            {
                if((transform.position - CheckPointManager.instance.mHazards[i].transform.position).sqrMagnitude < 1000)
                {
                    if(CheckPointManager.instance.mHazards[i].GetComponent<Hazard>().mHasBeenKilled == false && CheckPointManager.instance.mHazards[i].GetComponent<Hazard>().mHasBeenKilled == false)
                        CheckPointManager.instance.mHazards[i].gameObject.SetActive(true);
                }
                else
                {
                    CheckPointManager.instance.mHazards[i].gameObject.SetActive(false);
                }
            }

            mCheckAnimatorsTimer = 1.0f;
        }
    }

	void FixedUpdate ()
	{    
        bool _wasGrounded = grounded;
		grounded = Physics2D.OverlapCircle(groundCheck.position, groundedRadius, whatIsGround);

        // While the animator's jump flag is set, the character counts as airborne even if the
        // circle touches ground.
        if(anim.GetBool("jump") == true)
        {
            grounded = false;
        }

		anim.SetBool("Ground", grounded);
		anim.SetFloat("vSpeed", rb.velocity.y);

        // Only the step where grounded turns from false to true counts as a landing.
        if (_wasGrounded != grounded && grounded == true)
        {
            if (m_playerJustJumped)
            {
                m_playerJustJumped = false;
            }
            else
            {
                SoundManager.instance.PlayClip(SoundManager.instance.m_HumanLand, 0.7f);
            }
        }
	}

    //  This Move Method is for the Player  //
	public void Move(float move, bool jump)
	{
        if (!active)
		{
			return;
		}

        if(mGettingHit)
        {
            return;
        }

        if (GameManager.instance.mGameOver)
        {
            return;
        }

		if (grounded || airControl) 
		{
			anim.SetFloat("Speed", Mathf.Abs(move));
            // A rightward input above 0.5 moves a negative mBounceX toward zero by move/5, e.g. -2
            // with move 1 becomes -1.8.
            if (move > 0.5f && mBounceX < 0.0f)
            {
                mBounceX += (move/5);
            }
            else if(move < -0.5f && mBounceX > 0.0f)
            {
                mBounceX -= (move/5);
            }

            // Because x velocity was just set to mBounceX, the cap below compares mBounceX with
            // maxVelocity; mBounceX 0, move 1 and maxSpeed 10 give 10.
            rb.velocity = new Vector2(mBounceX, rb.velocity.y);
            if((rb.velocity.x > maxVelocity && move > 0.0f) || (rb.velocity.x < -maxVelocity && move < 0.0f))
            {

            }
            
           else
           {
			rb.velocity = new Vector2(rb.velocity.x + move * maxSpeed, rb.velocity.y);
           }
            
			
			
			// Flips only when the input opposes the current facing; zero input keeps it.
			if (move > 0f && !facingRight)
				Flip ();
			else if (move < 0f && facingRight)
				Flip ();
		}
		
		if (grounded && jump) 
		{
            // A mobile Jump trigger sets this flag, so the next jump hides the tutorial animation.
            if(mJumpingTutorial)
            {
                InventoryManager.instance.mTutorialAnim.gameObject.SetActive(false);
            }

		    anim.SetBool("Ground", false);
		    // Clearing vertical velocity first gives every jump the same jumpForce impulse, even
		    // while the body is falling.
		    rb.velocity = new Vector2(rb.velocity.x, 0);
            rb.AddForce(new Vector2(0, jumpForce));
            SoundManager.instance.PlayClip(SoundManager.instance.m_Jump);
			
			anim.SetTrigger("jump_up");
			jump = false;
            m_playerJustJumped = true;
		}

        if(grounded)
        {
            lastPositionHit = transform.position;
        }
		
	}
	
	
	public void Flip ()
	{
		// Mirrors the character by negating its x scale, and mirrors the weapon as well while it
		// is out.
		facingRight = !facingRight;
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;

        if(mWeapon.gameObject.activeInHierarchy)
            mWeapon.gameObject.transform.localScale = new Vector3(-mWeapon.gameObject.transform.localScale.x, mWeapon.gameObject.transform.localScale.y, mWeapon.gameObject.transform.localScale.z);
	}

    /// <summary>
    /// The weapon's active state acts as the attack lock: a new attack starts only after mWeapon is
    /// deactivated again.
    /// </summary>
    public void Attack()
    {
        // Make sure the weapon isn't already out.
        if (mWeapon.gameObject.activeInHierarchy)
            return;

        if (mAttackingTutorial)
        {
            InventoryManager.instance.mTutorialAnim.gameObject.SetActive(false);
        }

        anim.SetTrigger("attack");
        SoundManager.instance.PlayClip(SoundManager.instance.m_Attack);

        mWeapon.SetActive(true);
    }

    public void Activate()
    {
        active = true;
    }

    void regenHealth()
    {
        // Heals only at or below 75, so one heal never takes health past 100.
        if(mHealth <= 75.0f)
        {
            mHealth += 25.0f;
            
            float healthFrom = -25.0f;

            // The fill tweens from the old value to the new one through tweenHealth, e.g. 50 to
            // 75, while the portrait shakes and changes sprite.
            iTween.ValueTo(gameObject, iTween.Hash("from", mHealth + healthFrom, "to", mHealth, "time", 1.0f, "easetype", iTween.EaseType.easeOutCirc, "onupdate", "tweenHealth", "onupdatetarget", gameObject));
            iTween.ShakePosition(InventoryManager.instance.mHealthPortrait.gameObject, iTween.Hash("amount", new Vector3(2.1f, 2.1f, 0), "time", 1.0f, "easetype", iTween.EaseType.easeOutCirc));
            InventoryManager.instance.mHealthPortrait.sprite = mHealthSprites[(int)((mHealth / -25.0f) + 4)];

            Color _newColor;

            // Colour bands: 100 green, 75 yellow, 50 orange, 25 or less red.
            if(mHealth >= 100)
                _newColor = InventoryManager.instance.mGreen;
            else if(mHealth > 74)
                _newColor = InventoryManager.instance.mYellow;
            else if(mHealth > 49)
                _newColor = InventoryManager.instance.mOrange;
            else
                _newColor = InventoryManager.instance.mRed;

            iTween.ColorTo(InventoryManager.instance.mHealthFill.gameObject, iTween.Hash("color", _newColor, "time", 1.0f, "easetype", iTween.EaseType.easeOutCirc));
        }
    }

    /// <summary>
    /// Any damage pushes the heal delay back to 15 s; damage that reaches 0 kills the player and
    /// logs the other object's name when Fade.instance and _other exist.
    /// </summary>
    public void TakeDamage(float _damage, Collider2D _other)
    {

        mHealth -= _damage;
        mHealTimer = 15;
        
        if(mHealth <= 0)
        {
            GameManager.instance.KillPlayer();
            SoundManager.instance.PlayClipDelayed(1.5f, SoundManager.instance.m_Death);

            if(Fade.instance && _other)
            {
                Fade.instance.mAnalytics.LogEvent("Killed", Application.loadedLevelName, _other.gameObject.name, 1);
            }
        }
        else
        {
            SoundManager.instance.PlayClip(SoundManager.instance.m_Hurt, 0.7f);
            // A survived hit dims the skeleton, grants 1.5 s of invincibility and a 0.5 s
            // knockback with force 500 pushing away from _other.
            GetComponent<SkeletonAnimator>().skeleton.A = 0.75f;

            mInvincible = true;
            mInvincibleTimer = 1.5f;

            mGettingHit = true;
            mHitBackTimer = 0.5f;
            rb.velocity = Vector2.zero;

            if(_other)
                rb.AddForce(Vector3.Normalize(transform.position - _other.transform.position) * 500);

            anim.SetTrigger("hurt");
            // Example: 75 health taking 25 leaves 50, so the sprite index is (50 / -25) + 4 = 2.
            InventoryManager.instance.mHealthPortrait.sprite = mHealthSprites[(int)((mHealth / -25.0f) + 4)];
        }


        // The tween starts from the health before the hit, so the fill drains over 1 s, even on
        // death.
        float healthTo = mHealth;
        float healthFrom = mHealth + _damage;

        iTween.ValueTo(gameObject, iTween.Hash("from", healthFrom, "to", healthTo, "time", 1.0f, "easetype", iTween.EaseType.easeOutCirc, "onupdate", "tweenHealth", "onupdatetarget", gameObject));
        iTween.ShakePosition(InventoryManager.instance.mHealthPortrait.gameObject, iTween.Hash("amount", new Vector3(2.1f, 2.1f, 0), "time", 1.0f, "easetype", iTween.EaseType.easeOutCirc));

        Color _newColor;

        if(mHealth >= 100)
            _newColor = InventoryManager.instance.mGreen;
        else if(mHealth > 74)
            _newColor = InventoryManager.instance.mYellow;
        else if(mHealth > 49)
            _newColor = InventoryManager.instance.mOrange;
        else
            _newColor = InventoryManager.instance.mRed;

        iTween.ColorTo(InventoryManager.instance.mHealthFill.gameObject, iTween.Hash("color", _newColor, "time", 1.0f, "easetype", iTween.EaseType.easeOutCirc));
    }

    void changeHealthSprite()
    {
        InventoryManager.instance.mHealthPortrait.sprite = mHealthSprites[(int)((mHealth / -25.0f) + 4)];
    }

    void tweenHealth(float _fill)
    {
        InventoryManager.instance.mHealthFill.fillAmount = _fill/100.0f;
    }

    public void GameOverRun()
    {
        if(GameManager.instance.mGameOver)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            rb.velocity = new Vector2(-10, 0);
        }
    }

    public void openDoor(Door _door)
    {
        // Takes control away, stops the character, lowers the depth of the follow camera's child
        // camera and hands the door to GameManager for the screen wipe.
        Platformer2DUserControl.playerHasControl = false;
        mOpeningDoor = true;
        anim.SetFloat("Speed", 0f);
        rb.velocity = Vector2.zero;
        Camera2DFollow.instance.transform.GetChild(0).GetComponent<Camera>().depth = -1.5f;
        GameManager.instance.WipeScreen(_door);
    }

    public void closeDoor(Door _door)
    {
        // Places the character 2 units below the paired door; damping 0 makes the follow camera
        // snap there instead of gliding.
        transform.position = _door.mOtherDoorTransform.position + new Vector3(0, -2, transform.position.z);
        Camera2DFollow.instance.damping = 0;
    }

    void letPlayerControl()
    {
        Platformer2DUserControl.playerHasControl = true;
    }

    void fadeAlpha(float _alpha)
    {
        Color _color = Color.black;
        _color.a = _alpha;

        InventoryManager.instance.mFade.color = _color;
    }

    /// <summary>
    /// Only the first matching branch runs, so a collider with several of these components is
    /// handled by the earliest one.
    /// </summary>
    void OnTriggerEnter2D(Collider2D _other)
    {
        if(_other.GetComponent<Collectible>())
        {
            InventoryManager.instance.AddCollectible(_other.GetComponent<Collectible>());
        }
        else if(_other.GetComponent<FadeTerrain>())
        {
            _other.GetComponent<FadeTerrain>().FadeTerrainAlpha();
        }
        else if(_other.GetComponent<KillVolume>())
        {
            // Damage equal to the current health leaves 0, which kills.
            TakeDamage(mHealth, _other.GetComponent<BoxCollider2D>());
        }
        else if(_other.GetComponent<LockedDoor>() && !_other.GetComponent<LockedDoor>().mOpened)
        {
            // With the boss key, a boss door opens and its collider stays disabled until the
            // player leaves; treasure-key doors are marked opened and open while the player is
            // frozen.
            if(InventoryManager.instance.mBossKeyCollected && _other.GetComponent<LockedDoor>().mKey)
            {
                SoundManager.instance.PlayClip(SoundManager.instance.m_DoorOpen);
                _other.transform.GetComponent<Animator>().SetTrigger("Open");
                _other.transform.GetComponent<BoxCollider2D>().enabled = false;
            }
            else if(InventoryManager.instance.mTreasureKey1Collected && _other.GetComponent<LockedDoor>().mTreasureKey1)
            {
                _other.GetComponent<LockedDoor>().mOpened = true;
                FreezePlayer();
                _other.GetComponent<LockedDoor>().OpenDoor();

            }
            else if(InventoryManager.instance.mTreasureKey2Collected && _other.GetComponent<LockedDoor>().mTreasureKey2)
            {
                _other.GetComponent<LockedDoor>().mOpened = true;
                FreezePlayer();
                _other.GetComponent<LockedDoor>().OpenDoor();
            }
            else if(_other.GetComponent<LockedDoor>().mShowIcon && _other.GetComponent<LockedDoor>().mOpened == false && _other.GetComponent<LockedDoor>().mKey)
            {
                // Without the matching key, the Scooby object shows the door's hint icon; boss
                // doors also pulse the map button and, on Level1, show the boss door tutorial.
                SoundManager.instance.PlayClip(SoundManager.instance.m_ScoobySniffing);
                GameManager.instance.mScooby.GetComponent<Scooby>().showHint(_other.GetComponent<LockedDoor>().mScoobyIcon, false, 1f);
                InventoryManager.instance.PulseMapButton();


                if(Application.loadedLevelName == "Level1")
                {
                    GameManager.instance.mTutorialCG.alpha = 1.0f;
                    InventoryManager.instance.ShowTutorialText("bossDoorTutorial");
                }
            }
            else if(_other.GetComponent<LockedDoor>().mShowIcon && _other.GetComponent<LockedDoor>().mOpened == false && !_other.GetComponent<LockedDoor>().mKey)
            {
                SoundManager.instance.PlayClip(SoundManager.instance.m_ScoobySniffing);
                GameManager.instance.mScooby.GetComponent<Scooby>().showHint(_other.GetComponent<LockedDoor>().mScoobyIcon, false, _other.GetComponent<LockedDoor>().mHintScale);

            }
        }
        else if(_other.GetComponent<Switch>() && _other.GetComponent<Switch>().mPressed == false && _other.GetComponent<Switch>().mLockedDoor)
        {
            // A switch tied to a locked door takes priority over one tied to a platform; pressed
            // switches are ignored.
            SoundManager.instance.PlayClip(SoundManager.instance.m_SwitchOpen);
            _other.GetComponent<Switch>().OpenDoor();
        }
        else if(_other.GetComponent<Switch>() && _other.GetComponent<Switch>().mPressed == false && _other.GetComponent<Switch>().mTarget)
        {
            SoundManager.instance.PlayClip(SoundManager.instance.m_SwitchOpen);
            _other.GetComponent<Switch>().MovePlatform();
        }
        else if(_other.GetComponent<BossTrigger>())
        {
            // mChildren needs at least two entries: the first becomes the camera target and the
            // second is activated. Disabling the trigger's collider lets the fight start only
            // once.
            Camera2DFollow.instance.BossTransition(_other.GetComponent<BossTrigger>().mChildren[0].transform);
            _other.GetComponent<BossTrigger>().mChildren[1].gameObject.SetActive(true);
            InventoryManager.instance.mMugShot.sprite = _other.GetComponent<BossTrigger>().mBoss.mMugshot;
            _other.GetComponent<BoxCollider2D>().enabled = false;
            _other.GetComponent<BossTrigger>().mBoss.StartBossFight();
            Platformer2DUserControl.playerHasControl = false;
            anim.SetFloat("Speed", 0f);
            anim.SetFloat("vSpeed", 0f);
            anim.SetBool("Ground", true);
            rb.velocity = Vector2.zero;

            SoundManager.instance.PlayBossMusic();

            // Each detach lowers childCount, which ends the loop, while mChildren keeps its
            // references.
            while(_other.transform.childCount > 0)
            {
                _other.transform.GetChild(0).parent = null;
            }                

        }
        else if(_other.gameObject.tag == "Jump")
        {
            // Tutorial triggers act only on mobile and are deactivated after use, so each shows
            // once.
            if(Application.isMobilePlatform)
            {
                InventoryManager.instance.mTutorialAnim.gameObject.SetActive(true);
                InventoryManager.instance.mTutorialAnim.SetTrigger("Jump");
                mJumpingTutorial = true;
                _other.gameObject.SetActive(false);
            }

        }
        else if(_other.gameObject.tag == "Attack")
        {
            if(Application.isMobilePlatform)
            {
                InventoryManager.instance.mTutorialAnim.gameObject.SetActive(true);
                InventoryManager.instance.mTutorialAnim.SetTrigger("Attack");
                mAttackingTutorial = true;
                _other.gameObject.SetActive(false);
            }
        }


    }
    public void FreezePlayer()
    {

        rb.velocity = Vector2.zero;

        anim.SetFloat("Speed", 0);

        // Kinematic keeps physics from moving the body until UnFreezePlayer, which also returns
        // control.
        rb.isKinematic = true;
        Platformer2DUserControl.playerHasControl = false;
    }

    public void UnFreezePlayer()
    {
        rb.isKinematic = false;
        Platformer2DUserControl.playerHasControl = true;
    }

    void OnTriggerExit2D(Collider2D _other)
    {
        if(_other.GetComponent<LockedDoor>())
        {
            // Leaving a boss-key door closes it and re-enables its collider; the hint of an
            // unopened door is hidden.
            if(InventoryManager.instance.mBossKeyCollected && _other.GetComponent<LockedDoor>().mKey)
            {
                SoundManager.instance.PlayClip(SoundManager.instance.m_DoorClose);
                _other.transform.GetComponent<Animator>().SetTrigger("Close");
                _other.transform.GetComponent<BoxCollider2D>().enabled = true;
            }

            if(_other.GetComponent<LockedDoor>().mOpened == false)
            {
                GameManager.instance.mScooby.GetComponent<Scooby>().HideHint();
            }
        }
    }

    void OnCollisionEnter2D(Collision2D _other)
    {
        // Touching an elevator parents the player to it so the player rides along; the first
        // contact also marks it pressed.
        if(_other.transform.GetComponent<Elevator>() && _other.transform.GetComponent<Elevator>().mPressed == false)
        {
            _other.transform.GetComponent<Elevator>().mPressed = true;
            GameManager.instance.player.transform.parent = _other.transform;
            GameManager.instance.mScooby.GetComponent<Scooby>().mOnElevator = true;
        }
        else if(_other.transform.GetComponent<Elevator>())
        {
            GameManager.instance.player.transform.parent = _other.transform;
            GameManager.instance.mScooby.GetComponent<Scooby>().mOnElevator = true;
        }

        mBounceX = 0f;
    }

    void OnCollisionExit2D(Collision2D _other)
    {
        // Leaving an elevator unparents the player and clears the Scooby object's elevator and
        // input-copy flags.
        if(_other.transform.GetComponent<Elevator>())
        {
            GameManager.instance.mScooby.GetComponent<Scooby>().mOnElevator = false;
            GameManager.instance.player.transform.parent = null;
            GameManager.instance.mScooby.GetComponent<Scooby>().mCopyInput = false;
        }
    }

    void playSound_walk()
    {
        SoundManager.instance.PlayClip(SoundManager.instance.m_HumanRun, 0.03f);
    }
}
