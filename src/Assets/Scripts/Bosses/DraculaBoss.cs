/*
 * Runs Dracula as a phase machine stepped in FixedUpdate. In phase one he walks at the player and
 * swings when close. In phase two he walks to mPlatTrans, throws axes on a timer, then jumps. He
 * hovers in three, moves along x to mTarget in four and five, and aims in six before diving.
 * Player hits arrive through OnTriggerEnter2D and count only while mWeaponCollider is disabled.
 * TakeDamage either schedules setPhase and raises mDifficulty, or ends the game. mStationary and
 * the animator's Attack1 bool gate movement and phase changes, and setStationary clears that bool.
 */
using UnityEngine;
using System.Collections.Generic;

public class DraculaBoss : Boss
{
	

	public GameObject mWavePillar;
	float mPillars = 0;
	public GameObject mSkullDoor;
	public GameObject mMushroom;
	public GameObject mWaterGroundImpact;
	public GameObject mTidalWavePrefab;
	public GameObject mWaterImpactSmall;
	public Transform mWater;
	GameObject mTidalWave;
	public GameObject mMoonSprite;
	public GameObject mParticleTrampolineGrow;
	public Transform mMoonLeft;

	public GameObject mBatPrefab;
	public GameObject mBatSwirlPrefab;
	bool mReadyToSpawnBats;
	/// <summary>
	/// Destination for phases four and five. It is set to mPlatTrans on reaching the platform in
	/// phase two, and spawnBats swaps it between mPlatTrans and mMoonLeft.
	/// </summary>
	Transform mTarget;
	public Transform mCenter;
	/// <summary>
	/// True from diveAtPlayer until the first trigger contact with anything other than the player.
	/// </summary>
	bool mDiving;

	public List<GameObject> mBats;

    // sound effects

    /// <summary>
    /// Alert the player by screaming
    /// </summary>
    public AudioClip[] m_soundAlert;
    public AudioClip[] m_soundAttack;
    public AudioClip[] m_soundHurt;
    public AudioClip[] m_soundDeath;

    /// <summary>
    /// Sound when launching bats
    /// </summary>
    public AudioClip[] m_soundLaunchBat;
    public AudioClip[] m_soundLaunchBlood;
    public AudioClip[] m_soundTakeFlight;
    public AudioClip[] m_soundDiveAtPlayer;

