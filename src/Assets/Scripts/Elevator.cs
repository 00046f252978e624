/*
 * Moves a platform between its first two child positions, lerping over mTime seconds while
 * mPressed. At each end it either pauses and reverses through switchDirection, rests, or reverses
 * and may disable itself. Collisions carry hazards along, start a trip when the player boards at
 * the start point, and send it back 2 s after the player leaves when mResetAfterExit is set.
 * Colliders and audio are on only while the platform is visible.
 */
using UnityEngine;

public class Elevator : MonoBehaviour
{
    public float mPauseTime = 1.0f;
    /// <summary>
    /// Countdown after the player steps off; reset to 2.
    /// </summary>
    float mResetTimer = 2.0f;

    public bool mPressed;
    /// <summary>
    /// Captured once in Awake, because child markers move with the platform. FixedUpdate reads
    /// indexes 0 and 1, so at least two children are needed.
    /// </summary>
    Vector3[] mPositions;
    int mIndex;
    Vector3 mInitPosition;
    /// <summary>
    /// mTimer / mTime is the lerp fraction, which Lerp clamps at 1. With mTime 4, one second in
    /// puts the platform a quarter of the way along.
    /// </summary>
    float mTimer;
    public float mTime;
    public bool mGoingRight;

    public bool mResetAfterExit;
    public bool mRestOnBottom;

    public bool mPauseOnSwitchDirection;

    public bool mDeactivateOnBottom;
    public bool mDeactivateOnTop;

    bool mRecentlyExited;
    /// <summary>
    /// Keeps switchDirection from being scheduled again on every step while a pause is pending.
    /// </summary>
    bool mWaitingOnPause;

    Transform trans;

    // sounds
    AudioSource m_elevatorSound;
    AudioSource audioSource;
    bool hasAudioSource;

    /// <summary>
    /// Keep track of position to determine if the object has moved
    /// </summary>
    Vector3 m_lastPosition;
    float mInitVolume;      // volume of the sound effects
    // end sounds

    // Use this for initialization
    void Awake()
    {
        trans = transform;
        if (GetComponent<AudioSource>())
        {
            audioSource = GetComponent<AudioSource>();
            hasAudioSource = true;
            // Stays disabled until OnBecameVisible.
            audioSource.enabled = false;
        }

        mPositions = new Vector3[transform.childCount];
        mInitPosition = transform.position;
        for( int i = 0; i < transform.childCount; i++ )
        {
            mPositions[i] = transform.GetChild( i ).position;
        }

        // init sound effect for when they are playing, some don't have it
        m_elevatorSound = GetComponent<AudioSource>();
        if (m_elevatorSound)
        {
            // Silent unless already pressed; mInitVolume is saved so movement can restore it.
            m_elevatorSound.mute = !mPressed;
            mInitVolume = m_elevatorSound.volume;

            if (m_elevatorSound.mute)
            {
                m_elevatorSound.volume = 0.0f;
            }
        }

        // turn off the collider until the object becomes visible
        if( GetComponent<BoxCollider2D>() )
        {
            GetComponent<BoxCollider2D>().enabled = false;
        }
        else if( GetComponent<PolygonCollider2D>() )
        {
            GetComponent<PolygonCollider2D>().enabled = false;
        }

    }

