/*
 * Runs a swamp boss fight as a phase machine driven by FixedUpdate, timed Invoke calls and iTween
 * callbacks. StartBossFight shakes the boss, and the shake's callback, activateBoss, enters phase
 * one, where the boss chases the character and swings when close. Phase two walks it to mPlatTrans
 * and fires the second attack, leaving it in phase three. ShakeCamera then schedules water
 * pillars; the last pillar starts the tidal wave jump, and moveWave rides the boss on the wave in
 * phase four until the trap door trigger drops it into phase five. Only there is the weapon
 * collider off, so a "Weapon" hit lands through TakeDamage, which raises mDifficulty and the
 * water.
 */
using UnityEngine;

public class SwampBoss : Boss {
	
    public GameObject mWavePillar;
    /// <summary>
    /// Counts pillars spawned in the current wave; spawnWaterPillar compares it with
    /// mDifficulty*2+1, and phase five resets it to 0.
    /// </summary>
    float mPillars=0;
    public GameObject mSkullDoor;
    public GameObject mMushroom;
    public GameObject mWaterGroundImpact;
    public GameObject mTidalWavePrefab;
    public GameObject mWaterImpactSmall;
    public Transform mWater, groundLevel;
    /// <summary>
    /// Spawned by moveWave; phase four pins the boss to it on every physics step.
    /// </summary>
    private GameObject mTidalWave;
    public GameObject mParticleTrampolineGrow;

    public AudioClip[] m_SoundIntroDoor;
	public AudioClip[] m_SoundAlert;
	public AudioClip[] m_SoundLaugh;
	public AudioClip[] m_SoundHurt;
	public AudioClip[] m_SoundDeath;
    public AudioClip[] m_SoundSplash;
    public AudioClip[] m_SoundAttack;
    public AudioClip[] m_SoundWaterRise;
    public AudioClip[] m_SoundBubbleExplode;
    public AudioClip[] m_SoundWaveAttack;
    public AudioClip[] m_SoundSurfAttack;
    public AudioClip[] m_SoundMushroomGrow;
	