	/// <summary>
	/// Speed is multiplied by mAttacksDodged and mStationary, so either being zero keeps him still.
	/// For example, mMaxMoveSpeed 6, mAttacksDodged 2 and mStationary 1 in phase one give 6 × 0.33
	/// × 2 ≈ 3.96 units per second.
	/// </summary>
	void FixedUpdate()
	{
		if( mCurrentPhase == Boss.Phases.one )
		{
			
			// Re-enabled on every phase-one step, because phase five and TakeDamage switch these
			// colliders off.
			mWeaponCollider.enabled = true;
			mAxesToSpawn = 2;
			mColl.enabled = true;
			mParticleSystem.startColor = Color.red;
			mRb.isKinematic = false;
			// Facing flips only while not attacking, so a swing in progress keeps its direction.
			if( trans.position.x > GameManager.instance.character.transform.position.x )
			{
				anim.SetFloat( "Speed", 0.33f * mAttacksDodged );
				mRb.velocity = new Vector2( -mMaxMoveSpeed * 0.33f * mAttacksDodged * mStationary, 0 );
				if( !mAttacking )
				{
					trans.localScale = new Vector3( -1, 1, 1 );
				}
			}
			else
			{
				anim.SetFloat( "Speed", 0.33f * mAttacksDodged );
				mRb.velocity = new Vector2( mMaxMoveSpeed * 0.33f * mAttacksDodged * mStationary, 0 );
				if( !mAttacking )
				{
					trans.localScale = new Vector3( 1, 1, 1 );
				}
			}
			
			// mStationary 0 halts him until setStationary restores it. mAttacking stops the attack
			// from retriggering while it stays set.
			if( Mathf.Abs( trans.position.x - GameManager.instance.character.transform.position.x ) < 2.75f && !mAttacking )
			{
				mAttacking = true;
				anim.SetTrigger( "Attack2" );
				mStationary = 0;
                SoundManager.instance.PlayClipDelayed(0.5f, m_soundAttack);
			}
		}
		else if( mCurrentPhase == Boss.Phases.two )
		{
			
			if( trans.position.x > mPlatTrans.position.x )
			{
				anim.SetFloat( "Speed", 0.5f * mAttacksDodged );
				mRb.velocity = new Vector2( -mMaxMoveSpeed * 0.5f * mAttacksDodged * mStationary, 0 );
				trans.localScale = new Vector3( -1, 1, 1 );
			}
			else
			{
				anim.SetFloat( "Speed", 0.5f * mAttacksDodged );
				mRb.velocity = new Vector2( mMaxMoveSpeed * 0.5f * mAttacksDodged * mStationary, 0 );
				trans.localScale = new Vector3( 1, 1, 1 );
			}
			
			// Within 0.1 units of the platform he stops, faces left and counts down mSpawnTimer.
			if( Mathf.Abs( trans.position.x - mPlatTrans.position.x ) < 0.1f )
			{
				mRb.velocity = Vector2.zero;
				mTarget = mPlatTrans;
				trans.localScale = new Vector3( -1, 1, 1 );
				anim.SetFloat( "Speed", 0.0f );
                mSpawnTimer -= Time.fixedDeltaTime;

                // Phase one leaves mAxesToSpawn at 2, so with mDifficulty 1 three axes are thrown,
                // 3 s apart (the sums are 3, 2, 1). At -1 + 1 = 0 the next branch takes over.
                if( mSpawnTimer < 0 && ( mAxesToSpawn + mDifficulty > 0 ) )
				{
					var axe = Instantiate (mFlyingAxe, this.trans.position + new Vector3(-1,2,0), this.transform.rotation) as GameObject;
                    SoundManager.instance.PlayClip(m_soundLaunchBat);
					// Tracked so BossReset can destroy every thrown axe.
					mAxes.Add( axe );
					mAxesToSpawn--;
					mSpawnTimer = 3.0f;		

				}
                else if( mSpawnTimer < 0 )
                {
                    // The 1400 upward push starts the jump, and phase three waits for it to peak.
                    anim.SetTrigger( "Jump" );
                    mRb.velocity = Vector2.zero;
                    mStationary = 0;
                    mRb.AddForce (new Vector3 (0, 1, 0) * 1400);
                    mCurrentPhase = Boss.Phases.three;
                    anim.SetFloat( "Speed", 0.0f );
                    mTotalSpawnedAxes = mDifficulty + mAxesToSpawn;
                    SoundManager.instance.PlayClip(m_soundTakeFlight);
                }
            }
		}
		else if( mCurrentPhase == Boss.Phases.three )
		{
			// Falling velocity marks the apex. Going kinematic there leaves him hovering while
			// phase four moves him on x.
			if( mRb.velocity.y < 0 )
			{
				
				mRb.isKinematic = true;
				anim.SetTrigger( "Attack1" );
				mCurrentPhase = Boss.Phases.four;
			}
		}
		else if( mCurrentPhase == Boss.Phases.four )
		{
			if( trans.position.x > mTarget.position.x )
			{
				anim.SetFloat( "Speed", 1 );
				mRb.velocity = new Vector2( -mMaxMoveSpeed * mStationary, 0 );
				trans.localScale = new Vector3( -1, 1, 1 );
			}
			else
			{
				anim.SetFloat( "Speed", 1 );
				mRb.velocity = new Vector2( mMaxMoveSpeed * mStationary, 0 );
				trans.localScale = new Vector3( 1, 1, 1 );
			}
			
			// Sets Attack1 and waits in phase five until setStationary clears it.
			if( Mathf.Abs( trans.position.x - mTarget.position.x ) < 0.1f && !anim.GetBool( "Attack1" ) )
			{
				anim.SetBool( "Attack1", true );
				mCurrentPhase = Boss.Phases.five;	
                SoundManager.instance.PlayClip(m_soundLaunchBlood);
            }
		}
		else if( mCurrentPhase == Boss.Phases.five )
		{

			// Phase five only moves him rightward toward mTarget. It ends once he is within 0.1
			// units and Attack1 has been cleared.
			if( trans.position.x < mTarget.position.x )
			{
				anim.SetFloat( "Speed", 1 );
				mRb.velocity = new Vector2( mMaxMoveSpeed * mStationary, 0 );
				trans.localScale = new Vector3( 1, 1, 1 );
				
			}
			if( Mathf.Abs( trans.position.x - mTarget.position.x ) < 0.1f && !anim.GetBool( "Attack1" ) )
			{
				mRb.velocity = Vector2.zero;
				trans.localScale = new Vector3( -1, 1, 1 );
				mCurrentPhase = Boss.Phases.six;
				mSpawnTimer = 2.0f;
                SoundManager.instance.PlayClip(m_soundLaunchBlood);
            }
			// Disabling this makes weapon hits in OnTriggerEnter2D count from now until phase one
			// re-enables it.
			mWeaponCollider.enabled = false;			
		}
		else if( mCurrentPhase == Boss.Phases.six )
		{
			Vector3 diff = GameManager.instance.character.transform.position - transform.position;
			float angle = Mathf.Atan2( diff.y, diff.x ) * Mathf.Rad2Deg;
			// Points him at the player with a -135 degree offset, so a player directly to the
			// right (angle 0) gives a rotation of -135.
			transform.rotation = Quaternion.AngleAxis( angle - 135, Vector3.forward );
			
			mSpawnTimer -= Time.deltaTime;
			if( mSpawnTimer < 0 )
			{
				// Phase seven has no branch here; OnTriggerEnter2D handles it.
				diveAtPlayer();
				mSpawnTimer = 3.0f;
				mCurrentPhase = Boss.Phases.seven;
			}
		}
	}

