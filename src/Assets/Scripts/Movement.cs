/*
 * Moves enemies and props each frame. In patrol mode the object walks between offsets from its
 * start x and stops to attack when the player is close ahead. The optional bob adds a vertical
 * sine offset, and the optional rotation spins the first child. mStationary multiplies patrol
 * velocity and mutes the audio source while it is 0; an attack sets it to 0 and AttackFinished
 * restores it to 1. Patrol is the only move type acted on here.
 */
using UnityEngine;

public class Movement : MonoBehaviour {

    public bool mArmoredKnight;

    public enum move
    {
        patrol,
        bob,
        spline,
        turnOnCollider
    }

    public move mMoveType;
    public float mMoveSpeed;
    private float mInitSpeed;
    public Vector2 mMoveDistance;
    public bool mFacingRight;
    public bool mBob;
    public float mBobSpeed;
    public float mBobDistance;
    public bool mRotate;
    public bool mRotateClockwise;
    public float mRotateSpeed;
    private Vector2 mInitPos;
    private Animator anim;
    private Transform trans;
    private Vector3 mRot;
    public bool mMoveWithRootMotion;
    public BoxCollider2D mWeaponCollider;
    private Transform mChildTrans;
    public float mStationary;

    public Transform mTarget;
    public bool mShouldFlip = true;
    public float mAttackRange = 3;

    public AudioClip[] m_soundAttack;
    public float m_delayBeforePlayAttackSound = 0;
    private AudioSource mSource;
    private bool m_isAttacking = false;

    void Awake()
    {
        trans = GetComponent<Transform>();
        anim = GetComponent<Animator>();

        if (anim)
        {
            // Animation speed follows mMoveSpeed unless mArmoredKnight is set. A speed of 2 plays
            // animations twice as fast, and 0 freezes them.
            if (mArmoredKnight)
                anim.speed = 1;
            else
                anim.speed = mMoveSpeed;
        }

        rb = GetComponent<Rigidbody2D>();
        if(GetComponent<AudioSource>())
        {
            mSource = GetComponent<AudioSource>();
        }
        mStationary = 1;
    }

	void Start () 
    {
        mInitPos = trans.position;
        mInitSpeed = mMoveSpeed;

        // mChildTrans is set only when a child exists, and the rotate step depends on it.
        if (trans.childCount > 0)
            mChildTrans = trans.GetChild(0).GetComponent<Transform>();

        if(anim && mShouldFlip)
        {
            if (mFacingRight)
                anim.SetBool("Right", true);
            else
                anim.SetBool("Right", false);
        }

        mTarget = GameManager.instance.character.transform;
	}

    Rigidbody2D rb;