    void FixedUpdate()
    {
        if( mPressed )
        {
            mTimer += Time.fixedDeltaTime;


            if( mGoingRight )
            {
                trans.position = Vector3.Lerp( mPositions[0], mPositions[1], mTimer / mTime );

            }
            else
            {
                trans.position = Vector3.Lerp( mPositions[1], mPositions[0], mTimer / mTime );
            }

            // attach the sound effect to the moving object, but don't play it if the object doesn't move
            if (m_elevatorSound)
            {
                // Under 0.001 squared, about 0.032 units, counts as still. m_lastPosition only
                // updates while sound plays, so slow drift builds up until it passes the
                // threshold.
                if (Vector3.SqrMagnitude(m_lastPosition - trans.position) < 0.001f)
                {
                    m_elevatorSound.mute = true;
                    m_elevatorSound.volume = 0.0f;
                }
                else
                {
                    m_lastPosition = trans.position;
                    m_elevatorSound.mute = false;
                    m_elevatorSound.volume = mInitVolume;
                }
            }


            // On reaching mPositions[0], mRestOnBottom leaves it there until a player collision
            // restarts it. With pausing on, the deactivate flags are not checked.
            if( mTimer >= mTime && !mGoingRight )
            {
                if( mPauseOnSwitchDirection )
                {
                    if( !mWaitingOnPause )
                    {
                        Invoke( "switchDirection", mPauseTime );
                        mWaitingOnPause = true;
                    }
                }
                else if( !mRestOnBottom )
                {
                    mGoingRight = true;
                    mTimer = 0;

                    if( mDeactivateOnBottom )
                    {
                        enabled = false;
                    }
                }
            }
            else if( mTimer >= mTime && mGoingRight )
            {
                if( mPauseOnSwitchDirection )
                {
                    if( !mWaitingOnPause )
                    {
                        Invoke( "switchDirection", mPauseTime );
                        mWaitingOnPause = true;
                    }
                }
                else
                {
                    mGoingRight = false;
                    mTimer = 0;

                    if( mDeactivateOnTop )
                    {
                        enabled = false;
                    }
                }
            }
        }


        if( mRecentlyExited )
        {
            mResetTimer -= Time.fixedDeltaTime;

            if( mResetTimer < 0 )
            {
                mResetTimer = 2;
                mRecentlyExited = false;
                if( mGoingRight )
                {
                    // Reverses from the current spot. With mTime 4 and mTimer 1, mTimer becomes 3,
                    // and 3/4 of the way from [1] to [0] is the same point.
                    mGoingRight = !mGoingRight;
                    mTimer = mTime - mTimer;
                }
            }
        }
    }

    void switchDirection()
    {
        mGoingRight = !mGoingRight;
        mTimer = 0;
        mWaitingOnPause = false;
    }

    void OnCollisionEnter2D( Collision2D _other )
    {
        if( _other.transform.GetComponent<Hazard>() )
        {
            // Parents hazards so they ride the platform.
            _other.transform.parent = trans;
        }

        if( mResetAfterExit && _other.transform.GetComponent<Character>() )
        {
            // Stepping back on cancels a pending return.
            mRecentlyExited = false;
            mResetTimer = 2;
        }

        // Boarding while resting at the start point begins a trip toward mPositions[1].
        if (_other.transform.GetComponent<Character>() && trans.position == mPositions[0] && !mGoingRight)
        {
            mGoingRight = true;
            mTimer = 0;
        }

        if( _other.transform.GetComponent<Character>() )
        {
            // Hit from below by more than 1 unit: the platform becomes a trigger so the player
            // passes through, and the player's parent object loses its parent.
            if( trans.position.y > _other.transform.position.y + 1 )
            {
                GetComponent<PolygonCollider2D>().isTrigger = true;
                _other.transform.parent.parent = null;
            }
        }
    }

    void OnTriggerExit2D( Collider2D _other )
    {
        if( _other.transform.GetComponent<Character>() )
        {
            // Makes the platform solid again once the player leaves the trigger.
            GetComponent<PolygonCollider2D>().isTrigger = false;
            _other.transform.parent.parent = null;
        }
    }

    void OnCollisionExit2D( Collision2D _other )
    {
        if( _other.transform.GetComponent<Hazard>() )
        {
            _other.transform.parent = null;
        }

        if( mResetAfterExit && _other.transform.GetComponent<Character>() )
        {
            mRecentlyExited = true;
        }
    }

    void OnBecameVisible()
    {
        if( GetComponent<BoxCollider2D>() )
        {
            GetComponent<BoxCollider2D>().enabled = true;
        }
        else if( GetComponent<PolygonCollider2D>() )
        {
            GetComponent<PolygonCollider2D>().enabled = true;
        }

        if (hasAudioSource)
        {
            audioSource.enabled = true;
        }
    }

    void OnBecameInvisible()
    {
        if (hasAudioSource)
        {
            audioSource.enabled = false;
        }

        // Colliders stay on while a child named Player is attached, so a rider doesn't fall
        // through off-screen.
        if( trans.FindChild( "Player" ) )
        {
            return;
        }

        if( GetComponent<BoxCollider2D>() )
        {
            GetComponent<BoxCollider2D>().enabled = false;
        }
        else if( GetComponent<PolygonCollider2D>() )
        {
            GetComponent<PolygonCollider2D>().enabled = false;
        }
    }
}
