/*
 * Runs a staged boss fight from FixedUpdate, where mCurrentPhase picks each step's behaviour:
 * phase one patrols and tosses cups that set platforms alight, phases two and three rear up and
 * charge along the ground, phase four waits for the airplane, and phase five holds the boss
 * stunned and open to a hit. Timing mixes Time.time checks, Invoke calls and iTween completion
 * callbacks named by string. Having both doors open at once sends the airplane, whose pass stuns
 * the boss. Each non-fatal hit raises the platforms and, after a delay, restarts phase one with
 * one more platform to light.
 */
using UnityEngine;
using System.Collections.Generic;

public class BossHeadlessHorseman : Boss {

	/// <summary>
	/// Their mPressed flag is polled each physics step in phases one to three, and CloseDoor is
	/// called on both whenever the doors are reset.
	/// </summary>
	public Switch m_DoorSwitchLeft;
	public Switch m_DoorSwitchRight;
	
	/// <summary>
	/// Time.time at which the door closes again after its switch was pressed; -1 means no timer is
	/// running, which is how checkIfSwitchesNeedToSwitchBack tells a fresh press from a door
	/// already open.
	/// </summary>
	private float m_timeSwitchResetsLeft;
	private float m_timeSwitchResetsRight;
	
	/// <summary>
	/// The airplane's Animator gets the Attack trigger in LaunchBiPlane, while the world x of the
	/// Art object is what updateBehavior_patrolUntilStunned compares with the boss to drop the
	/// hamburger and stun him.
	/// </summary>
	public GameObject m_BossFightAirplane;
	public GameObject m_BossFightAirplaneArt;
	
	/// <summary>
	/// Filled in Awake from child components; each platform carries its own IsOnFire, IsTargeted
	/// and m_TimeToExtinguish state, which this class reads and writes.
	/// </summary>
	private BossFirePlatform[] m_Platforms;
	/// <summary>
	/// Targets are either PatrolTarget or ChargeTarget; m_currentBossNavTarget is the one being run
	/// toward, and arrival is detected by passing its x in the facing direction.
	/// </summary>
	private BossNavTarget[] m_bossTargets;
	private Transform m_currentBossNavTarget;
	private BossGroundLevel m_groundLevel;
	/// <summary>
	/// All BoxCollider2D components on the child holding Hurt; they are switched off during the
	/// stun and back on in RecoverFromStun, nextPhase and activateBoss.
	/// </summary>
	private BoxCollider2D[] m_weaponColliders;
	
	/// <summary>
	/// m_platformsHaveStartedLowering is set the moment LowerPlatforms runs and
	/// m_platformsAreLowered only when the right platform's tween completes, so the charge step
	/// neither lowers twice nor returns to patrol before the platforms have landed.
	/// </summary>
	private bool m_platformsAreLowered;
	private bool m_platformsHaveStartedLowering;
	private bool m_trampolinesAreGrown;
	
	/// <summary>
	/// Only their local y is changed, between LOCATION_Y_PLATFORMS_RAISED and
	/// LOCATION_Y_PLATFORMS_LOWERED.
	/// </summary>
	public GameObject m_LoweredPlatformLeft;
	public GameObject m_LoweredPlatformRight;
	
	public GameObject m_doorLeft;
	public GameObject m_doorRight;
	
	public Trampoline m_TrampolineLeft;
	public Trampoline m_TrampolineRight;
	
	public Transform m_cupSpawnPoint;
	public GameObject m_cupToThrowPrefab;
	
	/// <summary>
	/// How many platforms the boss tries to keep burning at once; starts at 1, grows by one in
	/// nextPhase after each non-fatal hit, and also gates candidates through
	/// DifficultyRequiredToLight. On the second round it is 2, so platforms requiring 2 or less
	/// qualify.
	/// </summary>
	private int m_numberOfPlatformsToLight;
	/// <summary>
	/// Recounted from scratch in tossCupAtPlatform and decremented as fires go out, so between
	/// tosses it does not count platforms that are targeted but not yet burning.
	/// </summary>
	private int m_numberOfPlatformsOnFire;
	
	private List<GameObject> m_cupsInAir;
	
	/// <summary>
	/// The next toss waits until DURATION_BETWEEN_CUP_THROWS seconds have passed since this time.
	/// </summary>
	private float m_timeOfLastCupSpawn;
	/// <summary>
	/// Speeds are Rigidbody2D velocities; the DURATION values are seconds used with Time.time or
	/// Invoke.
	/// </summary>
	private float SPEED_PATROL = 10f;
	private float SPEED_CHARGE = 20f;
	private float DURATION_BEFORE_CHARGE_AT_PLAYER = 1f;
	private float DURATION_BETWEEN_CUP_THROWS = 1.5f;
	private float DURATION_FOR_THROW = 1.5f;
	private float DURATION_PLATFORM_ON_FIRE = 4f;
	private float DURATION_SWITCHES_STAY_SWITCHED = 6.5f;
	private float DURATION_BOSS_STAY_STUNNED = 8f;
	private float DURATION_BOSS_RECOVERS_FROM_HIT = 3f;
	/// <summary>
	/// Awake snaps both movable platforms to the raised y; LowerPlatforms and RaisePlatforms tween
	/// between the two values.
	/// </summary>
	private float LOCATION_Y_PLATFORMS_LOWERED = 2.5f;
	private float LOCATION_Y_PLATFORMS_RAISED = 10f;
	
	/// <summary>
	/// Delays passed to Invoke after the Attack1 trigger, before launchIntoCharge and
	/// spawnAndTossCupAtPlatform run.
	/// </summary>
	private float ANIMATION_TIME_TO_REAR_UP = 0.5f;
	private float ANIMATION_TIME_TO_TOSS_CUP = 0.8f;
	private BossFirePlatform m_currentPlatformTarget;
	/// <summary>
	/// Remembered so the very next cup toss skips the platform that just went out.
	/// </summary>
	private BossFirePlatform m_lastExtinguishedPlatform;
	
