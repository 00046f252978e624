/*
 * Controls a spinning hazard that launches either at Start or when the player comes within
 * mActivationDistance. Launching tweens the spin speed from 0 to mRotateSpeed over mSpinTime and
 * can swap the sprite; a distance launch also moves the object by mMoveToOnActivation. When the
 * spin-up tween ends, FinishInitialMovement either pushes the object at the player or enables its
 * Movement component. It damages the player on trigger contact until KillObject knocks it away and
 * disables it two seconds later.
 */
using UnityEngine;

public class LivingObject : MonoBehaviour {

    public float mMoveSpeed;
    public bool mRotate;
    public bool mRotateClockwise;
    public float mRotateSpeed;
    public bool mLaunched;
    private Rigidbody2D rb;
    private Vector2 mInitPos;
    private Transform trans;
    private Vector3 mRot;
    private float mCurrentRotateSpeed;
    private Vector2 mTargetPos;
    private float mLerpTime;
    private Movement movement;
    public float mDamage = 25;
    public ParticleSystem mParticleSystem;
    public float mSpinTime = 2;
    public bool mActivateOnDistance;
    public float mActivationDistance;
    public Vector3 mMoveToOnActivation;
    public bool mInitMovementOnActive;
    public bool mHomeInOnPlayer;
    public bool mDeactivateOnFerrCollision;

    public Sprite spriteChangeOnActivate;
    public ParticleSystem glow;

    void Awake()
    {
        trans = GetComponent<Transform>();
        rb = GetComponent<Rigidbody2D>();
        movement = GetComponent<Movement>();
    }

	void Start () 
    {
        // Objects not launched by distance start spinning at once without the offset move. Setting
        // mLaunched keeps FixedUpdate from launching them again.
        if (!mActivateOnDistance)
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", mRotateSpeed, "time", mSpinTime, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "tweenRotateSpeed", "onupdatetarget", gameObject, "oncomplete", "FinishInitialMovement", "oncompletetarget", gameObject));
            mLaunched = true;
            CheckIfSpriteChange();
        }
	}

	void FixedUpdate () 
    {
        // The check repeats every step until launch. With mActivationDistance at 0 it can never
        // pass, because a distance is never below 0.
        if (Vector3.Distance(trans.position, GameManager.instance.character.transform.position) < mActivationDistance && !mLaunched)
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", mRotateSpeed, "time", mSpinTime, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "tweenRotateSpeed", "onupdatetarget", gameObject, "oncomplete", "FinishInitialMovement", "oncompletetarget", gameObject));
            // The target is computed once from the current position. For example, an object at
            // (5,0,0) with an offset of (0,3,0) ends at (5,3,0) after mSpinTime.
            iTween.MoveTo(gameObject, iTween.Hash("position", trans.position + mMoveToOnActivation, "time", mSpinTime, "easetype", iTween.EaseType.easeOutQuad));
            mLaunched = true;
            CheckIfSpriteChange();
        }

        if (mRotate && mLaunched)
        {
            // mRot accumulates per physics step, so the spin speed is in degrees per fixed step
            // and ramps up with the tweened value.
            if (mRotateClockwise)
                mRot += new Vector3(0, 0, -mCurrentRotateSpeed);
            else
                mRot += new Vector3(0, 0, mCurrentRotateSpeed);
            trans.rotation = Quaternion.Euler(mRot);
        }
    }

    void CheckIfSpriteChange()
    {
        if (spriteChangeOnActivate)
        {
            gameObject.GetComponent<SpriteRenderer>().sprite = spriteChangeOnActivate;
        }
    }

    /// <summary>
    /// Receives each tween update during spin-up.
    /// </summary>
    void tweenRotateSpeed(float _amount)
    {
        mCurrentRotateSpeed = _amount;
    }

    void HomeInOnPlayer()
    {
        mLaunched = true;
        mInitPos = trans.position;
        // The aim point is 2 units above the player's origin. The force is a single impulse-style
        // push of unit direction times mMoveSpeed: from (0,0) toward (3,4) with mMoveSpeed 100 it
        // adds (60,80).
        mTargetPos = GameManager.instance.character.transform.position + new Vector3(0, 2, 0);

        rb.AddForce(Vector3.Normalize(mTargetPos - mInitPos) * mMoveSpeed);
    }

    void InitMovementScript()
    {
        if (movement)
            movement.enabled = true;
    }

    void FinishInitialMovement()
    {
        if (mHomeInOnPlayer)
            HomeInOnPlayer();
        else if (mInitMovementOnActive)
            InitMovementScript();
    }

    void OnTriggerEnter2D(Collider2D _other)
    {
        // Contacts are ignored once the game is over.
        if (GameManager.instance.mGameOver)
            return;

        if (mDeactivateOnFerrCollision)
        {
            if (_other.GetComponent<Ferr2D_Path>())
            {
                mRotate = false;
                mLaunched = false;
                rb.velocity = Vector3.zero;
                gameObject.SetActive(false);
                if (mParticleSystem)
                    Instantiate(mParticleSystem, trans.position, trans.rotation);
            }
        }

        // The killed flag stops a knocked-away object from hurting the player.
        if (_other.GetComponent<Character>() && !_other.GetComponent<Character>().mInvincible && !killed)
        {
            _other.GetComponent<Character>().TakeDamage(mDamage, GetComponent<BoxCollider2D>());
        }
    }

    private bool killed = false;
    /// <summary>
    /// Turns the hazard into falling debris. It enables gravity, stops its tweens so
    /// FinishInitialMovement no longer fires, and pushes it 500 units horizontally away from the
    /// player. It is disabled after 2 seconds.
    /// </summary>
    public void KillObject()
    {
        killed = true;
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        float hitForce = 500f;

        if(movement)
            movement.enabled = false;

        if(glow)
        {
            glow.Stop();
            Destroy(glow.gameObject);
        }

        rb.gravityScale = 1;
        iTween.Stop(gameObject);
        if (GameManager.instance.character.transform.position.x > transform.position.x)
        {
            rb.AddForce(new Vector2(-hitForce, 0));
        }
        else
        {
            rb.AddForce(new Vector2(hitForce, 0));
        }

        Invoke("DisableObject", 2);
    }

    void DisableObject()
    {
        gameObject.SetActive(false);
    }
}
