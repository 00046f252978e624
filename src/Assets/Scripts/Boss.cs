/*
 * Runs a boss fight as a phase machine stepped in FixedUpdate. StartBossFight registers the boss
 * with CheckPointManager, wakes it after 2.5 s and, when a shake tween ends, activateBoss enters
 * phase one. In phase one the boss walks at the player and swings within 4 units; attackDodged,
 * called from outside, either resumes phase one after a second or sends the boss to phase two.
 * Phases two to five walk to the platform, jump, throw axes, slam down with shockwaves and drop a
 * terrain level, which leaves the boss open to the player's weapon. Each non-lethal hit raises
 * mDifficulty, which scales later rounds, and BossReset replaces this object with a fresh prefab
 * copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class Boss : MonoBehaviour
{
    /// <summary>
    /// This class assigns only sleep through five; sleep is a state in which FixedUpdate matches no
    /// branch and the boss does nothing.
    /// </summary>
    public enum Phases
    {
        sleep,
        one,
        two,
        three,
        four,
        five,
        six,
        seven,
        test
    }

    protected Animator anim;
    protected Rigidbody2D mRb;
    protected Transform trans;

    public Sprite mMugshot;

    public float mMaxMoveSpeed = 10.0f;
    public float mSpeed;

    public Transform mPlatTrans;

    public GameObject mFlyingAxe;
    public GameObject mShockwaveParticle;

    protected BoxCollider2D mColl;

    public float mHealth;

    /// <summary>
    /// Multiplies walk velocity and the animator "Speed" value in phases one and two, so each dodge
    /// makes the boss faster; it is put back to 1 on entering phase two.
    /// </summary>
    public int mAttacksDodged = 1;
    /// <summary>
    /// Countdown of axe steps in phase three. It may go below zero, and phase four sets it back to
    /// 2 for the next round.
    /// </summary>
    public float mAxesToSpawn = 3;
    /// <summary>
    /// Starts at 1 and rises by one on each non-lethal hit. It selects the platform child used as
    /// the landing height (index mDifficulty - 1), adds axes, strengthens shockwaves and picks
    /// which terrain level falls.
    /// </summary>
    public float mDifficulty = 1;
    /// <summary>
    /// Seconds between axe steps in phase three; every step resets it to 2.
    /// </summary>
    public float mSpawnTimer = 2;

    protected bool mAttacking = false;

    public BoxCollider2D mWeaponCollider;

    /// <summary>
    /// Set once when the jump begins; its parity chooses between the two axe position formulas.
    /// </summary>
    protected float mTotalSpawnedAxes;
    public List<GameObject> mAxes = new List<GameObject>();

    /// <summary>
    /// Captured in Awake so BossReset can spawn the replacement boss at the starting point.
    /// </summary>
    protected Vector3 mInitPos;

    public ParticleSystem mParticleSystem;

    public Phases mCurrentPhase;

    /// <summary>
    /// Either 0 or 1, multiplied into walk velocity so the boss stands still during an attack or
    /// jump.
    /// </summary>
    protected int mStationary = 1;
    
    public GameObject mDizzyParticles;

    public GameObject mLevel1Terrain;
    public GameObject mLevel2Terrain;

    public GameObject mAcidBubblePrefab;
    public GameObject mPlatformBreakPrefab;

    public AudioClip[] m_soundKnightAlert;
    public AudioClip[] m_soundKnightAttack1;
    public AudioClip[] m_soundKnightAttack2;
    public AudioClip[] m_soundKnightAttack3;
    public AudioClip[] m_soundKnightHurt;
    public AudioClip[] m_soundKnightDeath;
    public AudioClip[] m_soundKnightJump;
    public AudioClip[] m_soundKnightTossWeapon;
    public AudioClip[] m_soundKnightHitGroundLand;
    public AudioClip[] m_soundKnightHitGroundWave;
    public AudioClip[] m_soundKnightLevelFall;


    void Awake()
    {
        anim = GetComponent<Animator>();
        mRb = GetComponent<Rigidbody2D>();
        trans = GetComponent<Transform>();
        mColl = GetComponent<BoxCollider2D>();
        mInitPos = trans.position;
    }

	void FixedUpdate ()
    {
        // All phase logic stops once the game is over.
        if (GameManager.instance.mGameOver)
        {
            return;
        }
        // Walk speed here is mMaxMoveSpeed * 0.33 * mAttacksDodged, for example 10 * 0.33 * 2 =
        // 6.6 after one dodge. Facing updates only while not attacking, so a swing keeps its
        // direction.
        if (mCurrentPhase == Phases.one)
        {
            mWeaponCollider.enabled = true;
            trans.FindChild("FX_bossState").GetComponent<ParticleSystem>();
            mParticleSystem.startColor = Color.red;
            if (trans.position.x > GameManager.instance.character.transform.position.x)
            {
                anim.SetFloat("Speed", 0.33f * mAttacksDodged);
                mRb.velocity = new Vector2(-mMaxMoveSpeed * 0.33f * mAttacksDodged * mStationary, 0);
                if (!mAttacking)
                {
                    trans.localScale = new Vector3(-1, 1, 1);
                }
            }
            else
            {
                anim.SetFloat("Speed", 0.33f * mAttacksDodged);
                mRb.velocity = new Vector2(mMaxMoveSpeed * 0.33f * mAttacksDodged * mStationary, 0);
                if (!mAttacking)
                {
                    trans.localScale = new Vector3(1, 1, 1);
                }
            }
            // mAttacking stays true until attackDodged clears it, so only one attack starts at a
            // time; the second clip is delayed 0.85 s.
            if (Mathf.Abs(trans.position.x - GameManager.instance.character.transform.position.x) < 4 && !mAttacking)
            {
                mAttacking = true;
                anim.SetTrigger("Attack1");
                mStationary = 0;
                SoundManager.instance.PlayClip(m_soundKnightAttack1, 0.3f);
                SoundManager.instance.PlayClipDelayed(0.85f, m_soundKnightAttack2);
            }
        }
        else if (mCurrentPhase == Phases.two)
        {
            // Phase two walks toward mPlatTrans and always faces it.
            if (trans.position.x > mPlatTrans.position.x)
            {
                anim.SetFloat("Speed", 0.33f * mAttacksDodged);
                mRb.velocity = new Vector2(-mMaxMoveSpeed * 0.33f * mAttacksDodged * mStationary, 0);
                trans.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                anim.SetFloat("Speed", 0.33f * mAttacksDodged);
                mRb.velocity = new Vector2(mMaxMoveSpeed * 0.33f * mAttacksDodged * mStationary, 0);
                trans.localScale = new Vector3(1, 1, 1);
            }
            // Once within 0.1 units, the boss becomes non-kinematic, loses its velocity and gets
            // an upward force of 1300. It then enters phase three with the round's axe total
            // saved.
            if (Mathf.Abs(trans.position.x - mPlatTrans.position.x) < 0.1f)
            {
                anim.SetTrigger("Jump");
                mRb.isKinematic = false;
                mRb.velocity = Vector2.zero;
                mRb.AddForce(new Vector2(0, 1300));
                mStationary = 0;
                mCurrentPhase = Phases.three;
                anim.SetFloat("Speed", 0);
                mTotalSpawnedAxes = mDifficulty + mAxesToSpawn;
                SoundManager.instance.PlayClip(m_soundKnightJump);
            }
        }
        else if (mCurrentPhase == Phases.three)
        {
            anim.SetFloat("VSpeed", mRb.velocity.y);
            anim.SetTrigger("Land");
            // Platform colliders are on only while the boss is more than 0.2 above the child at
            // index mDifficulty - 1 (child 0 at difficulty 1), and off otherwise.
            if (trans.position.y > mPlatTrans.transform.GetChild((int)mDifficulty - 1).position.y + 0.2f)
            {
                turnOnColliders();
            }
            else
            {
                turnOffColliders();
            }
            mSpawnTimer -= Time.fixedDeltaTime;
            // An axe spawns every 2 s while mAxesToSpawn + mDifficulty > 0. With 3 and 1 the sum
            // runs 4, 3, 2, 1, giving four axes. At sum 0 the next branch only counts down once as
            // an idle tick, and at sum -1 the boss drops to phase four.
            if (mSpawnTimer < 0 && mAxesToSpawn + mDifficulty > 0)
            {
                GameObject go;
                // Axes are spaced 4.5 apart, 3 units up. With a total of 5 and the sum falling 5
                // to 1, the odd formula gives x offsets 13.5 - sum * 4.5: -9, -4.5, 0, 4.5, 9.
                // With a total of 4 the even formula gives 11.25 - sum * 4.5: -6.75, -2.25, 2.25,
                // 6.75.
                if (mTotalSpawnedAxes % 2 == 1)
                {
                    go = Instantiate(mFlyingAxe, trans.position + new Vector3(4.5f * (mTotalSpawnedAxes - Mathf.Floor(mTotalSpawnedAxes / 2)) - (mAxesToSpawn + mDifficulty) * 4.5f, 3, 0), transform.rotation) as GameObject;
                    // A "Mute" preference of 1 silences the spawned axe.
                    if (PlayerPrefs.GetInt("Mute") == 1)
                    {
                        go.GetComponent<AudioSource>().enabled = false;
                    }
                }
                else
                {
                    go = Instantiate(mFlyingAxe, trans.position + new Vector3(11.25f - (mAxesToSpawn + mDifficulty) * 4.5f, 3, 0), transform.rotation) as GameObject;
                    if (PlayerPrefs.GetInt("Mute") == 1)
                    {
                        go.GetComponent<AudioSource>().enabled = false;
                    }
                }
                // A spatialBlend of 0 plays the axe's sound as 2D, whatever the camera distance.
                go.GetComponent<AudioSource>().spatialBlend = 0;
                mAxes.Add(go);
                mAxesToSpawn--;
                mSpawnTimer = 2;
                SoundManager.instance.PlayClip(m_soundKnightTossWeapon);
            }
            else if (mSpawnTimer < 0 && mAxesToSpawn + mDifficulty > -1)
            {
                mAxesToSpawn--;
                mSpawnTimer = 2;
            }
            else if (mSpawnTimer < 0 && mAxesToSpawn + mDifficulty == -1)
            {
                anim.SetTrigger("Jump");
                mRb.isKinematic = false;
                mRb.velocity = Vector2.zero;
                mRb.AddForce(new Vector2(0, 200));
                mCurrentPhase = Phases.four;
                turnOffColliders();
                mSpawnTimer = 2;
            }
        }
        else if (mCurrentPhase == Phases.four)
        {
            // Sets the next round's axe count to 2, so that round throws 2 + mDifficulty axes.
            mAxesToSpawn = 2;
            anim.SetFloat("VSpeed", mRb.velocity.y);
            anim.SetTrigger("Land2");
            // Zero vertical velocity is treated as having landed. Two shockwaves spawn 1 unit to
            // either side, the right one turned 180° about Y, and are pushed outward with (4 +
            // mDifficulty) * 100, which is 500 at difficulty 1.
            if (mRb.velocity.y == 0)
            {
                shakeCamera();
                GameObject go = Instantiate(mShockwaveParticle, trans.position - new Vector3(1, 0, 0), transform.rotation) as GameObject;
                go.GetComponent<Rigidbody2D>().AddForce(new Vector3(-1, 0, 0) * (4 + mDifficulty) * 100);
                go = Instantiate(mShockwaveParticle, trans.position - new Vector3(-1, 0, 0), Quaternion.Euler(new Vector3(0, 180, 0))) as GameObject;
                go.GetComponent<Rigidbody2D>().AddForce(new Vector3(1, 0, 0) * (4 + mDifficulty) * 100);
                mCurrentPhase = Phases.five;
                // Thrown axes are knocked upward and destroyed after 5 s; clearing the list stops
                // a later reset from destroying them a second time.
                for(int i = 0; i < mAxes.Count; i++)
                {
                    mAxes[i].GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 1) * 1000);
                    Destroy(mAxes[i], 5);
                }
                mAxes.Clear();
                SoundManager.instance.PlayClip(m_soundKnightHitGroundLand, 1.0f, 0.8f);
                SoundManager.instance.PlayClip(m_soundKnightHitGroundWave, 0.4f, 1.3f);
                SoundManager.instance.PlayClipDelayed(1.5f, m_soundKnightLevelFall);
            }
        }
        else if (mCurrentPhase == Phases.five)
        {
            // Dizzy particles show only while the boss rests with its body collider on and its
            // weapon off, which is the open state disableFloor sets up.
            if(mRb.velocity.y == 0 && mColl.enabled && !mWeaponCollider.enabled)
            {
                mDizzyParticles.gameObject.SetActive(true);
                anim.SetTrigger("Land3");
            }
            else
            {
                mDizzyParticles.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The 2 s camera shake calls disableFloor on this object when it finishes.
    /// </summary>
    void shakeCamera()
    {
        iTween.ShakePosition(Camera2DFollow.instance.gameObject, iTween.Hash("amount", new Vector3(0.1f, 0.1f), "time", 2f, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "disableFloor", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Opens the boss to damage and breaks the terrain level matching mDifficulty 1 or 2; other
    /// values leave the terrain in place.
    /// </summary>
    void disableFloor()
    {
        mColl.enabled = true;
        mParticleSystem.startColor = Color.green;
        mWeaponCollider.enabled = false;
        anim.SetTrigger("Fall");
        if (mDifficulty == 1)
        {
            mLevel1Terrain.gameObject.SetActive(false);
            Instantiate(mPlatformBreakPrefab, mLevel1Terrain.transform.position, mLevel1Terrain.transform.rotation);
        }
        else if (mDifficulty == 2)
        {
            mLevel2Terrain.gameObject.SetActive(false);
            Instantiate(mPlatformBreakPrefab, mLevel2Terrain.transform.position, mLevel2Terrain.transform.rotation);
        }
    }

    /// <summary>
    /// Toggles every BoxCollider2D found on mPlatTrans and its children.
    /// </summary>
    void turnOnColliders()
    {
        BoxCollider2D[] cs = mPlatTrans.GetComponentsInChildren<BoxCollider2D>();
        foreach(BoxCollider2D c in cs)
        {
            c.enabled = true;
        }
    }

    void turnOffColliders()
    {
        BoxCollider2D[] cs = mPlatTrans.GetComponentsInChildren<BoxCollider2D>();
        foreach (BoxCollider2D c in cs)
        {
            c.enabled = false;
        }
    }


    /// <summary>
    /// A child named "Spinner" replaces the inspector platform. The boss trigger is taken from a
    /// child, or else from the first BossTrigger in the scene.
    /// </summary>
    public virtual void StartBossFight()
    {
        if (trans.FindChild("Spinner"))
        {
            mPlatTrans = trans.FindChild("Spinner");
        }

        CheckPointManager.instance.mBoss = this;

        if(trans.FindChild("BossTrigger") != null)
        {
            CheckPointManager.instance.mBossTrigger = trans.FindChild("BossTrigger").gameObject.GetComponent<BossTrigger>();
        }
        else
        {
            CheckPointManager.instance.mBossTrigger = FindObjectOfType(typeof(BossTrigger)) as BossTrigger;
        }
        Invoke("Wake", 2.5f);
        iTween.ShakePosition(gameObject, iTween.Hash("amount", new Vector3(0.1f, 0.1f), "time", 3, "oncomplete", "activateBoss", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Hands control back to the player and points the camera at the boss room.
    /// </summary>
    public virtual void Wake()
    {
        GameManager.instance.mScooby.GetComponent<Scooby>().ScaredScooby();
        Camera2DFollow.instance.mBossRoom = true;
        anim.SetTrigger("Wake");
        Platformer2DUserControl.playerHasControl = true;
        SoundManager.instance.PlayClip(m_soundKnightAlert);
    }
    
    public virtual void activateBoss()
    {
        mCurrentPhase = Phases.one;
    }

    /// <summary>
    /// At difficulty 1, dodges raise the count to 2, 3 and then 4; 4 - 1 &gt; 2, so the third dodge
    /// starts the platform phase. Until then the boss sleeps for 1 s. Every path clears the attack
    /// state and the animator speed.
    /// </summary>
    public virtual void attackDodged()
    {
        mAttacksDodged++;
        if (mAttacksDodged - mDifficulty > 2)
        {
            mCurrentPhase = Phases.two;
            mAttacksDodged = 1;
        }
        else
        {
            mCurrentPhase = Phases.sleep;
            Invoke("setPhase", 1.0f);
        }
        mAttacking = false;
        anim.speed = 1;
        mStationary = 1;
        anim.SetFloat("Speed", 0);
    }

    /// <summary>
    /// Invoked after a delay to resume the chase.
    /// </summary>
    void setPhase()
    {
        mCurrentPhase = Phases.one;
        mStationary = 1;
    }

    /// <summary>
    /// Sets animator playback speed; attackDodged puts it back to 1.
    /// </summary>
    void setStateSpeed(float _speed)
    {
        anim.speed = _speed;
    }

    /// <summary>
    /// The boss turns to face the player on every hit. The health value goes to the animator as
    /// "Health".
    /// </summary>
    public void TakeDamage(float _damage)
    {
        mHealth -= _damage;
        anim.SetFloat("Health", mHealth);
        if (trans.position.x > GameManager.instance.character.transform.position.x)
        {
            trans.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            trans.localScale = new Vector3(1, 1, 1);
        }
        anim.SetTrigger("Hurt");
        // A surviving boss turns its body collider off, returns to phase one after 1 s and raises
        // mDifficulty for the next round.
        if (mHealth > 0)
        {
            mColl.enabled = false;
            Invoke("setPhase", 1.0f);
            mDifficulty++;
            SoundManager.instance.PlayClip(m_soundKnightHurt, 1.0f, 0.75f);
        }
        else
        {
            // On death the weapon collider becomes solid, progress is saved and flagged, and the
            // level wipe starts after 1.5 s, centred on the weapon.
            mColl.enabled = false;
            mWeaponCollider.enabled = true;
            mWeaponCollider.isTrigger = false;
            Invoke("callEndLevelWipe", 1.5f);
            anim.SetTrigger("Hurt");
            CheckPointManager.instance.SaveData(null);
            GameManager.instance.mBeatLevel5Boss = true;
            GameManager.instance.mEndGameScreen();
            mParticleSystem.gameObject.SetActive(false);
            PlayerPrefs.SetInt("BeatBlackKnight", 1);
            SoundManager.instance.PlayClip(m_soundKnightDeath);
        }
    }

    void callEndLevelWipe()
    {
        GameManager.instance.EndLevelWipeScreen(mWeaponCollider.transform.position);
    }

    void OnTriggerEnter2D(Collider2D _other)
    {
        // Only an object named "Weapon" does damage, and only while the boss's own weapon collider
        // is off, which is the window disableFloor opens.
        if (_other.name == "Weapon" && !mWeaponCollider.enabled)
        {
            TakeDamage(35);
        }
    }

    /// <summary>
    /// Spawns a new boss from the CheckPointManager prefab at mInitPos and re-registers it. It then
    /// cancels this object's pending invokes, destroys the axes and old trigger children, and binds
    /// the new boss's trigger before destroying this one.
    /// </summary>
    public virtual void BossReset()
    {
        GameObject boss = Instantiate(CheckPointManager.instance.mBossBK, mInitPos, trans.rotation) as GameObject;
        CheckPointManager.instance.mBoss = boss.GetComponent<Boss>();
        GameManager.instance.mBoss = boss;
        CancelInvoke();
        for (int i = 0; i < mAxes.Count; i++)
        {
            Destroy(mAxes[i].gameObject);
        }
        mAxes.Clear();
        for (int i = 0; i < CheckPointManager.instance.mBossTrigger.mChildren.Count; i++)
        {
            Destroy(CheckPointManager.instance.mBossTrigger.mChildren[i]);
        }
        CheckPointManager.instance.mBossTrigger = boss.transform.FindChild("BossTrigger").GetComponent<BossTrigger>();
        CheckPointManager.instance.mBossTrigger.ForceFindChildren();
        Destroy(gameObject);
    }

}