	private bool m_hasStartedBossFight;
	
	/// <summary>
	/// Set false when a charge passes its target; while false, phase one throws no cups and
	/// checkIfBossIsOnscreen runs during the patrol until the boss is between two patrol targets
	/// again.
	/// </summary>
	private bool m_isOnScreen = true;
	
	public AudioClip[] m_soundAlert;
	public AudioClip[] m_soundHurt;
	public AudioClip[] m_soundLaugh;
	public AudioClip[] m_soundDeath;
	public AudioClip[] m_soundHorseRear;
	public AudioClip[] m_soundCrash;
	public AudioClip[] m_soundPlatformFall;
	public AudioClip[] m_soundThrowFlame;
	public AudioClip[] m_soundPlatformFireStart;
	public AudioClip[] m_soundPlatformFireEnd;
	public AudioClip[] m_soundDoorOpen;
	public AudioClip[] m_soundDoorClose;
	public AudioClip[] m_soundPlaneFlyBy;
	public AudioClip[] m_soundBombSplat;
	public AudioClip[] m_growMushroom;
	public AudioSource m_SourceGallop;
    /// <summary>
    /// Reset by findPatrolTarget, so the laugh plays once, at the first cup toss of each patrol
    /// leg.
    /// </summary>
    private bool m_hasPlayedLaugh;
	
	private bool m_readyToLaunchPlane;
	/// <summary>
	/// Set true only by doorOpenComplete when a door's opening tween ends, so a door counts as open
	/// one second after its switch is pressed.
	/// </summary>
	public bool m_doorIsOpenLeft = false;
	public bool m_doorIsOpenRight = false;
	
	public Transform mEndLevelWipeTarget;
	
	public GameObject mHamburgerPrefab;
	/// <summary>
	/// Checked for null so the airplane drops only one hamburger per flight; destroyed when the
	/// boss takes damage.
	/// </summary>
	public GameObject mSpawnedHamburger;
	
	private void Awake()
	{
		// Awake must run before activateBoss and the phase steps, which all read these cached
		// platforms, nav targets and colliders.
		m_Platforms = transform.GetComponentsInChildren<BossFirePlatform>();
		m_bossTargets = transform.GetComponentsInChildren<BossNavTarget>();
		m_groundLevel = transform.GetComponentInChildren<BossGroundLevel>();
		
		// GetComponentInChildren returns the first Hurt found; every BoxCollider2D on its object
		// becomes a weapon collider.
		GameObject hurtGo = transform.GetComponentInChildren<Hurt>().gameObject;
		m_weaponColliders = hurtGo.transform.GetComponents<BoxCollider2D>();
		
		m_numberOfPlatformsToLight = 1;
		m_numberOfPlatformsOnFire = 0;
		m_timeOfLastCupSpawn = 0;
		m_platformsAreLowered = false;
		m_platformsHaveStartedLowering = false;
		m_readyToLaunchPlane = false;
		m_doorIsOpenLeft = false;
		m_doorIsOpenRight = false;
		
		// Platforms are placed at the raised height directly rather than tweened, and the
		// trampolines shrink with colliders off, so the arena starts without them until
		// activateBoss.
		Vector3 raisedPos = m_LoweredPlatformLeft.transform.localPosition;
		raisedPos.y = LOCATION_Y_PLATFORMS_RAISED;
		m_LoweredPlatformLeft.transform.localPosition = raisedPos;
		raisedPos = m_LoweredPlatformRight.transform.localPosition;
		raisedPos.y = LOCATION_Y_PLATFORMS_RAISED;
		m_LoweredPlatformRight.transform.localPosition = raisedPos;
		
		// -1 marks both door timers idle so the first press is recognised.
		m_timeSwitchResetsLeft = -1;
		m_timeSwitchResetsRight = -1;
		m_DoorSwitchLeft.OpenDoor();
		m_DoorSwitchRight.OpenDoor();
		
		
		ShrinkTrampolines();
		
		anim = GetComponent<Animator>();
		mRb = GetComponent<Rigidbody2D>();
		trans = GetComponent<Transform>();
		mColl = GetComponent<BoxCollider2D>();
		// mInitPos is where BossReset spawns the replacement boss.
		mInitPos = trans.position;
    }
	
	/// <summary>
	/// Re-arms the weapon colliders, resets door state, grows the trampolines and picks the
	/// farthest patrol target, which also sets phase one.
	/// </summary>
	public override void activateBoss ()
	{
		m_hasStartedBossFight = true;
		m_hasPlayedLaugh = false;
		
		m_readyToLaunchPlane = false;
		m_doorIsOpenLeft = false;
		m_doorIsOpenRight = false;
		
		for (int wpIndex = 0; wpIndex < m_weaponColliders.Length; wpIndex++)
		{
			m_weaponColliders[wpIndex].enabled = true;
		}
		
		m_DoorSwitchLeft.CloseDoor();
		m_DoorSwitchRight.CloseDoor();
		
		GrowTrampolines();

		findPatrolTarget(true);
        InventoryManager.instance.HideNonBossUI();
	}
	
	/// <summary>
	/// Phase two runs only the fire and door timers, so the boss stands still while rearing up;
	/// phase five's step is empty and phases not listed, such as six, do nothing here, so their
	/// timing comes entirely from Invoke.
	/// </summary>
	void FixedUpdate () {
		
		if (m_hasStartedBossFight)
		{
			switch(mCurrentPhase)
	        {
			case Phases.one:
				// The timers run before the patrol step, so a door closed this step is no longer
				// counted as open when the patrol checks both doors.
				checkIfPlatformsNeedToBeExtinguished();
				checkIfSwitchesNeedToSwitchBack();
				updateBehavior_patrolForPlayer();
				break;
				
			case Phases.two:
				checkIfPlatformsNeedToBeExtinguished();
				checkIfSwitchesNeedToSwitchBack();
				break;
			
			case Phases.three:
				updateBehavior_chargeAtPlayerOnGround();
				checkIfPlatformsNeedToBeExtinguished();
				checkIfSwitchesNeedToSwitchBack();
				break;
			case Phases.four:
				updateBehavior_patrolUntilStunned();
				break;
			case Phases.five:
				updateBehavior_stunned();
				break;
	        }
		}
	}
	