	void Update () 
    {
        if (mStationary == 0)
        {
            if(mSource)
                mSource.enabled = false;
        }
        else
        {
            // The source is re-enabled only while the "Mute" pref is 0, which is also GetInt's
            // result when the key is unset.
            if (mSource)
                if (PlayerPrefs.GetInt("Mute") == 0)
                    mSource.enabled = true;
        }

        if (mMoveType == move.patrol)
        {
            // The current y velocity is kept, so gravity still acts while patrolling.
            rb.velocity = new Vector2(mMoveSpeed * mStationary, rb.velocity.y);

            if ( !mFacingRight )
            {
                // mMoveDistance.x is the left limit as an offset from the start x. With x = -4,
                // the object turns once it is more than 4 units left of its start.
                if (trans.position.x - mInitPos.x < mMoveDistance.x)
                {
                    mFacingRight = true;
					if (mShouldFlip)
					{
						if (anim)
							anim.SetBool("Right", true);

						trans.localScale = new Vector3(-trans.localScale.x, trans.localScale.y, trans.localScale.z);
					}
                    // The target checks below reassign mMoveSpeed in this same frame, so the new
                    // direction's speed takes effect through next frame's branch.
                    mMoveSpeed *= -1;
                }

                // An attack needs the player ahead in the facing direction, within mAttackRange on
                // x and less than 2 units apart on y. For example, with range 3, a player 2 units
                // left and 1 unit lower is attacked.
                if (mTarget.position.x < trans.position.x)
                {
                    if (trans.position.x - mTarget.position.x < mAttackRange)
                    {
                        if (Mathf.Abs(trans.position.y - mTarget.position.y) < 2)
                        {
                            if (!m_isAttacking)
                            {
                                m_isAttacking = true;
                            }
							if (anim)
								anim.SetTrigger("Attack");
                            // Both values stay 0 until AttackFinished, which holds the patroller
                            // in place while the attack plays.
                            mMoveSpeed = 0;
                            mStationary = 0;
                        }
                        else
                        {
                            mMoveSpeed = -mInitSpeed;
                            m_isAttacking = false;
                        }
                    }
                    else
                    {
                        mMoveSpeed = -mInitSpeed;
                        m_isAttacking = false;
                    }
                }
                else
                {
                    mMoveSpeed = -mInitSpeed;
                    m_isAttacking = false;
                }
            }
            else
            {
                // mMoveDistance.y is the right limit as an offset from the start x.
                if (trans.position.x - mInitPos.x > mMoveDistance.y)
                {
                    mFacingRight = false;
					if (mShouldFlip)
					{
						if (anim)
							anim.SetBool("Right", false);

						trans.localScale = new Vector3(-trans.localScale.x, trans.localScale.y, trans.localScale.z);
					}
                    mMoveSpeed *= -1;
                }

                if (mTarget.position.x > trans.position.x)
                {
                    if (trans.position.x - mTarget.position.x > -mAttackRange)
                    {
                        if (Mathf.Abs(trans.position.y - mTarget.position.y) < 2)
                        {
                            if (!m_isAttacking)
                            {
                                m_isAttacking = true;
                            }
							if (anim)
								anim.SetTrigger("Attack");
                            mMoveSpeed = 0;
                            mStationary = 0;
                        }
                        else
                        {
                            mMoveSpeed = mInitSpeed;
                            m_isAttacking = false;
                        }
                    }
                    else
                    {
                        mMoveSpeed = mInitSpeed;
                        m_isAttacking = false;
                    }
                }
                else
                {
                    mMoveSpeed = mInitSpeed;
                    m_isAttacking = false;
                }
            }

			if (anim)
				anim.SetFloat("Speed", Mathf.Abs(mMoveSpeed));
        }

        if(mBob)
        {
            // The offset is added to the current position each frame instead of being set from
            // mInitPos, so the motion is a running sum driven by unscaled real time.
            trans.position += new Vector3( 0, mBobDistance * Mathf.Sin( Time.realtimeSinceStartup * mBobSpeed ), 0 );
        }

        if( mRotate )
        {
            if ( mRotateClockwise )
                mRot += new Vector3(0, 0, -mRotateSpeed);
            else
                mRot += new Vector3(0, 0, mRotateSpeed );
            mChildTrans.rotation = Quaternion.Euler( mRot );
        }
	}

    public void SetAnimSpeed(float _speed)
    {
        if(anim)
        {
            anim.speed = _speed;
            // The attack sound plays only when the speed is 0.5, the delay is 1.5 and a
            // SkeletonAnimator is enabled. Because && short-circuits, GetComponent is reached only
            // when the first two conditions hold.
            if(_speed == 0.5f && m_delayBeforePlayAttackSound == 1.5f && GetComponent<SkeletonAnimator>().enabled == true)
                SoundManager.instance.PlayClip(m_soundAttack);
        }
    }

    public void TurnOnWeaponCollider()
    {
        mWeaponCollider.enabled = true;
    }

    public void AttackFinished()
    {
        // Resumes patrol movement and clears any queued Attack trigger so the attack does not
        // replay.
        mStationary = 1;
        if (anim)
            anim.ResetTrigger("Attack");
        if (mWeaponCollider)
            mWeaponCollider.enabled = false;
    }

    void OnBecameVisible()
    {

    }

    void OnBecameInvisible()
    {

    }

    void OnCollisionEnter2D(Collision2D _other)
    {
        if(!_other.transform.GetComponent<Elevator>())
        {
        }
    }
}