	/// <summary>
	/// Phase three has no branch here, so during it the boss is left to its animation and to the
	/// calls already scheduled.
	/// </summary>
	private void FixedUpdate(){
        if (mCurrentPhase == Phases.one){
			// These settings are reapplied on every physics step in phase one, which undoes what
			// phase five and TakeDamage switched off.
			mWeaponCollider.enabled = true;
			mAxesToSpawn = 2;
			mPlatTrans.gameObject.SetActive(true); 
			mColl.enabled = true;
			mParticleSystem.startColor = Color.red;
			mRb.isKinematic = false;
			// Parents the camera's follow target to the water, so the target is carried along as
			// the water rises.
			Camera2DFollow.instance.target.transform.parent = mWater;
			if (trans.position.x > GameManager.instance.character.transform.position.x){
				// Speed is mMaxMoveSpeed*0.33*mAttacksDodged*mStationary: with speed 6, one dodge
				// and mStationary 1 the boss moves at 1.98 per second, and mStationary 0 stops it.
				anim.SetFloat("Speed", 0.33f*mAttacksDodged);
				mRb.velocity = new Vector2(-mMaxMoveSpeed*0.33f*mAttacksDodged*mStationary, 0);//move left
				// Facing changes only when the boss is not attacking, so a swing keeps its
				// direction.
				if (!mAttacking){
                    trans.localScale = new Vector3(-1, 1, 1);
				}
				}else{
				anim.SetFloat("Speed", 0.33f*mAttacksDodged);
				mRb.velocity = new Vector2(mMaxMoveSpeed*0.33f*mAttacksDodged*mStationary, 0);//move right
				if (!mAttacking){
                    trans.localScale = new Vector3(1, 1, 1);
				}
			}
            // Within 2.75 units on x the boss swings, and mStationary drops to 0 so it halts until
            // setStationary gives it a speed again.
            if (Mathf.Abs(trans.position.x - GameManager.instance.character.transform.position.x) < 2.75f && !mAttacking){
				SoundManager.instance.PlayClip(m_SoundAttack);
				SoundManager.instance.PlayClipDelayed(0.5f, m_SoundSplash);
				mAttacking = true;
				anim.SetTrigger("Attack1");
				mStationary = 0;
			}
		}else if(mCurrentPhase == Phases.two){
			//move closer to platform, stop at platform, start attack two
			if (trans.position.x > mPlatTrans.position.x){
				anim.SetFloat("Speed", 0.5f*mAttacksDodged);
				mRb.velocity = new Vector2(-mMaxMoveSpeed*0.5f*mAttacksDodged*mStationary, 0);//move left
                trans.localScale = new Vector3(-1, 1, 1);
			}else{
				anim.SetFloat("Speed", 0.5f*mAttacksDodged);
				mRb.velocity = new Vector2(mMaxMoveSpeed*0.5f*mAttacksDodged*mStationary, 0);//move right
				trans.localScale = new Vector3(1, 1, 1);
			}
			// The 0.1 tolerance allows for overshoot between physics steps; on arrival the boss
			// faces left, starts the second attack and moves to phase three, so this branch runs
			// once.
			if (Mathf.Abs(trans.position.x - mPlatTrans.position.x) < 0.1f){
				SoundManager.instance.PlayClip(m_SoundAttack);
				SoundManager.instance.PlayClipDelayed(1f, m_SoundWaveAttack);
				trans.localScale = new Vector3(-1, 1, 1);
				anim.SetTrigger("Attack2");
				mRb.velocity = Vector2.zero;
				mStationary = 0;
				mCurrentPhase = Phases.three;
				anim.SetFloat("Speed", 0);
				// With mAxesToSpawn at 2 from phase one and mDifficulty at 1, this counts three
				// axes.
				mTotalSpawnedAxes = mDifficulty + mAxesToSpawn;
			}
		}else if (mCurrentPhase == Phases.four){
			// Holds the boss 8 units left of and 17 units above the wave for as long as the wave
			// exists.
			if (mTidalWave){
				trans.position = new Vector3(mTidalWave.transform.position.x-8, mTidalWave.transform.position.y+17, trans.position.z);
			}
		}else if (mCurrentPhase == Phases.five){
			// Clearing the count here lets the next round's pillars reach the tidal wave threshold
			// again.
			mPillars = 0;
			// With the weapon collider off, OnTriggerEnter2D accepts hits from the "Weapon"
			// object.
			mWeaponCollider.enabled = false;
			mParticleSystem.startColor = Color.green;
			// Dizzy particles show only while the boss has no vertical speed and its body collider
			// is on; TakeDamage turns that collider off.
			if (mRb.velocity.y == 0 && mColl.enabled){
				mRb.velocity = Vector2.zero;
				mDizzyParticles.gameObject.SetActive(true);
			}else{
				mDizzyParticles.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Applies the damage, turns the boss to face the character and branches on the health left.
	/// Above zero: hurt animation, body collider off, setPhase invoked after 5 seconds, mDifficulty
	/// up by one, and the water moved up 10 units over 4 seconds. At zero or below: death sound,
	/// checkpoint data saved, end screen shown, and the wipe started after 1.5 seconds.
	/// </summary>
	public void TakeDamage(float _damage){
		mHealth -= _damage;
		anim.SetFloat ("Health", mHealth);
		if (trans.position.x > GameManager.instance.character.transform.position.x){
            trans.localScale = new Vector3(-1, 1, 1);
		}else{
            trans.localScale = new Vector3(1, 1, 1);
		}
		if (mHealth > 0){
			SoundManager.instance.PlayClip(m_SoundHurt);
			anim.SetTrigger("Hurt");
			mColl.enabled = false;
			Invoke("setPhase", 5f);
            SoundManager.instance.PlayClip(m_SoundWaterRise);
            mDifficulty++;
            iTween.MoveTo(mWater.gameObject, iTween.Hash("position", mWater.transform.position + new Vector3(0, 10, 0), "time", 4, "easetype", iTween.EaseType.linear));
		}else{
            SoundManager.instance.PlayClip(m_SoundDeath);
            mColl.enabled = false;
			// On death the weapon collider becomes solid, and callEndLevelWipe uses its position
			// as the centre of the wipe.
			mWeaponCollider.enabled = true;
			mWeaponCollider.isTrigger = false;
			Invoke("callEndLevelWipe", 1.5f);
			anim.SetTrigger("Hurt");
			
            //update checkpoint data
            CheckPointManager.instance.SaveData(null);
			GameManager.instance.mEndGameScreen();
			mParticleSystem.gameObject.SetActive(false);
		}
	}
	
	void callEndLevelWipe(){
		GameManager.instance.EndLevelWipeScreen(mWeaponCollider.transform.position); 
	}
		
	void OnTriggerEnter2D(Collider2D _other){
		// Hits deal 35 damage only while the weapon collider is disabled, which happens in phase
		// five.
		if (_other.name == "Weapon" && mWeaponCollider.enabled == false){
			TakeDamage(35);
		}else if (_other.name == "BossTrapDoor" && mCurrentPhase == Phases.four){
			mCurrentPhase = Phases.five;
			mRb.isKinematic = false;
			mRb.AddForce(new Vector3(1, .2f, 0) * 1000);
			anim.SetTrigger("Hurt");
			iTween.ScaleTo(mMushroom, new Vector3(.5f, .5f, .5f), 2f);
            mMushroom.GetComponent<PolygonCollider2D>().enabled = false;
		}
	}
		
    /// <summary>
    /// Shakes the camera and spawns a shockwave pushed left with force (4+mDifficulty)*100, plus an
    /// impact splash. It then schedules the pillars and regrows the mushroom after 8 seconds.
    /// </summary>
    void ShakeCamera(){
        iTween.ShakePosition(Camera2DFollow.instance.gameObject, iTween.Hash("amount", new Vector3(.1f, .1f, 0), "time", 2f));
        GameObject shockwave = Instantiate(mShockwaveParticle, trans.position + new Vector3(-4, 0, 0), trans.rotation) as GameObject;
        shockwave.GetComponent<Rigidbody2D>().AddForce(new Vector3(-1, 0, 0) * (4+mDifficulty) * 100);
        Instantiate(mWaterGroundImpact, trans.position + new Vector3(-4, -1, 0), trans.rotation);
        // Loops from -1 to mDifficulty*2-1, giving mDifficulty*2+1 pillars half a second apart
        // starting at 2 seconds; with mDifficulty 1 that is three pillars, at 2, 2.5 and 3
        // seconds.
        for (int i = -1; i < mDifficulty*2; i++){
            Invoke("spawnWaterPillar", 2.5f + i/2f);
        }
        Invoke("growShroom", 8);
    }

    void spawnWaterPillar(){
        SoundManager.instance.PlayClipDelayed(1, m_SoundBubbleExplode);
        // Picks a random x within 10 units either side of groundLevel; the pillar is then scaled
        // by a random factor from 1 to 2.
        Vector3 rand = groundLevel.position + new Vector3(Random.Range(-10f, 10f), 0, 0);
        GameObject temp = Instantiate(mWavePillar, rand, trans.rotation) as GameObject;
        temp.transform.localScale = temp.transform.localScale * Random.Range(1f, 2f);
        mPillars++;
        // The last scheduled pillar starts the tidal wave 3 seconds later.
        if (mPillars == mDifficulty*2 + 1){
            Invoke("startTidalWave", 3);
        }
    }

    void startTidalWave(){
        SoundManager.instance.PlayClipDelayed(1.5f, m_SoundSurfAttack);
        trans.localScale = Vector3.one;
        mRb.isKinematic = false;
        // Launches the boss up and right with force (500, 1500); moveWave runs 2 seconds later.
        mRb.AddForce(new Vector3(1f, 3, 0) *500);
        anim.SetTrigger("Jump");
        Invoke("moveWave", 2f);
    }

    void moveWave(){
        iTween.ShakePosition(Camera2DFollow.instance.gameObject, iTween.Hash("amount", new Vector3(.1f, .1f, 0), "time", 5f));
        // The wave's y offset is -15+mDifficulty and its leftward force is (4+mDifficulty)*60,
        // e.g. 300 at difficulty 1.
        mTidalWave = Instantiate(mTidalWavePrefab, trans.position + new Vector3(-4, -15 + mDifficulty, 0), trans.rotation) as GameObject;
        mTidalWave.GetComponent<Rigidbody2D>().AddForce(new Vector3(-1, 0, 0) * (4+mDifficulty) * 60);
        // A kinematic body lets phase four set the boss's position directly.
        mRb.isKinematic = true;
        mRb.velocity = Vector2.zero;
        trans.localScale = new Vector3(-1, 1, 1);
        mCurrentPhase = Phases.four;
    }

    /// <summary>
    /// Scales the mushroom to 3 with an elastic ease and enables its collider; phase five undoes
    /// both.
    /// </summary>
    public void growShroom(){
        SoundManager.instance.PlayClip(m_SoundMushroomGrow);
        Instantiate(mParticleTrampolineGrow, mMushroom.transform.position, mMushroom.transform.rotation);
        iTween.ScaleTo(mMushroom, iTween.Hash("scale", new Vector3(3f, 3f, 3f), "time", 1f, "easetype", iTween.EaseType.easeOutElastic));
        mMushroom.GetComponent<PolygonCollider2D>().enabled = true;
    }
	
	//called by start instruction to make boss come to life
	public override void StartBossFight(){
		// Wake runs at 2.5 seconds, just after the 2.4-second shake finishes and its oncomplete
		// callback calls activateBoss.
		Invoke("Wake", 2.5f);
		iTween.ShakePosition(gameObject, iTween.Hash("amount", new Vector3(.1f, .1f, 0), "time", 2.4f, "oncomplete", "activateBoss", "oncompletetarget", gameObject));
		iTween.RotateTo(mSkullDoor, new Vector3(0, 0, -90), .5f);
		SoundManager.instance.PlayClip(m_SoundIntroDoor);
        
	}
	
	public override void activateBoss(){
		SoundManager.instance.PlayClip(m_SoundAlert);
		mCurrentPhase = Phases.one;
		// The boss starts still; the chase begins only once setStationary supplies a nonzero
		// factor.
		mStationary = 0;
	}
	
	/// <summary>
	/// Multiplier on the chase and walk velocity; 0 halts the boss.
	/// </summary>
	public void setStationary(int _speed){
		mStationary = _speed;
	}
	
	public override void Wake(){
		// Moves the boss 1 unit toward the camera on z and onto layer 0, gives control to the
		// player, and closes the skull door that StartBossFight opened.
		trans.position += new Vector3(0, 0, -1);
        trans.gameObject.layer = 0;
		GameManager.instance.mScooby.GetComponent<Scooby>().ScaredScooby();
		Camera2DFollow.instance.mBossRoom = true;
		anim.SetTrigger("Wake");
		Platformer2DUserControl.playerHasControl = true;
        iTween.RotateTo(mSkullDoor, new Vector3(0, 0, 0), 1);
	}

    void SpawnWaterParticle(){
        // A positive x scale means the boss faces right, so the splash appears 2 units in front of
        // it.
        if (trans.localScale.x > 0){
            Instantiate(mWaterImpactSmall, trans.position + new Vector3(2, 0, 0), trans.rotation);
        }else{
            Instantiate(mWaterImpactSmall, trans.position + new Vector3(-2, 0, 0), trans.rotation);
        }
    }

    /// <summary>
    /// Replaces this boss with a fresh prefab instance at mInitPos. The object named "SkullDoor"
    /// becomes both its skull door and its platform target. The new boss is registered with
    /// CheckPointManager and GameManager, and this instance's pending invokes are cancelled. The
    /// old trigger's children are destroyed, the new instance's BossTrigger child is adopted, and
    /// this object destroys itself.
    /// </summary>
    public override void BossReset(){
        GameObject boss = Instantiate(CheckPointManager.instance.mBossPrefab, mInitPos, trans.rotation) as GameObject;
        boss.GetComponent<SwampBoss>().mSkullDoor = GameObject.Find("SkullDoor");
        boss.GetComponent<SwampBoss>().mPlatTrans = boss.GetComponent<SwampBoss>().mSkullDoor.transform;
        CheckPointManager.instance.mBoss = boss.GetComponent<Boss>();
        GameManager.instance.mBoss = boss;
        CancelInvoke();//stop all boss invokes
        for (int i = 0; i < CheckPointManager.instance.mBossTrigger.mChildren.Count; i++){
            Destroy(CheckPointManager.instance.mBossTrigger.mChildren[i]);
        }
        CheckPointManager.instance.mBossTrigger = boss.transform.FindChild("BossTrigger").GetComponent<BossTrigger>();
        Destroy(gameObject);
    }
}
