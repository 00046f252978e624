/*
 * Runs one playable level: it spawns the chosen character, wires the level's UI prefab into
 * InventoryManager and button listeners, and drives death, respawn, pause, map view, mute and the
 * end-of-level sequence. A death goes KillPlayer, then WipeScreen closes a circular mask, Update
 * calls resetPlayer once its distance test is met, and the mask reopens before givePlayerControl.
 * The map view and the end screen are chains of iTween calls, each step starting the next through
 * an oncomplete callback. Other scripts reach it through the static instance and share state with
 * InventoryManager, CheckPointManager, SoundManager and Camera2DFollow.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Awake, so code that runs earlier than this component's Awake sees the previous
	/// value or null.
	/// </summary>
	public static GameManager instance;

    // Different scenes in the game
    public enum Level
    {
        Title,
        ScoobyTest,
        Museum,
        Forest,
        Airport,
        Lighthouse,
        Mansion,
        Tower
    };
    /// <summary>
    /// Stored only; no code here reads it.
    /// </summary>
    public Level mCurrentLevel;
	public Image mFade;

    //Selectable Characters
    public enum Char
    {
        /// <summary>
        /// Start casts GameShell's integer selection to this enum, so declaration order sets the
        /// mapping: 0 Shaggy, 1 Velma, 2 Fred, 3 Daphne.
        /// </summary>
        Shaggy,
        Velma,
        Fred,
        Daphne
    };
    public Char mCurrentCharacter;

    // Prefabs for characters
	public GameObject mShaggyPrefab;
	public GameObject mFredPrefab;
	public GameObject mDaphnePrefab;
	public GameObject mVelmaPrefab;

	public GameObject player;
    public Character character;
	public GameObject mScooby;
    public Joystick joystick;

	/// <summary>
	/// The point resetPlayer moves the character to after a death.
	/// </summary>
	public Vector3 mPlayerSpawnPosition;

	// Game Objects for the selectable endlevel screens
	public GameObject mEndGameCanvas;
	public GameObject mPauseCanvas;
	/// <summary>
	/// Pause state read and flipped by mPauseGame; it stays separate from the map view, which sets
	/// Time.timeScale itself.
	/// </summary>
	public bool mIsPaused;
	public GameObject mEndGameMask;

	public GameObject mEndGameBlackScreen;

	public GameObject mBoss;

	/// <summary>
	/// Set by KillPlayer and cleared by resetPlayer; while true, Update watches for the respawn and
	/// freeze conditions.
	/// </summary>
	public bool mGameOver;
	public GameObject mUI;
	public GameObject mTutorial;

	public GameObject UIPrefab;

	public GameObject mMapCamera;
	public Transform mMapCameraPos;
	/// <summary>
	/// Set when the end screen opens; nothing in this class reads it back.
	/// </summary>
	public bool mEndGame;

	public CanvasGroup mUICG;
	public CanvasGroup mUIMapCG;
	public CanvasGroup mTutorialCG;

	/// <summary>
	/// The character's y at the moment of death; Update makes the body kinematic once it falls
	/// below this height.
	/// </summary>
	public float mSuddenDeathHeight;

	// Golden Keys for each scene
	public GameObject mKey1;
	public GameObject mKey2;
	public GameObject mKey3;
	public GameObject mKey4;
	public GameObject mKey5;

	public Transform mKeyTrans1;
	public Transform mKeyTrans2;

	public Transform mRestartButton;
	public Transform mContinueButton;

	public GameObject mMuteButton;

	public GameObject mKeyParticleSnap;

	/// <summary>
	/// The bars graphic on the end screen, found in Start and slid into place by shutBars.
	/// </summary>
	private GameObject mBarsGO;

    /// <summary>
    /// Chooses Credits over Map in mLevelSelect, and picks the analytics label on the "Level5"
    /// scene.
    /// </summary>
    public bool mBeatLevel5Boss;

    /// <summary>
    /// Shown on the mute button: mAudioOn while sound plays, mAudioOff while muted.
    /// </summary>
    public Sprite mAudioOn;
    public Sprite mAudioOff;

	void Awake()
	{	
		// Static access point for other scripts; a second GameManager in the scene replaces the
		// first.
		instance = this;
		// Caps the frame rate at 30 frames per second.
		Application.targetFrameRate = 30;

        // Makes a UI from the prefab only when none is assigned in the scene, so Start always has
        // mUI to search.
        if(!mUI && UIPrefab != null)
        {
            mUI = Instantiate(UIPrefab, new Vector3(0, 0, 15), transform.rotation) as GameObject;
        }
    }

    /// <summary>
    /// Every FindChild path below must exist in the UI hierarchy; a missing path gives null and the
    /// chained GetComponent or gameObject call then throws, stopping the rest of Start.
    /// </summary>
    void Start()
	{
        // Use the selected character
        mCurrentCharacter = (Char)GameShell.instance.mCurrentCharacter;

        // Spawn the player in
		spawnPlayer();

        // Get the Boss GameObject
        mBoss = FindObjectOfType<Boss>().gameObject;

        // Get all the UI elements in the game
        InventoryManager.instance.mScoobySnackUIGO = mUI.transform.FindChild("CanvasUI/NonBossUI/ScoobySnack").gameObject;
        InventoryManager.instance.mScoobySnacksLabel = InventoryManager.instance.mScoobySnackUIGO.transform.GetChild(0).GetComponent<Text>();
        InventoryManager.instance.mGoldenScoobySnackUIGO = mUI.transform.FindChild("CanvasUI/NonBossUI/GoldenScoobySnacks").gameObject;
        InventoryManager.instance.mGoldenScoobySnacksLabel = InventoryManager.instance.mGoldenScoobySnackUIGO.transform.GetChild(0).GetComponent<Text>();
        InventoryManager.instance.mHealthFill = mUI.transform.FindChild("CanvasUI/Health/HealthFill").GetComponent<Image>();
        InventoryManager.instance.mGoldenKey = mUI.transform.FindChild("CanvasUI/BossKeyBack/BossKey").GetComponent<Image>();
        InventoryManager.instance.mHealthPortrait = mUI.transform.FindChild("CanvasUI/Health/CharacterPortrait").GetComponent<Image>();
        InventoryManager.instance.mHealthPortraitBackground = mUI.transform.FindChild("CanvasUI/Health/CharacterBackground").GetComponent<Image>();
        // Shows the first health sprite, the one resetPlayer also restores when health returns to
        // 100.
        InventoryManager.instance.mHealthPortrait.sprite = character.mHealthSprites[0];
        mPauseCanvas = mUI.transform.FindChild("CanvasPause").gameObject;
     
		mEndGameCanvas = mUI.transform.FindChild("CanvasEndGame").gameObject;
		InventoryManager.instance.mSnacksEndLabel = mEndGameCanvas.transform.FindChild("EndGameScreen/ScoobySnackImage/ScoobySnackLabel").GetComponent<Text>();
		InventoryManager.instance.mGoldenSnacksEndLabel = mEndGameCanvas.transform.FindChild("EndGameScreen/GoldenScoobySnackImage/GoldenScoobySnackLabel").GetComponent<Text>();

		InventoryManager.instance.mTreasureItem1On = mUI.transform.FindChild("CanvasUI/NonBossUI/Item1On").GetComponent<Image>();
		InventoryManager.instance.mTreasureItem1Off =  mUI.transform.FindChild("CanvasUI/NonBossUI/Item1Off").GetComponent<Image>();
		InventoryManager.instance.mTreasureItem2On = mUI.transform.FindChild("CanvasUI/NonBossUI/Item2On").GetComponent<Image>();
		InventoryManager.instance.mTreasureItem2Off =  mUI.transform.FindChild("CanvasUI/NonBossUI/Item2Off").GetComponent<Image>();

		mKeyTrans1 = mEndGameCanvas.transform.FindChild("EndGameScreen/KeyTweenTarget1");
		mKeyTrans2 = mEndGameCanvas.transform.FindChild("EndGameScreen/KeyTweenTarget2");

		mRestartButton = mEndGameCanvas.transform.FindChild("EndGameScreen/Restart");
		mContinueButton = mEndGameCanvas.transform.FindChild("EndGameScreen/View Map");

		mUICG = mUI.transform.FindChild("CanvasUI").GetComponent<CanvasGroup>();
		mUIMapCG = mUI.transform.FindChild("CanvasUIMap").GetComponent<CanvasGroup>();

		// Tapping the snack counter toggles the whole HUD's alpha through HideHud.
		InventoryManager.instance.mScoobySnackUIGO.GetComponent<Button>().onClick.AddListener(() => HideHud(mUICG));

		InventoryManager.instance.mMapButton = mUI.transform.FindChild("CanvasUIMap/Map").gameObject;
		InventoryManager.instance.mArrowImage = mUI.transform.FindChild("CanvasUIMap/MapArrow").gameObject;

        InventoryManager.instance.mJoyStickArrowImage = mUI.transform.FindChild("CanvasUI/JoystickArrow").gameObject;
        InventoryManager.instance.mBuildArrowImage = mUI.transform.FindChild("CanvasUI/BuildArrow").gameObject;

		InventoryManager.instance.mMapButton.GetComponent<Button>().onClick.AddListener(() =>
		{
			ToggleMap();
		});

		InventoryManager.instance.mNewspaper = mUI.transform.FindChild("CanvasUINewspaper/ImageNewspaper").gameObject.GetComponent<Newspaper>();
		InventoryManager.instance.mNewspaper.gameObject.SetActive(false);
		

		// The end screen's map button and the pause menu's home button both lead to mLevelSelect.
		mEndGameCanvas.transform.FindChild("EndGameScreen/View Map").GetComponent<Button>().onClick.AddListener(() => mLevelSelect());
		mEndGameCanvas.transform.FindChild("EndGameScreen/Restart").GetComponent<Button>().onClick.AddListener(() => mRestartLevel());

		// The in-game pause button passes true to show the pause canvas; the menu's Play button
		// passes false, which only matters when it pauses.
		mPauseCanvas.transform.FindChild("Play").GetComponent<Button>().onClick.AddListener(() => mPauseGame(false));
		mPauseCanvas.transform.FindChild("Home").GetComponent<Button>().onClick.AddListener(() => mLevelSelect());

		InventoryManager.instance.mPauseBtn = mUI.transform.FindChild("CanvasUI/PauseButton").gameObject;
		InventoryManager.instance.mPauseBtn.GetComponent<Button>().onClick.AddListener(() => mPauseGame(true));
		// Activated only after every lookup above, since FindChild also finds inactive children.
		mUI.SetActive(true);

		// The map camera is a child of the follow camera and starts disabled; ToggleMap moves it
		// between the follow camera and the scene object named "ZoomedOutPosition".
		mMapCamera = Camera2DFollow.instance.transform.FindChild("MapCamera").gameObject;
		mMapCameraPos = GameObject.Find("ZoomedOutPosition").transform;

		InventoryManager.instance.mEndGameIcon1 = mEndGameCanvas.transform.FindChild("EndGameScreen/Item1/Icon").GetComponent<Image>();
		InventoryManager.instance.mEndGameIcon2 = mEndGameCanvas.transform.FindChild("EndGameScreen/Item2/Icon").GetComponent<Image>();

		mEndGameMask = Camera2DFollow.instance.transform.FindChild("EndGameMask").gameObject;

		mEndGameBlackScreen = Camera2DFollow.instance.transform.FindChild("EndGameBlackScreen").gameObject;

		mTutorialCG = mUI.transform.FindChild("CanvasTutorial").GetComponent<CanvasGroup>();
		InventoryManager.instance.mTutorialBox = mUI.transform.FindChild("CanvasTutorial/Tutorial").gameObject;
		InventoryManager.instance.mTutorialText = mUI.transform.FindChild("CanvasTutorial/Tutorial/TutorialBox/Text").GetComponent<Text>();
		InventoryManager.instance.mTutorialX = mUI.transform.FindChild("CanvasTutorial/Tutorial/TutorialBox/Text/X").gameObject;
		InventoryManager.instance.mTutorialX.GetComponent<Button>().onClick.AddListener(() => InventoryManager.instance.HideTutorialText());
		InventoryManager.instance.mKeyCanvas = mUI.transform.FindChild("CanvasKey").gameObject;
		InventoryManager.instance.mKeyPopUpImage = InventoryManager.instance.mKeyCanvas.transform.GetChild(0).FindChild("Image").GetComponent<Image>();
		InventoryManager.instance.mKeyCanvas.transform.GetChild(0).FindChild("X").GetComponent<Button>().onClick.AddListener(() => InventoryManager.instance.CloseKeyPopUp());
		InventoryManager.instance.mGoldenKey.GetComponent<Button>().onClick.AddListener(() => InventoryManager.instance.ShowKeyPopUp());

		InventoryManager.instance.mMugShot = mEndGameCanvas.transform.FindChild("EndGameScreen/Mask/BossMugShot").GetComponent<Image>();

		mBarsGO = mEndGameCanvas.transform.FindChild("EndGameScreen/Mask/Bars").gameObject;

		InventoryManager.instance.mNonBossUICG = mUI.transform.FindChild("CanvasUI/NonBossUI").GetComponent<CanvasGroup>();
		InventoryManager.instance.mTutorialAnim = mUI.transform.FindChild("CanvasUI_controlsTut").GetComponent<Animator>();

		mMuteButton = mUI.transform.FindChild("CanvasPause/Audio").gameObject;

		//Determine if sounds should be enabled or disabled
		mMuteButton.GetComponent<Button>().onClick.AddListener(() => ToggleSound());
		// GetInt returns 0 for a missing key, so with no saved setting the game starts with sound
		// on.
		if(PlayerPrefs.GetInt("Mute") == 1)
        {
			AudioListener.volume = 0;
			mMuteButton.GetComponent<Image>().sprite = mAudioOff;
		}
        else
        {
			AudioListener.volume = 1;
			mMuteButton.GetComponent<Image>().sprite = mAudioOn;
		}
    }
	/// <summary>
	/// Flips the saved "Mute" flag between 0 and 1 and applies it to the listener volume, every
	/// AudioSource and the mute button sprite.
	/// </summary>
	private void ToggleSound()
    {
		if(PlayerPrefs.GetInt("Mute") == 0)
        {
			AudioListener.volume = 0;
			PlayerPrefs.SetInt("Mute",1);
			mMuteButton.GetComponent<Image>().sprite = mAudioOff;
			// FindObjectsOfType returns only active objects, so the hazards in CheckPointManager's
			// list are switched separately below, where a hazard without an AudioSource is
			// skipped.
			AudioSource[] audioSources = GameObject.FindObjectsOfType<AudioSource>();
			for (int i = 0; i < audioSources.Length; i++)
            {
				audioSources[i].enabled = false;
			}

			for (int i = 0; i < CheckPointManager.instance.mHazards.Count; i++)
            {
                if (CheckPointManager.instance.mHazards[i].GetComponent<AudioSource>())
                {
                    CheckPointManager.instance.mHazards[i].GetComponent<AudioSource>().enabled = false;
                }
			}
		}
        else
        {
            AudioSource[] audioSources = GameObject.FindObjectsOfType<AudioSource>();
            for (int i = 0; i < audioSources.Length; i++)
            {
                audioSources[i].enabled = true;
            }
            
            for(int i = 0; i< CheckPointManager.instance.mHazards.Count; i++)
            {
                if(CheckPointManager.instance.mHazards[i].GetComponent<AudioSource>())
                {
                    CheckPointManager.instance.mHazards[i].GetComponent<AudioSource>().enabled = true;
                }
            }
			AudioListener.volume = 1;
			PlayerPrefs.SetInt("Mute",0);
			mMuteButton.GetComponent<Image>().sprite = mAudioOn;
		}
	}

    // Check if the player needs to be reset
    void Update()
	{
		// The respawn starts once the follow camera, frozen in place by KillPlayer, is more than
		// 25 units to the right of the character; for example a camera at x 40 and a character at
		// x 14 give 26, so resetPlayer runs.
		if(mGameOver)
        {
			if(Camera2DFollow.instance.transform.position.x - character.transform.position.x > 25)
            {
				resetPlayer();
			}
		}

		// After KillPlayer's upward push the body falls back; when it passes below the height
		// recorded at death it turns kinematic so it stops there.
		if(mGameOver)
        {
			if(character.transform.position.y < mSuddenDeathHeight && !character.rb.isKinematic)
            {
				character.rb.isKinematic = true;
			}
		}
    }
	
	// Whilst dying, make player temporarily invincible, take away their control and knock them back.
	public void KillPlayer()
    {
		// Records the height used by Update; the force below lifts the body above it first.
		mSuddenDeathHeight = instance.character.transform.position.y;

		// Set to -1 for the death sequence; givePlayerControl sets it back to 0.
		instance.mScooby.GetComponent<Scooby>().mScaredJumps = -1;

		// A single upward push of 1200 along y, with no sideways part.
		character.rb.AddForce(new Vector3(0f, 1f, 0f) * 1200f);
		// Higher camera depth renders later, so the follow camera's first child draws over cameras
		// of lower depth; resetPlayer sets -1.5 and givePlayerControl sets 5.
		Camera2DFollow.instance.transform.GetChild(0).GetComponent<Camera>().depth = 20f;
		mGameOver = true;
		// Stopping the follow leaves the camera where it is, which is what gives Update its
		// horizontal distance test.
		Camera2DFollow.instance.enabled = false;
		mScooby.GetComponent<Animator>().SetTrigger("Lose");
		character.rb.isKinematic = false;
        character.mHitBackTimer = 0;
		character.mInvincibleTimer = 1.5f;
		// With the collider off, the character falls through level geometry after the push.
		character.GetComponent<PolygonCollider2D>().enabled = false;
		character.animator.SetFloat("Speed", 0);
		character.rb.velocity = Vector2.zero;
        Platformer2DUserControl.playerHasControl = false;
        character.animator.SetTrigger("Lose");
        mScooby.GetComponent<Animator>().SetTrigger("Lose");
        CheckPointManager.instance.SaveData();
        // No door is passed, so the wipe only closes; the reopening comes later from resetPlayer.
        WipeScreen();
	}

	// User can see where they are on the map
	public void ToggleMap()
    {
		// The enabled state of the map camera tells which way to toggle: enabled means the map is
		// open and is being closed.
		if(mMapCamera.GetComponent<Camera>().enabled)
        {
			mUICG.interactable = true;
			InventoryManager.instance.HideTutorialText();
            InventoryManager.instance.mArrowImage.gameObject.SetActive(false);

			// Slides the map camera to local (1000,0,0) and runs resumeGame when done;
			// ignoretimescale lets the tween run while Time.timeScale is still 0.
			iTween.MoveTo(mMapCamera, iTween.Hash("position", new Vector3(1000,0,0), "islocal", true, "time", 1, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "resumeGame", "ignoretimescale", true, "oncompletetarget", this.gameObject));
			instance.character.transform.FindChild("Icon").gameObject.SetActive(false);		
		}
        else
        {
			// Freezes gameplay while the map is open; resumeGame sets the scale back to 1.
			Time.timeScale = 0;
            if (iTween.Count(InventoryManager.instance.mMapButton) > 0)
                iTween.Stop(InventoryManager.instance.mMapButton);

            mMapCamera.GetComponent<Camera>().enabled = true;
			Camera2DFollow.instance.GetComponent<Camera>().enabled = false;

			// HideHud toggles alpha, so these three calls hide the canvases here and the matching
			// three in resumeGame show them again, as long as the two run in pairs.
			HideHud(mUICG);
			HideHud(mTutorialCG);
			HideHud(InventoryManager.instance.mTutorialAnim.GetComponent<CanvasGroup>());

			SoundManager.instance.PlayClip(SoundManager.instance.m_PopUp, 1f);

			mUICG.interactable = false;

			// ignoretimescale is needed here too because the time scale was just set to 0; the
			// character icon only appears once the camera arrives.
			iTween.MoveTo(mMapCamera, iTween.Hash("position", mMapCameraPos, "islocal", false, "time", 1, "ignoretimescale",true,"easetype", iTween.EaseType.easeOutQuad, "oncomplete", "turnIconsOn", "oncompletetarget", this.gameObject));
		}
	}

	private void turnIconsOn()
    {
		instance.character.transform.FindChild("Icon").gameObject.SetActive(true);
	}

	/// <summary>
	/// Runs when the closing tween ends: it swaps back to the follow camera, restores the HUD and
	/// restarts time.
	/// </summary>
	private void resumeGame()
    {
		mMapCamera.GetComponent<Camera>().enabled = false;
		Camera2DFollow.instance.GetComponent<Camera>().enabled = true;
		HideHud(mUICG);
		HideHud(mTutorialCG);
		HideHud(InventoryManager.instance.mTutorialAnim.GetComponent<CanvasGroup>());
		mUICG.interactable = true;
		Time.timeScale = 1;
	}

	// Wipe screen mask, scaled to close or open the curtains
	private void closeCurtains(float _scale)
    {
		mEndGameMask.transform.localScale = new Vector3 (_scale, 1, _scale);
		// Both branches move the mask's y to the camera target's current y and keep its x and z.
		if(Camera2DFollow.instance.target == instance.character.transform)
        {
			mEndGameMask.transform.position = new Vector3(mEndGameMask.transform.position.x, Camera2DFollow.instance.target.position.y, mEndGameMask.transform.position.z);
		}
        else
        {
			mEndGameMask.transform.position = new Vector3(mEndGameMask.transform.position.x, Camera2DFollow.instance.target.position.y, mEndGameMask.transform.position.z);
		}
	}

    // Fade the screen in and out
	private void fadeAlpha (float _alpha)
    {
		Color colorTemp = Color.black;
		colorTemp.a = _alpha;
		mFade.color = colorTemp;
	}

    // Spawn the player in
	private void spawnPlayer()
    {
		GameObject myPlayer;
		// A value outside the four named characters also falls back to Shaggy.
		if(mCurrentCharacter == Char.Shaggy)
        {
			myPlayer = mShaggyPrefab;
		}
        else if(mCurrentCharacter == Char.Fred)
        {
			myPlayer = mFredPrefab;
		}
        else if(mCurrentCharacter == Char.Velma)
        {
			myPlayer = mVelmaPrefab;
		}
        else if(mCurrentCharacter == Char.Daphne)
        {
			myPlayer = mDaphnePrefab;
		}
        else
        {
			myPlayer = mShaggyPrefab;
		}

		// Makes a new character only when the container is empty; a character already placed under
		// the container is reused as is.
		if(player.transform.childCount == 0)
        {
			GameObject newCharacter = Instantiate(myPlayer, Vector3.zero, transform.rotation) as GameObject;
			newCharacter.transform.parent = player.transform;
			newCharacter.transform.localPosition = Vector3.zero;

			// Unity names an instantiated copy with a "(Clone)" suffix, which is seven characters
			// long; this removes it so the object keeps the prefab's name.
			newCharacter.name = newCharacter.name.Substring(0, newCharacter.name.Length - 7); 

			character = newCharacter.GetComponent<Character>();
			character.GetComponent<SkeletonRenderer>().Reset();
		}
        else
        {
			character = player.transform.GetChild(0).GetComponent<Character>();
		}
	}

    // Put Player back at their checkpoint after falling
	private void resetPlayer()
    {
		// Cleared first so Update does not call this again on the next frame.
		mGameOver = false;

		character.transform.position = mPlayerSpawnPosition;
		// Moves the follow camera's first child behind cameras of higher depth while the curtains
		// reopen; givePlayerControl raises it to 5.
		Camera2DFollow.instance.transform.GetChild(0).GetComponent<Camera>().depth = -1.5f;
		character.rb.isKinematic = false;
		character.animator.SetTrigger("Restart");
		character.rb.velocity = Vector2.zero;
		character.facingRight = true;
		character.transform.localScale = Vector3.one;

		character.GetComponent<PolygonCollider2D>().enabled = true;
		// A low gravity for the reopening; givePlayerControl sets 3 once control returns.
		character.rb.gravityScale = 0.25f;

		Camera2DFollow.instance.enabled = true;
		Camera2DFollow.instance.mBossRoom = false;
		Camera2DFollow.instance.target = character.transform;
		Camera2DFollow.instance.damping = 0.1f;

        InventoryManager.instance.mNonBossUICG.alpha = 1;
		// Detaches the character's container from any parent it gained, so it no longer moves with
		// that parent.
		character.transform.parent.parent = null;
		player.SetActive(true);

        // Reset player's HP
		character.mHealth = 100f;
        InventoryManager.instance.mHealthPortrait.sprite = character.mHealthSprites[0];

        // Reset in game values to last save point and turn on Enemies, respawn Traps and Collectible Golden Treasures
        CheckPointManager.instance.TurnOnEnemies();
        CheckPointManager.instance.TurnOnCollectibles(false);

        InventoryManager.instance.ResetUI();

        SoundManager.instance.PlayGameMusic();
        SoundManager.instance.PlayClipDelayed(1f, SoundManager.instance.m_CircleWipeOpen, 0.5f);

        // Open the curtains again
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 100, "delay", 1, "time", 2f, "easetype", iTween.EaseType.easeInQuad, "onupdatetarget", this.gameObject, "onupdate", "closeCurtains", "oncomplete", "givePlayerControl", "oncompletetarget", this.gameObject));

		// Puts each elevator's box collider, or its polygon collider when there is no box, back to
		// solid rather than trigger.
		foreach(Elevator elevator in FindObjectsOfType<Elevator>())
        {
			if(elevator.GetComponent<BoxCollider2D>())
            {
				elevator.GetComponent<BoxCollider2D>().isTrigger = false;
			}
            else if(elevator.GetComponent<PolygonCollider2D>())
            {
				elevator.GetComponent<PolygonCollider2D>().isTrigger = false;
			}
		}
	}

    // End of Level wipe, closing in on the target position
	public void EndLevelWipeScreen(Vector3 targetPos)
    {
		HideHud(mUICG);
		HideHud(mUIMapCG);
		mEndGameMask.gameObject.SetActive(true);
		mEndGameBlackScreen.gameObject.SetActive(true);

		// The point goes through screen space so the mask, seen by the wipe camera, lands over the
		// spot the main camera shows.
		Vector3 targetScreenPos = Camera.main.WorldToScreenPoint(targetPos);
		Vector3 worldPosition = Camera.main.transform.FindChild("WipeCamera").GetComponent<Camera>().ScreenToWorldPoint(targetScreenPos);

		mEndGameMask.transform.position = worldPosition;
		// Keeps the x and y just set and fixes the local depth at 5.
		mEndGameMask.transform.localPosition = new Vector3(mEndGameMask.transform.localPosition.x, mEndGameMask.transform.localPosition.y, 5);

		SoundManager.instance.PlayClip(SoundManager.instance.m_CircleWipeClose);

        // Shrinks from 100 to 10 over 1.25 s; the second tween waits until 3 s and then closes
        // from 10 to 0 by 4.25 s, so a small circle stays on the target for about 1.75 s.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 100, "to", 10f, "time", 1.25f, "easetype", iTween.EaseType.easeOutQuad, "onupdatetarget", this.gameObject, "onupdate", "closeCurtains"));
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 10, "to", 0f, "delay", 3, "time", 1.25f, "easetype", iTween.EaseType.easeOutQuad, "onupdatetarget", this.gameObject, "onupdate", "closeCurtains"));
    }

    // Restart level wipe
	public void WipeScreen(Door _door = null)
    {
		HideHud(mUICG);
		HideHud(mUIMapCG);
		mEndGameMask.gameObject.SetActive(true);
		mEndGameBlackScreen.gameObject.SetActive(true);

		Vector3 targetScreenPos = Camera.main.WorldToScreenPoint(character.transform.position);
		Vector3 worldPosition = Camera.main.transform.FindChild("WipeCamera").GetComponent<Camera>().ScreenToWorldPoint(targetScreenPos);
	
		mEndGameMask.transform.position = worldPosition;
		mEndGameMask.transform.localPosition = new Vector3(mEndGameMask.transform.localPosition.x, mEndGameMask.transform.localPosition.y, 5);

		SoundManager.instance.PlayClipDelayed(0.25f, SoundManager.instance.m_CircleWipeClose, 0.3f);

		// Unity objects test false when null or destroyed, so a destroyed door takes the branch
		// with no reopening.
		if(!_door)
        {
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 100, "to", 0f, "time", 1.25f, "easetype", iTween.EaseType.easeOutQuad, "onupdatetarget", this.gameObject, "onupdate", "closeCurtains"));
		}
        else
        {
            // Closes a little faster, in 1 s, then passes the door on to closeDoor.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 100, "to", 0f, "time", 1f, "easetype", iTween.EaseType.easeOutQuad, "onupdatetarget", this.gameObject, "onupdate", "closeCurtains", "oncomplete", "closeDoor", "oncompletetarget", this.gameObject, "oncompleteparams", _door));
		}
	}

	/// <summary>
	/// With the screen fully covered, lets the character finish with the door, then reopens the
	/// mask from 0 to 100 after 0.5 s, in step with the delayed open sound.
	/// </summary>
	private void closeDoor(Door _door)
    {
        instance.character.closeDoor(_door);
		SoundManager.instance.PlayClipDelayed(0.5f, SoundManager.instance.m_CircleWipeOpen, 0.5f);
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", 100, "delay", 0.5f, "time", 1f, "easetype", iTween.EaseType.easeInQuad, "onupdatetarget", this.gameObject, "onupdate", "closeCurtains", "oncomplete", "givePlayerControl", "oncompletetarget", this.gameObject));
	}

	/// <summary>
	/// Final step of both reopenings: it undoes what the death and door sequences turned off and
	/// hides the wipe objects.
	/// </summary>
	private void givePlayerControl()
    {
		Camera2DFollow.instance.damping = 0.1f;
		Platformer2DUserControl.playerHasControl = true;
		mScooby.GetComponent<Scooby>().mScaredJumps = 0;
		mEndGameMask.gameObject.SetActive(false);
		mEndGameBlackScreen.gameObject.SetActive(false);
		character.rb.isKinematic = false;
		character.rb.gravityScale = 3f;
		Camera2DFollow.instance.transform.GetChild(0).GetComponent<Camera>().depth = 5f;
		instance.character.mOpeningDoor = false;
		// These toggles restore the HUD canvases hidden by the wipe, which depends on their alpha
		// still being 0 at this point.
		HideHud(mUICG);
		HideHud(mUIMapCG);
	}

    // Reload the current level
	public void mRestartLevel()
    {
        // Saves checkpoint data before the current scene is reloaded through Fade.
        CheckPointManager.instance.SaveData();
		Fade.instance.FadeAndLoad(Application.loadedLevelName, 0f, true);
        Platformer2DUserControl.playerHasControl = true;
    }

    // Load the map level
	public void mLevelSelect()
    {
		//reset the timescale from any level and load the map level
		Time.timeScale = 1;
        CheckPointManager.instance.SaveData();
        Platformer2DUserControl.playerHasControl = true;

        if(mBeatLevel5Boss)
        {
            Fade.instance.FadeAndLoad("Credits", 0f, true);
        }
        else 
        {
            Fade.instance.FadeAndLoad("Map", 0f, true);
        }
	}

    // Show the end of level screen
	public void mEndGameScreen()
    {
        // Log Analytics event
        if (Fade.instance && Fade.instance.mAnalytics)
        {
            // Most scenes log their own name; on "Level5" one of two fixed labels is logged
            // instead, chosen by mBeatLevel5Boss.
            if (Application.loadedLevelName != "Level5")
            {
                if (Fade.instance && Fade.instance.mAnalytics)
                {
                    Fade.instance.mAnalytics.LogEvent("Victory", "Boss Defeated", Application.loadedLevelName, 1);
                }
            }
            else
            {
                // If last boss
                if (mBeatLevel5Boss)
                {
                    if (Fade.instance && Fade.instance.mAnalytics)
                    {
                        Fade.instance.mAnalytics.LogEvent("Victory", "Boss Defeated", "Black Knight", 1);
                    }
                }
                else
                {
                    if (Fade.instance && Fade.instance.mAnalytics)
                    {
                        Fade.instance.mAnalytics.LogEvent("Victory", "Boss Defeated", "Dracula", 1);
                    }
                }
            }
        }
        SoundManager.instance.PlayGameMusic();

        // Input stays off for the rest of the end sequence; mLevelSelect and mRestartLevel turn it
        // back on.
        Platformer2DUserControl.playerHasControl = false;
        mEndGameCanvas.SetActive(true);
		mEndGame = true;
		InventoryManager.instance.mEndGameIcon1.sprite = InventoryManager.instance.mTreasureItem1GO.GetComponent<Collectible>().mItemSprite;
		InventoryManager.instance.mEndGameIcon2.sprite = InventoryManager.instance.mTreasureItem2GO.GetComponent<Collectible>().mItemSprite;
		// Both buttons start at zero scale, and RevealTreasures later scales them to full size.
		mRestartButton.localScale = Vector3.zero;
		mContinueButton.localScale = Vector3.zero;

		// After a 6 s delay the screen panel moves in with an elastic ease; the fanfare plays as
		// it starts and shutBars follows when it stops.
		iTween.MoveTo(mEndGameCanvas.transform.GetChild(0).gameObject, iTween.Hash("position", Vector3.zero, "time", 1, "delay", 6, "easetype", iTween.EaseType.easeOutElastic, "islocal", true ,"onstart", "playFanfare", "onstarttarget", this.gameObject, "oncomplete", "shutBars", "oncompletetarget", this.gameObject));
		// A level not yet marked completed gets its ShowKeyAnimation flag set to 1, otherwise 0;
		// for a scene named "Level2" the keys are "Level2Completed" and "Level2ShowKeyAnimation".
		if(PlayerPrefs.GetInt( Application.loadedLevelName + "Completed") != 1)
        {
			PlayerPrefs.SetInt(Application.loadedLevelName + "ShowKeyAnimation", 1);
		}
        else
        {
			PlayerPrefs.SetInt(Application.loadedLevelName + "ShowKeyAnimation", 0);
		}
	}

    // Play the fanfare
	private void playFanfare()
    {
		SoundManager.instance.PlayClip(SoundManager.instance.m_FanFare);
	}

    // Close the jail bars with their sounds
	private void shutBars()
    {
		// Slides the bars to local x -74 and keeps their y; totalSnacks runs when they arrive.
		iTween.MoveTo(mBarsGO, iTween.Hash("position", new Vector3(-74,mBarsGO.transform.localPosition.y, 0), "time", 1, "delay", 0.2f, "easetype", iTween.EaseType.easeInQuad, "islocal", true, "oncomplete", "totalSnacks", "oncompletetarget", this.gameObject));

		SoundManager.instance.PlayClip(SoundManager.instance.m_JailDoorsClosing);
		SoundManager.instance.PlayClipDelayed(1f, SoundManager.instance.m_JailDoorsClosed);
	}

	private void totalSnacks()
    {
		// Gold snacks are totalled before regular ones.
		InventoryManager.instance.TotalGoldSnacks();
		InventoryManager.instance.TotalScoobySnacks();
	}

    // Golden Treasure Gets revealed!
	public void RevealTreasures()
    {
		// Icons fade to white one after another for each treasure collected, then both buttons
		// grow: with both treasures at 0.25 s and 1.5 s and buttons at 2.5 s, with one at 0.25 s
		// and buttons at 1.5 s, with none just the buttons at 0.25 s.
		if(InventoryManager.instance.mTreasureItem1Collected && InventoryManager.instance.mTreasureItem2Collected)
        {
			iTween.ColorTo(InventoryManager.instance.mEndGameIcon1.gameObject, iTween.Hash("color", Color.white, "time", 1, "delay", 0.25f));
			iTween.ColorTo(InventoryManager.instance.mEndGameIcon2.gameObject, iTween.Hash("color", Color.white, "time", 1, "delay", 1.5f));

			SoundManager.instance.PlayClipDelayed(0.25f, SoundManager.instance.m_Treasure);
			SoundManager.instance.PlayClipDelayed(1.5f, SoundManager.instance.m_Treasure);

			iTween.ScaleTo(mContinueButton.gameObject, iTween.Hash("scale",Vector3.one,"time", 1, "delay", 2.5f, "easetype", iTween.EaseType.easeOutElastic));
			iTween.ScaleTo(mRestartButton.gameObject, iTween.Hash("scale",Vector3.one,"time", 1, "delay", 2.5f, "easetype", iTween.EaseType.easeOutElastic));

			SoundManager.instance.PlayClipDelayed(2.5f, SoundManager.instance.m_ButtonScale);
		}
        else if(InventoryManager.instance.mTreasureItem2Collected)
        {
			iTween.ColorTo(InventoryManager.instance.mEndGameIcon2.gameObject, iTween.Hash("color", Color.white, "time", 1, "delay", 0.25f));

			SoundManager.instance.PlayClipDelayed(0.25f, SoundManager.instance.m_Treasure);
			iTween.ScaleTo(mContinueButton.gameObject, iTween.Hash("scale",Vector3.one,"time", 1, "delay", 1.5f, "easetype", iTween.EaseType.easeOutElastic));

			SoundManager.instance.PlayClipDelayed(1.5f, SoundManager.instance.m_ButtonScale);
			iTween.ScaleTo(mRestartButton.gameObject, iTween.Hash("scale",Vector3.one,"time", 1, "delay", 1.5f, "easetype", iTween.EaseType.easeOutElastic));
		}
        else if(InventoryManager.instance.mTreasureItem1Collected)
        {
			iTween.ColorTo(InventoryManager.instance.mEndGameIcon1.gameObject, iTween.Hash("color", Color.white, "time", 1, "delay", 0.25f));

			SoundManager.instance.PlayClipDelayed(0.25f, SoundManager.instance.m_Treasure);
			iTween.ScaleTo(mContinueButton.gameObject, iTween.Hash("scale",Vector3.one,"time", 1, "delay", 1.5f, "easetype", iTween.EaseType.easeOutElastic));
			iTween.ScaleTo(mRestartButton.gameObject, iTween.Hash("scale",Vector3.one,"time", 1, "delay", 1.5f, "easetype", iTween.EaseType.easeOutElastic));

			SoundManager.instance.PlayClipDelayed(1.5f, SoundManager.instance.m_ButtonScale);
		}
        else
        {
			iTween.ScaleTo(mContinueButton.gameObject, iTween.Hash("scale",Vector3.one,"time", 1, "delay", 0.25f, "easetype", iTween.EaseType.easeOutElastic));

			SoundManager.instance.PlayClipDelayed(0.25f, SoundManager.instance.m_ButtonScale);
			iTween.ScaleTo(mRestartButton.gameObject, iTween.Hash("scale",Vector3.one,"time", 1, "delay", 0.25f, "easetype", iTween.EaseType.easeOutElastic));
		}
	}

	/// <summary>
	/// Each call flips the pause state; showCanvas only matters when pausing, so a call meant to
	/// pause without the canvas, made while already paused, still unpauses and hides the canvas.
	/// </summary>
	public void mPauseGame(bool showCanvas)
    {
		if(mIsPaused)
        {
			mIsPaused = false;
			Time.timeScale = 1;

			SoundManager.instance.PlayClip(SoundManager.instance.m_PopDown, 1f);
			mPauseCanvas.SetActive(false);
		}
        else
        {
			mIsPaused = true;
			Time.timeScale = 0;

			SoundManager.instance.PlayClip(SoundManager.instance.m_PopUp,1f);
			if(showCanvas)
            {
				mPauseCanvas.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Despite the name this toggles: alpha exactly 1 becomes 0 and any other value becomes 1, so
	/// an alpha of 0.5 goes to 1.
	/// </summary>
	public void HideHud(CanvasGroup _cg)
    {
		if(_cg.alpha == 1)
        {
			_cg.alpha = 0;
		}
        else
        {
			_cg.alpha = 1;
		}
	}
}