	/// <summary>
	/// Puts out each burning platform whose m_TimeToExtinguish has passed and clears IsTargeted so
	/// it can be picked again, though the next toss still skips it through
	/// m_lastExtinguishedPlatform.
	/// </summary>
	private void checkIfPlatformsNeedToBeExtinguished ()
	{
		for (int index = 0; index < m_Platforms.Length; index++)
		{
			if (m_Platforms[index].IsOnFire)
			{
				if (m_Platforms[index].m_TimeToExtinguish < Time.time)
				{
                    SoundManager.instance.PlayClip(m_soundPlatformFireEnd);
					m_Platforms[index].IsOnFire = false;
					m_Platforms[index].IsTargeted = false;
					m_numberOfPlatformsOnFire--;
					m_lastExtinguishedPlatform = m_Platforms[index];
				}
			}
		}
	}
	
	/// <summary>
	/// Each door is a two-step timer driven by its switch: the first step after a press starts the
	/// opening tween and sets the reset time 6.5 s ahead, and the first step after that time closes
	/// the switch and drops the door. Example: left pressed at t = 0 is open at t = 1 and closes at
	/// t = 6.5, so the right switch must be pressed by about t = 5.5 for both doors to be open
	/// together.
	/// </summary>
	private void checkIfSwitchesNeedToSwitchBack ()
	{
		if (m_DoorSwitchLeft.mPressed)
		{
			if (m_timeSwitchResetsLeft < 0)
			{
				SoundManager.instance.PlayClip(m_soundDoorOpen);
				m_timeSwitchResetsLeft = Time.time + DURATION_SWITCHES_STAY_SWITCHED;
				Vector3 doorLoc = m_doorLeft.transform.localPosition;
				doorLoc.y = 8.4f;
				// The oncompleteparams bool tells doorOpenComplete which door finished: true for
				// left, false for right.
				iTween.MoveTo(m_doorLeft, iTween.Hash("position",doorLoc,"islocal",true,"delay",0f,"time",1f,"easetype",iTween.EaseType.easeInOutQuad,"oncompletetarget",gameObject,"oncomplete","doorOpenComplete","oncompleteparams",true));
			}
			else if (m_timeSwitchResetsLeft < Time.time)
			{
				SoundManager.instance.PlayClip(m_soundDoorClose);
				m_timeSwitchResetsLeft = -1;
				m_DoorSwitchLeft.CloseDoor();
				Vector3 doorLoc = m_doorLeft.transform.localPosition;
				doorLoc.y = -1.6f;
				
				m_doorIsOpenLeft = false;
				iTween.MoveTo(m_doorLeft, iTween.Hash("position",doorLoc,"islocal",true,"delay",0f,"time",1f,"easetype",iTween.EaseType.easeOutBounce));
			}
		}
		
		if (m_DoorSwitchRight.mPressed)
		{
			if (m_timeSwitchResetsRight < 0)
			{
				SoundManager.instance.PlayClip(m_soundDoorOpen);
				m_timeSwitchResetsRight = Time.time + DURATION_SWITCHES_STAY_SWITCHED;
				Vector3 doorLoc = m_doorRight.transform.localPosition;
				doorLoc.y = 8.4f;
				iTween.MoveTo(m_doorRight, iTween.Hash("position",doorLoc,"islocal",true,"delay",0f,"time",1f,"easetype",iTween.EaseType.easeInOutQuad,"oncompletetarget",gameObject,"oncomplete","doorOpenComplete","oncompleteparams",false));
			}
			else if (m_timeSwitchResetsRight < Time.time)
			{
				SoundManager.instance.PlayClip(m_soundDoorClose);
				m_timeSwitchResetsRight = -1;
				m_DoorSwitchRight.CloseDoor();
				Vector3 doorLoc = m_doorRight.transform.localPosition;
				doorLoc.y = -1.6f;
				
				m_doorIsOpenRight = false;
				iTween.MoveTo(m_doorRight, iTween.Hash("position",doorLoc,"islocal",true,"delay",0f,"time",1f,"easetype",iTween.EaseType.easeOutBounce));
			}
		}
	}
	
	/// <summary>
	/// iTween callback found by name through oncomplete; the flag is set here rather than at the
	/// press, so a half-open door does not count.
	/// </summary>
	private void doorOpenComplete (bool _isLeftDoor)
	{
		if (_isLeftDoor)
		{
			m_doorIsOpenLeft = true;
		}
		else
		{
			m_doorIsOpenRight = true;
		}
	}
	
