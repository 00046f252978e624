/*
 * A door that opens on contact only if the BeatBlackKnight flag is 1. Five seconds after it opens,
 * pushing up inside its trigger makes the player go through it. A hint is shown while waiting for
 * input.
 */
using UnityEngine;

public class DraculaDoor : Door
{

	public GameObject mDoor;

	/// <summary>
	/// Set by enableDoor 5 s after opening; until then Update ignores input.
	/// </summary>
	bool mEnabled;
	bool mInCollision;
	/// <summary>
	/// The opening sounds play once per object, although the Open animation retriggers on each
	/// entry.
	/// </summary>
	bool mHasOpenedDoor;
	bool mOctober;

    public AudioClip[] m_soundDoorOpen1;
    public AudioClip[] m_soundDoorOpen2;
    public AudioClip[] m_soundDoorOpen3;

	void Awake()
	{
		mOctober = true;
	}

    /// <summary>
    /// Mobile needs the stick at 0.75 or more with the character grounded, while desktop needs 0.1
    /// or more. mOpeningDoor stops repeated openDoor calls.
    /// </summary>
    void Update()
    {
        if( mEnabled && mInCollision )
        {
			if( GameShell.instance.mIsMobile ){
				GameManager.instance.mScooby.GetComponent<Scooby>().showHint( mUpJoystick, true, 0.5f );
				if( UnitySampleAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical") >= 0.75f && !GameManager.instance.character.mOpeningDoor && GameManager.instance.character.grounded )
				{
					GameManager.instance.character.openDoor( this );
					GameManager.instance.mScooby.GetComponent<Scooby>().HideHint();
				}
			}
			else{
				GameManager.instance.mScooby.GetComponent<Scooby>().showHint( mUpArrow, true, 0.5f );
            	if( Input.GetAxis( "Vertical" ) >= 0.1 && !GameManager.instance.character.mOpeningDoor )
           		{
                	GameManager.instance.character.openDoor( this );
					GameManager.instance.mScooby.GetComponent<Scooby>().HideHint();
            	}
			}
        }
    }

    void OnTriggerEnter2D(Collider2D _other)
    {
		// Other Character objects pass this check but do nothing, because only the player is
		// handled.
		if( _other.GetComponent<Character>() )
		{
			if( mOctober )
			{
				if( _other.gameObject == GameManager.instance.character.gameObject )
				{
					// GetInt returns 0 when the key is unset, so the door stays locked and shows
					// the message.
					if( PlayerPrefs.GetInt("BeatBlackKnight") == 1 )
					{
		        		GetComponent<Animator>().SetTrigger( "Open" );
		        		Invoke( "enableDoor", 5.0f );
		        		mInCollision = true;
		
		                if( !mHasOpenedDoor )
		                {
		                    mHasOpenedDoor = true;
		                    // Three clips staggered at 0, 1 and 4.4 s.
		                    SoundManager.instance.PlayClipDelayed(0, m_soundDoorOpen2, 0.8f, 0.7f);
		                    SoundManager.instance.PlayClipDelayed(1, m_soundDoorOpen1, 1.0f, 2.0f);
		                    SoundManager.instance.PlayClipDelayed(4.4f, m_soundDoorOpen3, 1.0f, 0.7f);
		                }
					}
					else
					{
						InventoryManager.instance.ShowTutorialText("draculaLockedByBlackKnight");
					}
				}
			}
			else
			{
				InventoryManager.instance.ShowTutorialText("draculaLocked");
			}
		}
    }


    void OnTriggerStay2D( Collider2D _other )
    {
    }

    void OnTriggerExit2D( Collider2D _other )
    {
        if( _other.gameObject == GameManager.instance.character.gameObject )
        {
            // mEnabled stays true, so re-entering accepts input at once.
            mInCollision = false;
        }
    }

	void enableDoor()
	{
		mEnabled = true;
	}

}