	void diveAtPlayer()
	{
		mDiving = true;
		mRb.isKinematic = false;
		// A one-off push of 1000 along the unit direction toward the player.
		mRb.AddForce( Vector3.Normalize( GameManager.instance.character.transform.position - transform.position ) * 1000 );
	}

	/// <summary>
	/// Clears Attack1 through setStationary and launches six bats. It then swaps mTarget, so the
	/// next phase-four trip heads to the other point.
	/// </summary>
	void spawnBats()
	{
		setStationary( 0 );
		mAxesToSpawn = 6;	
		if( mTarget == mPlatTrans )
		{
			
			
			for( int i = 0; i < mAxesToSpawn; i++ )
			{
				var bat = Instantiate (mBatPrefab, trans.position, trans.rotation) as GameObject;
				// i and mAxesToSpawn - 2 are ints, so i / 4 is 0 for i 0–3 and 1 for i 4–5. Four
				// bats get direction (-1, -0.5) and two get (0, -1.5), each normalized and scaled
				// to 300.
				bat.GetComponent<Rigidbody2D>().AddForce( new Vector3( i / ( mAxesToSpawn - 2 ) - 1, -i/ ( mAxesToSpawn - 2 ) - 0.5f, 0 ).normalized * 300 );
                SoundManager.instance.PlayClip(m_soundLaunchBat);
            }

			mTarget = mMoonLeft;
		}
		else
		{
			
			for( int i = 0; i < mAxesToSpawn; i++ )
			{
				var bat = Instantiate (mBatPrefab, trans.position, trans.rotation) as GameObject;
				// Mirrored on x: four bats go (1, -0.5) and two go (0, -1.5).
				bat.GetComponent<Rigidbody2D>().AddForce( new Vector3( -i / ( mAxesToSpawn - 2 ) + 1, -i/ ( mAxesToSpawn - 2 ) - 0.5f, 0 ).normalized * 300 );
                SoundManager.instance.PlayClip(m_soundLaunchBat);
            }		
			
			mTarget = mPlatTrans;
		}
	}
	
	public void TakeDamage( float _damage )
	{
		mHealth -= _damage;
		
		anim.SetFloat( "Health", mHealth );
		anim.SetFloat( "Speed", 0.0f );

        // Dizzy particles stay hidden until turnOnParticles after the next dive bounce.
        mDizzyParticles.SetActive( false );
        
		if( trans.position.x > GameManager.instance.character.transform.position.x )
		{
			trans.localScale = new Vector3( -1, 1, 1 );
		}
		else
		{
			trans.localScale = new Vector3( 1, 1, 1 );
			
		}
		
		// While alive, the body collider is off until setPhase runs 2 s later. mDifficulty raises
		// the axe count in phase two and the pillar count and shockwave force in ShakeCamera.
		if( mHealth > 0 )
        {
            anim.SetTrigger( "Hurt" );
			mColl.enabled = false;
            Invoke( "setPhase", 2.0f );
            mDifficulty++;
            SoundManager.instance.PlayClip(m_soundHurt);

        }
        else
        {
            mColl.enabled = false;
			// Enabled and made solid, so later weapon contacts no longer reach TakeDamage.
			mWeaponCollider.enabled = true;
			mWeaponCollider.isTrigger = false;

			Invoke("callEndLevelWipe", 1.5f);
			
			anim.SetTrigger( "Hurt" );
            // Saves data and sets the BeatDracula flag before the end screen shows.
            CheckPointManager.instance.SaveData();
            GameManager.instance.mEndGameScreen();
            mParticleSystem.gameObject.SetActive(false);
            PlayerPrefs.SetInt( "BeatDracula", 1 );
            SoundManager.instance.PlayClip(m_soundDeath);
            // win game, call win game screen
			
		}
	}