	/// <summary>
	/// Phase one's ladder, in priority order: both doors open sends the plane; raised platforms
	/// start a ground charge, which is how each round begins and gets them lowered; while fewer
	/// platforms burn than wanted, the boss stays in the toss branch; a grounded player is charged;
	/// otherwise the boss patrols toward the farthest patrol target.
	/// </summary>
	private void updateBehavior_patrolForPlayer ()
	{
		if (m_doorIsOpenLeft && m_doorIsOpenRight)
		{
			LaunchBiPlane();
			return;
		}
		
		if (!m_platformsAreLowered)
		{
			ChargeAtPlayerOnGround();
			return;
		}
		
		if (m_isOnScreen && m_numberOfPlatformsOnFire < m_numberOfPlatformsToLight)
		{
			if (Time.time - m_timeOfLastCupSpawn > DURATION_BETWEEN_CUP_THROWS)
			{
				tossCupAtPlatform();
			}
			// Returns whether or not a toss happens, so the charge and patrol steps below are
			// skipped until enough platforms are burning.
			return;
		}
		
		if (m_groundLevel.IsPlayerOnGround ())
		{
			ChargeAtPlayerOnGround();
			return;
		}
		
		// Facing left (negative x scale) and already left of the target, or facing right and right
		// of it, means the target has been passed; the same test is used in the charge and
		// stunned-patrol steps.
		if ((trans.localScale.x < 0 && trans.position.x < m_currentBossNavTarget.position.x) ||
			(trans.localScale.x > 0 && trans.position.x > m_currentBossNavTarget.position.x))
		{
			findPatrolTarget(true);
		}
		else
		{
			// Gallop volume follows the gait: 0.5 patrolling, 1 charging, 0 when standing.
			m_SourceGallop.volume = 0.5f;
			if (trans.position.x > m_currentBossNavTarget.position.x)
			{
				anim.SetFloat("Speed", 0.75f);
				mRb.velocity = new Vector2(-SPEED_PATROL,0);
			}
			else
			{
				anim.SetFloat("Speed", 0.75f);
				mRb.velocity = new Vector2(SPEED_PATROL,0);
			}
			
			// Checked only while off screen after a charge; once the boss is between two patrol
			// targets, cup tossing resumes.
			if (!m_isOnScreen)
			{
				checkIfBossIsOnscreen();
			}
		}
	}
	
	/// <summary>
	/// Phase three gallops at SPEED_CHARGE toward the chosen charge target. On passing it the boss
	/// counts as off screen: the first pass with raised platforms starts lowering them and halts,
	/// later steps wait until the lowering completes, and once the platforms are lowered
	/// findPatrolTarget returns to phase one.
	/// </summary>
	private void updateBehavior_chargeAtPlayerOnGround ()
	{
		if ((trans.localScale.x < 0 && trans.position.x < m_currentBossNavTarget.position.x) ||
			(trans.localScale.x > 0 && trans.position.x > m_currentBossNavTarget.position.x))
		{
			m_isOnScreen = false;
			
			if (!m_platformsAreLowered)
			{
				if (!m_platformsHaveStartedLowering)
				{
					LowerPlatforms();
					mRb.velocity = new Vector2(0,0);
				}
			}
			else
			{
				findPatrolTarget(true);
			}
		}
		else
		{
			m_SourceGallop.volume = 1f;
			
			if (trans.position.x > m_currentBossNavTarget.position.x)
			{
				anim.SetFloat("Speed", 1);
				mRb.velocity = new Vector2(-SPEED_CHARGE,0);
			}
			else
			{
				anim.SetFloat("Speed", 1);
				mRb.velocity = new Vector2(SPEED_CHARGE,0);
			}
		}
	}
	
	/// <summary>
	/// Drops one hamburger 6 units below the plane art once the art's x plus 6 exceeds the boss's
	/// x, and stuns the boss once the art's x alone exceeds it. Example: boss at x = 10, art at x =
	/// 4.5 spawns the hamburger (10.5 &gt; 10), and art at x = 10.5 stuns him.
	/// </summary>
	private void updateBehavior_patrolUntilStunned ()
	{
		
	if (mSpawnedHamburger == null)
	{
		if((m_BossFightAirplaneArt.transform.position.x)+6 >trans.position.x)
		{
			mSpawnedHamburger = Instantiate(mHamburgerPrefab,m_BossFightAirplaneArt.transform.position+new Vector3(0,-6,0),trans.rotation) as GameObject;
		}
	}
		if (m_BossFightAirplaneArt.transform.position.x > trans.position.x)
		{
			StunBoss();
		}
		else if ((trans.localScale.x < 0 && trans.position.x < m_currentBossNavTarget.position.x) ||
			(trans.localScale.x > 0 && trans.position.x > m_currentBossNavTarget.position.x))
		{
			// Passing false keeps phase four instead of falling back to phase one.
			findPatrolTarget(false);
		}
		else
		{
			m_SourceGallop.volume = 0.5f;
			if (trans.position.x > m_currentBossNavTarget.position.x)
			{
				anim.SetFloat("Speed", 0.4f);
				mRb.velocity = new Vector2(-SPEED_PATROL,0);
			}
			else
			{
				anim.SetFloat("Speed", 0.4f);
				mRb.velocity = new Vector2(SPEED_PATROL,0);
			}
		}
	}
	
	/// <summary>
	/// Stun timing lives entirely in the Invoke of RecoverFromStun.
	/// </summary>
	private void updateBehavior_stunned ()
	{
	}
	
	/// <summary>
	/// Picks the patrol target farthest from the boss; currentDist starts at -1 so the first
	/// candidate is always taken. With no PatrolTarget entries the previous target is kept. The
	/// boss then faces it, and the laugh flag is reset for the next toss.
	/// </summary>
	private void findPatrolTarget (bool _setPhase = true)
	{
		float currentDist = -1;
		for (int navIndex = 0; navIndex < m_bossTargets.Length; navIndex++)
		{
			if (m_bossTargets[navIndex].m_TypeOfTarget == BossNavTarget.TargetType.PatrolTarget)
			{
				float dist = Vector3.Distance(m_bossTargets[navIndex].transform.position, trans.position);
				if (dist > currentDist)
				{
					currentDist = dist;
					m_currentBossNavTarget = m_bossTargets[navIndex].transform;
				}
			}
		}
		
		if (trans.position.x > m_currentBossNavTarget.position.x)
		{
			trans.localScale = new Vector3(-1,1,1);
		}
		else
		{
			trans.localScale = new Vector3(1,1,1);
		}
		
		if (_setPhase)
		{
			mCurrentPhase = Phases.one;
		}
		
		m_hasPlayedLaugh = false;
	}
	
