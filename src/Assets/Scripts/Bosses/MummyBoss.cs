/*
 * Runs a mummy boss fight in stages. StartBossFight opens the sarcophagus, shakes the boss for 2.7
 * seconds and schedules Wake at 2.5 seconds; when the shake completes, activateBoss sets phase
 * one. In phase one FixedUpdate chases the player along x and starts a slam within 2.75 units;
 * phase two stuns the boss for a single step and moves on to phase three. A hit from an object
 * named "Weapon" costs 35 health, but only while the boss's own weapon collider is off. A
 * surviving hit schedules setPhase; a killing hit saves, shows the end screen and schedules the
 * wipe.
 */
using UnityEngine;

public class MummyBoss : Boss {
    public Animator mSarco;
    public AudioClip[] m_soundAlert;
    public AudioClip[] m_soundAttack;
    public AudioClip[] m_soundDamaged;
    public AudioClip[] m_soundDeath;

    void FixedUpdate()
    {
        //while in phase 1 move along with the player
        if (mCurrentPhase == Phases.one)
        {
            mWeaponCollider.enabled = true;
            mAxesToSpawn = 2;

            // Phase one turns the body collider back on every step, since TakeDamage switches it
            // off during the hurt reaction.
            mColl.enabled = true;
            mParticleSystem.startColor = Color.red;
            mRb.isKinematic = false;

            if (trans.position.x > GameManager.instance.character.transform.position.x)
            {
                // Chase speed grows with mAttacksDodged: with 3 dodged, 0.33 * 3 = 0.99 of full
                // speed; with 0 dodged the boss stays still.
                anim.SetFloat("Speed", 0.33f * mAttacksDodged);
                // mStationary multiplies the velocity, so it stays 0 after activateBoss or a slam
                // until setStationary raises it again.
                mRb.velocity = new Vector2(-mMaxMoveSpeed * 0.33f * mAttacksDodged * mStationary, 0);
                // Facing is frozen while attacking, so the slam is not flipped mid-swing when the
                // player crosses over.
                if (!mAttacking)
                {
                    //rotate
                    trans.localScale = new Vector3(-1, 1, 1);
                }
            }
            else
            {
                anim.SetFloat("Speed", 0.33f * mAttacksDodged);
                mRb.velocity = new Vector2(mMaxMoveSpeed * 0.33f * mAttacksDodged * mStationary, 0);
                if (!mAttacking)
                    trans.localScale = new Vector3(1, 1, 1);
            }

            //if close to the player start the slam attack
            if (Mathf.Abs(trans.position.x - GameManager.instance.character.transform.position.x) < 2.75f && !mAttacking)
            {
                mAttacking = true;
                anim.SetTrigger("Attack1");
                // Zeroing mStationary halts the chase through the velocity product while the slam
                // plays.
                mStationary = 0;
                SoundManager.instance.PlayClip(m_soundAttack);
            }
        }
        else if (mCurrentPhase == Phases.two)
        {
            mWeaponCollider.enabled = false;
            mParticleSystem.startColor = Color.green;
            // Horizontal drift is cleared only when there is no vertical motion, so a falling boss
            // keeps its fall.
            if (mRb.velocity.y == 0)
            {
                mRb.velocity = Vector2.zero;
            }
            // This branch runs for only one physics step because the phase is advanced below. That
            // means the trigger, the particles and the colour change each happen once.
            anim.SetTrigger("Dazed");
            mDizzyParticles.gameObject.SetActive(true);

            //go to phase three
            mCurrentPhase = Phases.three;

        }
    }