	void callEndLevelWipe()
	{
		GameManager.instance.EndLevelWipeScreen( mWeaponCollider.transform.position );
	}
	/// <summary>
	/// The cases are checked in order. After a dive, the first non-player contact bounces him back
	/// toward mCenter. Later contacts in phase seven freeze him kinematically in place.
	/// </summary>
	void OnTriggerEnter2D( Collider2D _other )
	{
		if( _other.name == "Weapon" && !mWeaponCollider.enabled )
		{
			TakeDamage( 35 );
		}
		else if( _other.gameObject != GameManager.instance.character.gameObject && mDiving )
		{
			mDiving = false;
			mRb.isKinematic = false;
			mParticleSystem.startColor = Color.green;
			mRb.velocity = Vector2.zero;
			mRb.AddForce( Vector3.Normalize( mCenter.position - trans.position ) * 400 );
			// Clears the aiming rotation set in phase six.
			transform.rotation = Quaternion.Euler (Vector3.zero);
            anim.SetTrigger("Hurt");
            SoundManager.instance.PlayClip(SoundManager.instance.m_GenericImpact);
            Invoke("turnOnParticles", 1.0f);
		}
		else if( _other.gameObject != GameManager.instance.character.gameObject && mCurrentPhase == Boss.Phases.seven )
		{
			mRb.isKinematic = true;
			mRb.velocity = Vector2.zero;
		}
	}
  
    void turnOnParticles()
    {
        mDizzyParticles.SetActive( true );
    }

	void ShakeCamera()
	{

        // Two-second camera shake, plus a shockwave pushed left with force (4 + mDifficulty) ×
        // 100.
        iTween.ShakePosition( Camera2DFollow.instance.gameObject, iTween.Hash( "amount", new Vector3( 0.1f, 0.1f, 0 ), "time", 2.0f ) );
        GameObject dust = (GameObject)Instantiate( mShockwaveParticle, trans.position + new Vector3( -4, 0, 0 ), trans.rotation );
       dust.GetComponent<Rigidbody2D>().AddForce (new Vector3(-1, 0, 0) * (4 + mDifficulty) * 100);
		Instantiate( mWaterGroundImpact, trans.position + new Vector3( -4, -1, 0 ), trans.rotation );
		
		// Schedules mDifficulty × 2 + 1 pillar calls, half a second apart from 2.0 s. With
		// mDifficulty 1 they land at 2.0, 2.5 and 3.0 s.
		for( int i = -1; i < mDifficulty * 2; i++ )
		{
			Invoke( "spawnWaterPillar", 2.5f + i / 2.0f );
		}
		Invoke( "growShroom", 8.0f );
		
		
    }

    /// <summary>
    /// activateBoss runs when the 2.4 s shake completes, just before Wake at 2.5 s.
    /// </summary>
    public override void StartBossFight()
    {
        CheckPointManager.instance.mBoss = this;
        CheckPointManager.instance.mBossTrigger = transform.FindChild("BossTrigger").gameObject.GetComponent<BossTrigger>();
        Invoke( "Wake", 2.5f );
		iTween.ShakePosition( gameObject, iTween.Hash( "amount", new Vector3( 0.1f, 0.1f, 0 ), "time", 2.4f, "oncomplete", "activateBoss", "oncompletetarget", gameObject ) );
    }

    public override void activateBoss()
    {
        mCurrentPhase = Phases.one;
        // Phase one starts with mStationary 0, so he stays still until setStationary sets a speed.
        mStationary = 0;
        SoundManager.instance.PlayClip(m_soundAlert, 1f, 0.1f);
    }

    public void setStationary( int _speed )
    {
        mStationary = _speed;
        anim.SetBool( "Attack1", false );
    }

    public override void Wake()
    {
        GameManager.instance.mScooby.GetComponent<Scooby>().ScaredScooby();
        Camera2DFollow.instance.mBossRoom = true;
        anim.SetTrigger( "Wake" );
        Platformer2DUserControl.playerHasControl = true;
    }

    /// <summary>
    /// Builds a fresh boss at mInitPos and points CheckPointManager and GameManager at it. It then
    /// destroys the axes and cancels pending Invokes such as setPhase, pillars and the wipe. The
    /// old trigger's children are destroyed before the reference moves to the new boss's trigger.
    /// </summary>
    public override void BossReset()
    {
        GameObject boss = (GameObject)Instantiate( CheckPointManager.instance.mBossDrac, mInitPos, trans.rotation );
        CheckPointManager.instance.mBoss = boss.GetComponent<Boss>();
        GameManager.instance.mBoss = boss;
        for( int i = 0; i < mAxes.Count; i++ )
        {
            Destroy( mAxes[i].gameObject );
        }
        mAxes.Clear();
        CancelInvoke();
		
        for( int i = 0; i < CheckPointManager.instance.mBossTrigger.mChildren.Count; i++ )
        {
            Destroy( CheckPointManager.instance.mBossTrigger.mChildren[i] );
        }
        CheckPointManager.instance.mBossTrigger = boss.transform.FindChild( "BossTrigger" ).GetComponent<BossTrigger>();
        Destroy( this.gameObject );
    }
}