	/// <summary>
	/// Sets m_isOnScreen when patrol targets lie on both sides of the boss in x, and only ever sets
	/// it true. The first target's offset is the reference, and any later target with the opposite
	/// sign proves the boss is between them. Example: targets at x = -20 and 20 with the boss at 25
	/// give -45 and -5, so nothing changes; with the boss at 15 they give -35 and 5, so it becomes
	/// true.
	/// </summary>
	private void checkIfBossIsOnscreen ()
	{
		float currentDist = 0;
		for (int navIndex = 0; navIndex < m_bossTargets.Length; navIndex++)
		{
			if (m_bossTargets[navIndex].m_TypeOfTarget == BossNavTarget.TargetType.PatrolTarget)
			{
				// A reference offset of exactly 0 counts as unset, so the next target becomes the
				// reference instead.
				if (currentDist == 0)
				{
					currentDist = m_bossTargets[navIndex].transform.position.x - trans.position.x;
				}
				else
				{
					if (currentDist < 0)
					{
						if (m_bossTargets[navIndex].transform.position.x - trans.position.x > 0)
						{
							m_isOnScreen = true;
							continue;
						}
					}
					
					if (currentDist > 0)
					{
						if (m_bossTargets[navIndex].transform.position.x - trans.position.x < 0)
						{
							m_isOnScreen = true;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Recounts burning platforms among the targeted ones while building the candidates:
	/// untargeted, allowed by m_numberOfPlatformsToLight, and not the one that just went out. A
	/// toss happens only if fewer platforms are targeted than m_numberOfPlatformsToLight and a
	/// candidate exists; the chosen one is marked targeted at once so it cannot be picked twice,
	/// and the throw is scheduled.
	/// </summary>
	private void tossCupAtPlatform ()
	{
		
		m_numberOfPlatformsOnFire = 0;
		int numberOfTargetedPlatforms = 0;
		
		List<BossFirePlatform> availablePlatforms = new List<BossFirePlatform>();
		for (int index = 0; index < m_Platforms.Length; index++)
		{
			if (!m_Platforms[index].IsTargeted)
			{
				if (m_numberOfPlatformsToLight >= m_Platforms[index].DifficultyRequiredToLight)
				{
					if (m_Platforms[index] != m_lastExtinguishedPlatform)
					{
						availablePlatforms.Add(m_Platforms[index]);
					}
				}
			}
			else
			{
				numberOfTargetedPlatforms++;
				
				if (m_Platforms[index].IsOnFire)
				{
					m_numberOfPlatformsOnFire++;
				}
			}
		}
		
		if (numberOfTargetedPlatforms < m_numberOfPlatformsToLight && availablePlatforms.Count > 0)
		{
            if (!m_hasPlayedLaugh)
            {
                m_hasPlayedLaugh = true;
                SoundManager.instance.PlayClip(m_soundLaugh);
            }
			
			m_timeOfLastCupSpawn = Time.time;
			// The int overload of Random.Range excludes its upper bound, so the index stays inside
			// the list.
			int platformToTarget = Random.Range(0,availablePlatforms.Count);
			m_currentPlatformTarget = availablePlatforms[platformToTarget];
			m_currentPlatformTarget.IsTargeted = true;
			
			if (trans.position.x > m_currentPlatformTarget.transform.position.x)
			{
				trans.localScale = new Vector3(-1,1,1);
			}
			else
			{
				trans.localScale = new Vector3(1,1,1);
			}
			
			m_SourceGallop.volume = 0f;
			mRb.velocity = new Vector2(0,0);
			anim.SetTrigger("Attack1");
			anim.SetFloat("Speed", 0);
			
			Invoke ("spawnAndTossCupAtPlatform", ANIMATION_TIME_TO_TOSS_CUP);
		}
	}
	
	/// <summary>
	/// Invoke callback after the toss animation; the cup is thrown only if the boss is still in
	/// phase one with a target.
	/// </summary>
	private void spawnAndTossCupAtPlatform ()
	{
		m_SourceGallop.volume = 0f;
		anim.SetTrigger("Attack1Complete");
		anim.SetFloat("Speed", 0);
		mRb.velocity = new Vector2(0,0);
		if (m_currentPlatformTarget != null && mCurrentPhase == Phases.one)
		{
			Vector3 cupLoc = trans.position;
			Quaternion cupRot = Quaternion.identity;
			
			if (m_cupSpawnPoint != null)
			{
				cupLoc = m_cupSpawnPoint.position;
				cupRot = m_cupSpawnPoint.rotation;
			}
			
			GameObject cup = Instantiate(m_cupToThrowPrefab,cupLoc,cupRot) as GameObject;
			cup.GetComponent<BossHorsemanCup>().m_targetPlatform = m_currentPlatformTarget;
			
			Vector3 platformPos = m_currentPlatformTarget.transform.position;
			// The arc's middle point sits 35% of the way from the platform toward the cup and 3
			// units above the platform; for a platform at x = 0, y = 2 and a cup at x = 10 it
			// lands at x = 3.5, y = 5.
			Vector3 midPoint = Vector3.Lerp(platformPos,cup.transform.position,0.35f);
			midPoint.y = platformPos.y+3;
			
			Vector3[] path = new Vector3[3];
			path[0] = cup.transform.position;
			path[1] = midPoint;
			path[2] = platformPos;
			// Cleared so a later call cannot throw a second cup at the same target; from here the
			// cup carries the target in m_targetPlatform.
			m_currentPlatformTarget = null;
			
            SoundManager.instance.PlayClip(m_soundThrowFlame);

			// iTween follows the three-point path over DURATION_FOR_THROW seconds and passes the
			// cup to ignitePlatformAndRemoveCup when done.
			iTween.MoveTo(cup.gameObject,iTween.Hash("position",midPoint,"time",DURATION_FOR_THROW,"path",path,"islocal",false,"easetype",iTween.EaseType.linear,"oncompletetarget",gameObject,"oncomplete","ignitePlatformAndRemoveCup","oncompleteparams",cup));
		}
	}
	
	/// <summary>
	/// Lights the cup's target for DURATION_PLATFORM_ON_FIRE seconds only if still in phase one; a
	/// non-null cup is destroyed either way.
	/// </summary>
	private void ignitePlatformAndRemoveCup (GameObject _cup)
	{
		if (_cup != null)
		{
            SoundManager.instance.PlayClip(m_soundPlatformFireStart);
			BossHorsemanCup cupScript = _cup.GetComponent<BossHorsemanCup>();
			if (cupScript != null && cupScript.m_targetPlatform != null)
			{
				if (mCurrentPhase == Phases.one)
				{
					
					cupScript.m_targetPlatform.IsOnFire = true;
					cupScript.m_targetPlatform.m_TimeToExtinguish = Time.time + DURATION_PLATFORM_ON_FIRE;
				}
			}
			
			Destroy (_cup);
		}
	}
	
	/// <summary>
	/// Picks the first ChargeTarget, in child order, on the player's side (the opposite side when
	/// _chargeTowardsPlayer is false) and faces it; if none qualifies, the previous nav target is
	/// kept. The boss then rears up in phase two, and launchIntoCharge moves him to phase three
	/// after ANIMATION_TIME_TO_REAR_UP seconds.
	/// </summary>
	private void ChargeAtPlayerOnGround (bool _chargeTowardsPlayer = true)
	{
		Debug.Log("BossHeadlessHorseman.ChargeAtPlayerOnGround()");
		
		bool playerIsToTheLeft = GameManager.instance.character.transform.position.x < trans.position.x;
		
		if (!_chargeTowardsPlayer)
		{
			playerIsToTheLeft = !playerIsToTheLeft;
		}
		
		for (int navIndex = 0; navIndex < m_bossTargets.Length; navIndex++)
		{
			if (m_bossTargets[navIndex].m_TypeOfTarget == BossNavTarget.TargetType.ChargeTarget)
			{
				if (playerIsToTheLeft)
				{
					if (m_bossTargets[navIndex].transform.position.x < trans.position.x)
					{
						m_currentBossNavTarget = m_bossTargets[navIndex].transform;
						break;
					}
				}
				else
				{
					if (m_bossTargets[navIndex].transform.position.x > trans.position.x)
					{
						m_currentBossNavTarget = m_bossTargets[navIndex].transform;
						break;
					}
				}
			}
		}
		
		if (trans.position.x > m_currentBossNavTarget.position.x)
		{
			trans.localScale = new Vector3(-1,1,1);
		}
		else
		{
			trans.localScale = new Vector3(1,1,1);
		}
		
		SoundManager.instance.PlayClip(m_soundHorseRear);
		m_SourceGallop.volume = 0f;
		anim.SetTrigger("Attack1");
		anim.SetFloat("Speed", 0);
		mRb.velocity = new Vector2(0,0);
		mCurrentPhase = Phases.two;
		
		Invoke ("launchIntoCharge", ANIMATION_TIME_TO_REAR_UP);
	}
	
	private void launchIntoCharge ()
	{
		// Advances only if the boss is still in phase two when the delayed call arrives.
		if (mCurrentPhase == Phases.two)
		{
			Debug.Log("BossHeadlessHorseman.launchIntoCharge()");
			m_SourceGallop.volume = 0f;
			anim.SetTrigger("Attack1Complete");
			anim.SetFloat("Speed", 0);
			mRb.velocity = new Vector2(0,0);
			mCurrentPhase = Phases.three;
		}
	}
	
	/// <summary>
	/// Phase four no longer runs the switch timers, so both are cleared to -1 for the next press
	/// after recovery to start fresh.
	/// </summary>
	private void LaunchBiPlane ()
	{
        SoundManager.instance.PlayClip(m_soundPlaneFlyBy);
		m_BossFightAirplane.GetComponent<Animator>().SetTrigger("Attack");
		mCurrentPhase = Phases.four;
		m_timeSwitchResetsLeft = -1;
		m_timeSwitchResetsRight = -1;
	}
	
	/// <summary>
	/// Enters phase five, where OnTriggerEnter2D accepts a Weapon hit: mColl is enabled, weapon
	/// colliders are off, all fires are cleared, and RecoverFromStun is scheduled
	/// DURATION_BOSS_STAY_STUNNED seconds later.
	/// </summary>
	private void StunBoss ()
	{
        SoundManager.instance.PlayClip(m_soundBombSplat);
		mCurrentPhase = Phases.five;
		m_currentPlatformTarget = null;
		m_SourceGallop.volume = 0f;
		anim.SetTrigger("Stunned");
		anim.SetFloat("Speed", 0);
		mRb.velocity = new Vector2(0,0);
		mParticleSystem.gameObject.SetActive (false);
		mColl.enabled = true;

		for (int wpIndex = 0; wpIndex < m_weaponColliders.Length; wpIndex++)
		{
			m_weaponColliders[wpIndex].enabled = false;
		}
		
		for (int platformIndex = 0; platformIndex < m_Platforms.Length; platformIndex++)
		{
			m_Platforms[platformIndex].IsOnFire = false;
			m_Platforms[platformIndex].IsTargeted = false;
		}
		m_numberOfPlatformsOnFire = 0;
		
		trans.localScale = new Vector3(-1,1,1);
		Invoke ("RecoverFromStun",DURATION_BOSS_STAY_STUNNED);
	}
	
	/// <summary>
	/// Acts only if the boss is still in phase five and alive; a hit moves him to phase six, so
	/// this delayed call then does nothing and nextPhase takes over. Otherwise the doors drop, the
	/// right one 0.5 s after the left, and phase one restarts without raising
	/// m_numberOfPlatformsToLight.
	/// </summary>
	private void RecoverFromStun ()
	{
		Debug.Log("BossHorseman.RecoverFromStun()");
		if (mCurrentPhase == Phases.five && mHealth > 0)
		{
			Debug.Log(" >>>>>>> recover");
			anim.SetTrigger("StunRecovered");
			for (int wpIndex = 0; wpIndex < m_weaponColliders.Length; wpIndex++)
			{
				m_weaponColliders[wpIndex].enabled = true;
			}
			mParticleSystem.gameObject.SetActive (true);
			m_DoorSwitchLeft.CloseDoor();
			m_DoorSwitchRight.CloseDoor();
			
			m_doorIsOpenLeft = false;

            SoundManager.instance.PlayClip(m_soundDoorClose);
			Vector3 doorLoc = m_doorLeft.transform.localPosition;
			doorLoc.y = -1.6f;
			iTween.MoveTo(m_doorLeft, iTween.Hash("position",doorLoc,"islocal",true,"delay",0f,"time",1f,"easetype",iTween.EaseType.easeOutBounce));
			
			m_doorIsOpenRight = false;
			SoundManager.instance.PlayClipDelayed(0.5f, m_soundDoorClose);
			doorLoc = m_doorRight.transform.localPosition;
			doorLoc.y = -1.6f;
			iTween.MoveTo(m_doorRight, iTween.Hash("position",doorLoc,"islocal",true,"delay",0.5f,"time",1f,"easetype",iTween.EaseType.easeOutBounce));
			
			findPatrolTarget(true);
		}
	}

	/// <summary>
	/// Each hit destroys the hamburger, subtracts _damage, raises the platforms and stops the boss.
	/// While health remains, phase six holds him idle with mColl off, so one stun yields one hit;
	/// the doors close and nextPhase runs DURATION_BOSS_RECOVERS_FROM_HIT seconds later. Example:
	/// at 70 health, two 35-point hits leave 0, which takes the death branch.
	/// </summary>
	public void TakeDamage(float _damage)
	{
		Destroy(mSpawnedHamburger);
		mHealth -= _damage;
		anim.SetFloat("Health", mHealth);
		m_SourceGallop.volume = 0f;
		anim.SetTrigger("Hurt");
		anim.SetFloat("Speed", 0);
		mRb.velocity = new Vector2(0,0);
		RaisePlatforms();
		if (mHealth > 0)
		{
			SoundManager.instance.PlayClip(m_soundHurt);
			mCurrentPhase = Phases.six;
			mColl.enabled = false;
			
			m_doorIsOpenLeft = false;
			SoundManager.instance.PlayClip(m_soundDoorClose);
			Vector3 doorLoc = m_doorLeft.transform.localPosition;
			doorLoc.y = -1.6f;
			iTween.MoveTo(m_doorLeft, iTween.Hash("position",doorLoc,"islocal",true,"delay",0f,"time",1f,"easetype",iTween.EaseType.easeOutBounce));
			
			m_doorIsOpenRight = false;
			SoundManager.instance.PlayClipDelayed(0.5f, m_soundDoorClose);
			doorLoc = m_doorRight.transform.localPosition;
			doorLoc.y = -1.6f;
			iTween.MoveTo(m_doorRight, iTween.Hash("position",doorLoc,"islocal",true,"delay",0.5f,"time",1f,"easetype",iTween.EaseType.easeOutBounce));
			
			Invoke ("nextPhase",DURATION_BOSS_RECOVERS_FROM_HIT);
		}
		else
		{
            SoundManager.instance.PlayClip(m_soundDeath);
			mColl.enabled = false;
			// On death mWeaponCollider is enabled as a solid, non-trigger collider, and
			// callEndLevelWipe runs 1.5 s later.
			mWeaponCollider.enabled = true;
			mWeaponCollider.isTrigger = false;
			Invoke("callEndLevelWipe", 1.5f);
			anim.SetTrigger("Hurt");
			CheckPointManager.instance.SaveData(null);
			GameManager.instance.mEndGameScreen();
			mParticleSystem.gameObject.SetActive (false);
			
		}
	}
	private void callEndLevelWipe()
	{
		Debug.Log("ENDLEVELWIPE");
		GameManager.instance.EndLevelWipeScreen(mEndLevelWipeTarget.position);
	}
	
	/// <summary>
	/// Disables every child collider of both trampolines and scales them to 0.1 over 0.3 s.
	/// </summary>
	private void ShrinkTrampolines ()
	{
		m_trampolinesAreGrown = false;
		Collider2D[] colliders = m_TrampolineLeft.GetComponentsInChildren<Collider2D>();
		for (int index = 0; index < colliders.Length; index++)
		{
			colliders[index].enabled = false;
		}
		
		iTween.ScaleTo(m_TrampolineLeft.gameObject, iTween.Hash("scale",new Vector3(0.1f,0.1f,0.1f),"time",0.3f,"easetype",iTween.EaseType.easeInQuad));
		
		colliders = m_TrampolineRight.GetComponentsInChildren<Collider2D>();
		for (int index = 0; index < colliders.Length; index++)
		{
			colliders[index].enabled = false;
		}
		
		iTween.ScaleTo(m_TrampolineRight.gameObject, iTween.Hash("scale",new Vector3(0.1f,0.1f,0.1f),"time",0.3,"easetype",iTween.EaseType.easeInQuad));
	}
	
	
	/// <summary>
	/// Colliders are enabled immediately while the scale tween to 3 plays; the left tween starts
	/// 0.25 s late and each growth sound is delayed.
	/// </summary>
	private void GrowTrampolines ()
	{
		m_trampolinesAreGrown = false;
		Collider2D[] colliders = m_TrampolineLeft.GetComponentsInChildren<Collider2D>();
		for (int index = 0; index < colliders.Length; index++)
		{
			colliders[index].enabled = true;
		}
		
		SoundManager.instance.PlayClipDelayed(0.5f, m_growMushroom);
		iTween.ScaleTo(m_TrampolineLeft.gameObject, iTween.Hash("scale",new Vector3(3f,3f,3f),"time",1f,"delay",0.25f,"easetype",iTween.EaseType.easeInOutElastic));
		
		colliders = m_TrampolineRight.GetComponentsInChildren<Collider2D>();
		for (int index = 0; index < colliders.Length; index++)
		{
			colliders[index].enabled = true;
		}
		
		SoundManager.instance.PlayClipDelayed(1.25f, m_growMushroom);
		iTween.ScaleTo(m_TrampolineRight.gameObject, iTween.Hash("scale",new Vector3(3f,3f,3f),"time",1f,"easetype",iTween.EaseType.easeOutElastic));
	}
	
	/// <summary>
	/// Sets m_platformsHaveStartedLowering first so the charge step does not call this again. The
	/// left platform moves from 0.5 s to 1.5 s and the right from 0.75 s to 1.75 s, and only the
	/// right tween's completion calls PlatformsFinishedLowering.
	/// </summary>
	private void LowerPlatforms ()
	{
		SoundManager.instance.PlayClip(m_soundCrash);
		iTween.ShakePosition(Camera2DFollow.instance.gameObject, iTween.Hash("amount",new Vector3(0.2f,0.2f,0),"time",1.5f));
		
		m_platformsHaveStartedLowering = true;
		
		Vector3 loweredPos = m_LoweredPlatformLeft.transform.localPosition;
		loweredPos.y = LOCATION_Y_PLATFORMS_LOWERED;
		SoundManager.instance.PlayClipDelayed(.5f, m_soundPlatformFall);
		iTween.MoveTo(m_LoweredPlatformLeft,iTween.Hash("position",loweredPos,"islocal",true,"delay",0.5f,"time",1f,"easetype",iTween.EaseType.easeOutBounce));
		
		loweredPos = m_LoweredPlatformRight.transform.localPosition;
		loweredPos.y = LOCATION_Y_PLATFORMS_LOWERED;
		SoundManager.instance.PlayClipDelayed(.75f, m_soundPlatformFall);
		iTween.MoveTo(m_LoweredPlatformRight,iTween.Hash("position",loweredPos,"islocal",true,"delay",0.75f,"time",1f,"easetype",iTween.EaseType.easeOutBounce,"oncompletetarget",gameObject,"oncomplete","PlatformsFinishedLowering"));
	}
	
	private void PlatformsFinishedLowering ()
	{
		m_platformsAreLowered = true;
	}
	
	/// <summary>
	/// Clears both lowering flags so the next charge pass lowers the platforms again, then tweens
	/// them up, the right one 0.25 s behind the left.
	/// </summary>
	private void RaisePlatforms ()
	{
		m_platformsAreLowered = false;
		m_platformsHaveStartedLowering = false;
		
		Vector3 raisedPos = m_LoweredPlatformLeft.transform.localPosition;
		raisedPos.y = LOCATION_Y_PLATFORMS_RAISED;
		iTween.MoveTo(m_LoweredPlatformLeft,iTween.Hash("position",raisedPos,"islocal",true,"time",0.75f,"easetype",iTween.EaseType.easeInOutBack));
		
		raisedPos = m_LoweredPlatformRight.transform.localPosition;
		raisedPos.y = LOCATION_Y_PLATFORMS_RAISED;
		iTween.MoveTo(m_LoweredPlatformRight,iTween.Hash("position",raisedPos,"islocal",true,"delay",0.25f,"time",0.75f,"easetype",iTween.EaseType.easeInOutBack));
	}
	
	/// <summary>
	/// Hits count only in phase five and only from a collider whose GameObject is named exactly
	/// Weapon; each one deals 35.
	/// </summary>
	void OnTriggerEnter2D(Collider2D _other)
	{
		if(mCurrentPhase == Phases.five)
		{
			if(_other.name== "Weapon")
			{
				TakeDamage(35f);
				
			}
		}
	}
	
	/// <summary>
	/// Invoke callback after a non-fatal hit: re-arms the boss, resets the switches and door flags,
	/// adds one platform to light and returns to phase one, where the raised platforms send him
	/// into a new charge.
	/// </summary>
	private void nextPhase ()
	{
		for (int wpIndex = 0; wpIndex < m_weaponColliders.Length; wpIndex++)
		{
			m_weaponColliders[wpIndex].enabled = true;
		}
		
		m_DoorSwitchLeft.CloseDoor();
		m_DoorSwitchRight.CloseDoor();
		
		m_doorIsOpenLeft = false;
		m_doorIsOpenRight = false;
		
		m_numberOfPlatformsToLight++;
		
		mParticleSystem.gameObject.SetActive (true);
		findPatrolTarget(true);
	}
	
	/// <summary>
	/// Replaces this boss with a fresh copy of mBossPrefab at mInitPos and points both managers at
	/// it. CancelInvoke stops pending delayed calls on this component before it is destroyed, and
	/// the old trigger's children are destroyed before the new BossTrigger child is registered.
	/// </summary>
	public override void BossReset()
	{
		GameObject boss = Instantiate(CheckPointManager.instance.mBossPrefab, mInitPos, trans.rotation) as GameObject;
		
		CheckPointManager.instance.mBoss = boss.GetComponent<Boss>();
		GameManager.instance.mBoss = boss;
		CancelInvoke();
		for(int i =0;i < CheckPointManager.instance.mBossTrigger.mChildren.Count;i++)
		{
			Destroy(CheckPointManager.instance.mBossTrigger.mChildren[i]);
		}
		CheckPointManager.instance.mBossTrigger = boss.transform.FindChild("BossTrigger").GetComponent<BossTrigger>();
		Destroy(this.gameObject);
		
	}
}