    public void TakeDamage(float _damage)
    {
        mHealth -= _damage;
        anim.SetFloat("Health", mHealth);

        // A hit ends the dazed state's dizzy particles.
        mDizzyParticles.gameObject.SetActive(false);

        if (trans.position.x > GameManager.instance.character.transform.position.x)
        {
            trans.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            trans.localScale = new Vector3(1, 1, 1);
        }

        if (mHealth > 0)
        {
            SoundManager.instance.PlayClip(m_soundDamaged);
            anim.SetTrigger("Hurt");
            mColl.enabled = false;

            // After a surviving hit, setPhase runs one second later, and mDifficulty rises by one
            // per hit.
            Invoke("setPhase", 1);

            mDifficulty++;
        }
        else
        {
            SoundManager.instance.PlayClip(m_soundDeath);
            mColl.enabled = false;
            // On death the weapon collider is switched on as a solid collider, and its position
            // later centres the end-level wipe.
            mWeaponCollider.enabled = true;
            mWeaponCollider.isTrigger = false;

            // The wipe runs 1.5 seconds later, so the hurt animation and death sound can start
            // first.
            Invoke("callEndLevelWipe", 1.5f);

            anim.SetTrigger("Hurt");

            // save data before deactivating
            CheckPointManager.instance.SaveData(null);
            // activate end game screen
            GameManager.instance.mEndGameScreen();

            mParticleSystem.gameObject.SetActive(false);
        }
    }

    void callEndLevelWipe()
    {
        GameManager.instance.EndLevelWipeScreen(mWeaponCollider.transform.position);
    }

    void OnTriggerEnter2D(Collider2D _other)
    {
        // A hit counts only from an object named exactly "Weapon", and only while this boss's
        // weapon collider is disabled. Phase two disables it and phase one re-enables it every
        // step.
        if(_other.name == "Weapon" && !mWeaponCollider.enabled)
        {
            TakeDamage(35);
        }
    }

    void ShakeCamera()
    {
        // Shakes the follow camera by 0.1 units on x and y for 2 seconds.
        iTween.ShakePosition(Camera2DFollow.instance.gameObject, iTween.Hash("amount", new Vector3(.1f, .1f, 0), "time", 2f));
    }

    public override void StartBossFight()
    {
        mSarco.SetTrigger("Open");
        Invoke("Wake", 2.5f);
        // The shake outlasts the 2.5-second Wake delay by 0.2 seconds, so the boss is awake before
        // activateBoss starts phase one.
        iTween.ShakePosition(gameObject, iTween.Hash("amount", new Vector3(.1f, .1f, 0), "time", 2.7f, "oncomplete", "activateBoss", "oncompletetarget", gameObject));
    }

    public override void activateBoss()
    {
        mCurrentPhase = Phases.one;
        mStationary = 0;
    }

    public void setStationary(int _speed)
    {
        mStationary = _speed;
    }

    public override void Wake()
    {
        // Moving z by -1 shifts the boss forward in depth, and layer 0 returns it to the default
        // layer.
        trans.position += new Vector3(0, 0, -1);
        trans.gameObject.layer = 0;
        GameManager.instance.mScooby.GetComponent<Scooby>().ScaredScooby();
        Camera2DFollow.instance.mBossRoom = true;
        anim.SetTrigger("Wake");
        Platformer2DUserControl.playerHasControl = true;
        SoundManager.instance.PlayClip(m_soundAlert);
    }

    public override void BossReset()
    {
        // The fresh boss spawns at mInitPos, and both managers are pointed at it before this
        // instance is destroyed.
        GameObject newlyInstantiatedBoss = Instantiate(CheckPointManager.instance.mBossPrefab, mInitPos, trans.rotation) as GameObject;

        CheckPointManager.instance.mBoss = newlyInstantiatedBoss.GetComponent<Boss>();
        GameManager.instance.mBoss = newlyInstantiatedBoss;
        // Cancels pending Invoke calls on this instance, such as setPhase or callEndLevelWipe, so
        // they cannot fire after the reset.
        CancelInvoke();

        for (int i = 0; i < CheckPointManager.instance.mBossTrigger.mChildren.Count; i++)
        {
            Destroy(CheckPointManager.instance.mBossTrigger.mChildren[i]);
        }

        // The prefab must have a direct child named "BossTrigger" with a BossTrigger component.
        CheckPointManager.instance.mBossTrigger = newlyInstantiatedBoss.transform.FindChild("BossTrigger").GetComponent<BossTrigger>();

        Destroy(gameObject);
    }
}
