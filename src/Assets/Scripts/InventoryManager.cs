using UnityEngine;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour {
	public static InventoryManager instance;
	public int mScoobySnacksCollected;									//track of how many scooby snacks collected
	public int mGoldenScoobySnacksCollected;							//track of how many golden scooby snacks collected
	public bool mAllScoobySnacksCollected;								//bool to track if all scooby snacks are collected
	public bool mAllGoldenScoobySnacksCollected;						//bool to track if all golden scooby snacks are collected
	public bool mBossKeyCollected;										//bool to track if boss key collected
	public bool mDraculaKeyPartCollected;								//bool to track if level5(dracula) key part is collected
	public bool mTreasureKey1Collected;									//bool to track if treasure key1 is collected
	public bool mTreasureKey2Collected;									//bool to track if treasure key2 is collected
	public bool mTreasureItem1Collected;								//bool to track if Treasure Item1(jewel) is collected
	public bool mTreasureItem2Collected;								//bool to track if Treasure Item2(weapon) is collected
	public GameObject mScoobySnackUIGO;									//going to store a ref to the UI scooby snack icon
	public Text mScoobySnacksLabel;										//going to store a ref to the UI scooby snacks label
	public GameObject mGoldenScoobySnackUIGO;							//going to store a ref to the UI golden scooby snack icon
	public Text mGoldenScoobySnacksLabel;								//going to store a ref to the UI golden scooby snacks label
	public Text mGoldenSnacksEndLabel;									//going to store a ref to the UI golden snacks end label
	public Text mSnacksEndLabel;										//going to store a ref to the UI scooby snacks end label
	public GameObject mPauseBtn;										//going to store the pause btn
	public GameObject mTutorialBox;										//going to store a ref to the UI tutorial text box
	public Newspaper mNewspaper;										//going to store a ref to the Newspaper script
	public Text mTutorialText;											//going to store a ref to the UI tutorial text label
	public GameObject mTutorialX;										//going to store a ref to the UI tutorial close button
	public Image mGoldenKey;											//going to store a ref to the UI Golden Key image
	public Image mTreasureItem1On;										//going to store a ref to the UI Treasure1 image...On is for the lit image
	public Image mTreasureItem1Off;										//going to store a ref to the UI Treasure1 image...Off...is for the foggy image to help fillin the icon
	public Image mTreasureItem2On;										//going to store a ref to the UI Treasure2 image...On is for the lit image
	public Image mTreasureItem2Off;										//going to store a ref to the UI Treasure2 image...Off...is for the foggy image to help fillin the icon
	public Image mHealthFill;											//going to refrence the health fill icon ui image
	public Image mHealthPortrait;										//going to store the character portrait UI Image
	public Image mHealthPortraitBackground;								//going to store the background UI Image for the current character
	public Image mFade;													//going to store a ref to the UI Fade image
	public GameObject mMapButton;										//going to store a ref to the map button
	public GameObject mArrowImage;										//going to store a ref to the arrow image
	public GameObject mJoyStickArrowImage;                              //going to store a ref to the joystick image that will show if we go back to Level1 for first time
	public GameObject mBuildArrowImage;                                 //going to store a ref to the Build Arrow image
	public Color mGreen;												//for the Healthbar when over half health
	public Color mYellow;												//for the Healthbar when at half health and 1/4 of bar
	public Color mOrange;												//for the Healthbar when at 1/4 health
	public Color mRed;													//for the Healthbar when at 1/8 health
	public Color mShaggyColor;                                          //stores the background color when Shaggy is active
	public Color mFredColor;                                            //stores the background color when Fred is active
	public Color mVelmaColor;                                           //stores the background color when Velma is active
	public Color mDaphneColor;                                          //stores the background color when Daphne is active
	public Color mItemNotCollectedColor;								//holds the color that the treasure items will start, we are wanting to see the unlit fogged out image first
	public GameObject mTreasureItem1GO;                                 //going to store ref to the Treasure item1 that will need to be shown
	public GameObject mTreasureItem2GO;                                 //going to store ref to the Treasure item2 that will need to be shown
	public CanvasGroup mNonBossUICG;                                    //going to store a ref to the canvasGroup on the NonBossUI's Canvas
	public Image mEndGameIcon1;                                         //going to store a ref to the newspaper icon we move to the endgame panel
	public Image mEndGameIcon2;                                         //going to store a ref to the newspaper icon we move to the endgame panel
    public Image mMugShot;                                              //going to store ref to thumbnail to move to endpanel
    public Color mNewsPaperNotCollectedColor;                           //holds the color that the key piece will start, we are wanting to see the unlit fogged out image first
	public GameObject mInGameKeyPrefab;									//stores a ref to the Ingame Key Prefab(so we can instantiate and receive the key!
	public GameObject mKeyCanvas;                                       //going to store the reference to the keyCanvas...weird name but there is an inner gameObject here that we will be careful of
	public Image mKeyPopUpImage;                                        //holds the reference to the image component for the image that is gonna pop up when we get a key
	public GameObject mKeyInstance;                                     //going to store an instance of the inGameKey
	public bool mJoystickArrowMoving;                                   //variable that let's us know if we are spinning the arrow
	public ParticleSystem mKeyParticle;                                 //going to store the key particle from the key prefab
	public Animator mTutorialAnim;                                      //going to store ref to TutorialAnimation for the Joystick to show on mobile devices
    private bool tutorialTextOpen;                                      //flag to know if tutorial text is open
    private bool keyPopupOpen;                                          //flag to know if key popup is open
    
    void Awake()
    {
        // Other scripts reach this through instance. It is set in Awake so it is ready before any
        // Start runs in the scene.
        instance = this;						

		//-- this sets the bar colors
		mGreen = Color.green;								
		mYellow = Color.yellow;					
		mOrange = new Color( 1.0f, 0.5f, 0.0f, 1.0f );
		mRed = Color.red;

        mShaggyColor = new Color(0.46484375f, 0.14453125f, 0.1953125f, 1f);
        mFredColor = new Color(0.1328125f, 0.609375f, 0.78515625f, 1f);
        mVelmaColor = new Color(0.796875f, 0.17578125f, 0.17578125f, 1f);
        mDaphneColor = new Color(0.77734375f, 0.3203125f, 0.57421875f, 1f);

		//-- set the colors for the itemsCollected and the keyParts locations on the Screen
        mNewsPaperNotCollectedColor = new Color(1, 1, 1, 0);
    }

	//Use this for initialization
	void Start ()
    {
        // This is set in Start, so any Inspector value is replaced. With alpha 0, the "On" image
        // is fully transparent and only the fogged "Off" image shows.
        mItemNotCollectedColor = Color.white;								//this holds the generic color we will use for TreasureItems and the KeyPieces
        mItemNotCollectedColor.a = 0;                                           //not collected items start fully faded
		
        // This must run before the checks below, because it loads mTreasureItem1Collected and
        // mTreasureItem2Collected from PlayerPrefs. Without it, collected items would start
        // fogged.
        checkForTreasureKeys();												//check at Start if we have any treasure keys 
        
		//-- figure out which items we need to display for the treasure icons
		if (!mTreasureItem1Collected)										//if the treasure item1 isn't collected, we want it to start with the fogged out item!
		{
			mTreasureItem1On.color = mItemNotCollectedColor;				//set the treasure image to the default not collected color
		}
		else																//we are just going to turn it fully lit if we collected it at onStart
		{
			mTreasureItem1On.color = Color.white;				//set the treasure image to white...should look lit
		}
		
		if (!mTreasureItem2Collected)										//if the treasure item2 isn't collected, we want it to start with the fogged out item!
		{
			mTreasureItem2On.color = mItemNotCollectedColor;				//set the treasure image to the default not collected color
		}
		else
		{
			mTreasureItem2On.color = Color.white;				//set the treasure image to white...should look lit
		}
		
		if (mBossKeyCollected)												//if we started with the bosskey, set images back to normal
		{
			mGoldenKey.color = Color.white;							//we have the key so set the color back to white
		}

        // Any character other than Shaggy, Fred or Velma gets the Daphne color.
        if (GameShell.instance.mCurrentCharacter == GameShell.Char.Shaggy)                     //if Shaggy set the background panel's Color to be shaggy colored
            mHealthPortraitBackground.color = mShaggyColor;
        else if (GameShell.instance.mCurrentCharacter == GameShell.Char.Fred)             //if Fred set the background panel's Color to be fred colored
            mHealthPortraitBackground.color = mFredColor;
        else if (GameShell.instance.mCurrentCharacter == GameShell.Char.Velma)            //if Velma set the background panel's Color to be velma colored
            mHealthPortraitBackground.color = mVelmaColor;
        else                                        //else daphne
            mHealthPortraitBackground.color = mDaphneColor;

        for (int c = 0 ; c < CheckPointManager.instance.mCollectibles.Count;c ++)
        {
            // The enum name is cut at fixed offsets, so "Level2Item1".Substring(6,5) gives
            // "Item1". This relies on every onType name being at least 11 characters long; a
            // shorter name throws ArgumentOutOfRangeException here.
            if (CheckPointManager.instance.mCollectibles[c].onType.ToString().Substring(6,5) == "Item1")       //get back the right name
            {
                mTreasureItem1On.sprite = CheckPointManager.instance.mCollectibles[c].mItemSprite;
                mTreasureItem1Off.sprite = CheckPointManager.instance.mCollectibles[c].mOffSprite;      //set the fogged out item as well


                // Items already collected on an earlier run are hidden, so they do not appear in
                // the level again.
                if (mTreasureItem1Collected == true)        //if we collected let's take down the item that fell to the treasure chest...set it as not active!
                    CheckPointManager.instance.mCollectibles[c].gameObject.SetActive(false);
            }
            else if (CheckPointManager.instance.mCollectibles[c].onType.ToString().Substring(6,5) == "Item2")       //get back the right item
            {
                mTreasureItem2On.sprite = CheckPointManager.instance.mCollectibles[c].mItemSprite;
                mTreasureItem2Off.sprite = CheckPointManager.instance.mCollectibles[c].mOffSprite;      //set the fogged out item as well

                if (mTreasureItem2Collected == true)        //if we collected let's take down the item that fell to the treasure chest...set it as not active!
                    CheckPointManager.instance.mCollectibles[c].gameObject.SetActive(false);
            }
        }

        // Only mobile players on Level1 get the joystick arrow and tutorial animation.
        if (Application.isMobilePlatform && Application.loadedLevelName == "Level1")
        {
            mJoystickArrowMoving = true;                                        //if we have just started and we are on mobile and first level...we want to show the arrow for the joystick
            mTutorialAnim.gameObject.SetActive(true);
        }
	}
	
	//Update is called once per frame
	void Update ()
    {
        // Escape is also the Android back button. The three checks are independent, so one press
        // can close several open panels.
        if (Input.GetKeyDown(KeyCode.Escape))           //we are going to make it so that if we press backButton on Mobile we close tutorialpopup or read newspaper
        {
            if (tutorialTextOpen == true)
                HideTutorialText();

            if (keyPopupOpen == true)
                CloseKeyPopUp();

            if (mNewspaper.open == true)
                mNewspaper.Close();
        }
	}
    
	public void PulseMapButton()
	{
		//-- stop pulsing this, it can pulse for 10 seconds after the player gets it
		Invoke("checkForPulse", 10);
		
		mArrowImage.gameObject.SetActive(true);
        // The arrow's tween target is its current local position plus 50 on y. Resetting the
        // position first keeps repeated calls from raising the bounce higher each time.
        mArrowImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(266f, -234f);
		//-- move the arrow
		iTween.MoveTo(mArrowImage.gameObject, iTween.Hash("position", mArrowImage.transform.localPosition + new Vector3(0, 50, 0), "time", 0.5f, "islocal", true, "ignoretimescale", true, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.pingPong));
		
		//-- pulse the map button
		mMapButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		iTween.ScaleTo(mMapButton, iTween.Hash("scale", new Vector3(0.85f, 0.85f, 0.85f), "time", 0.25f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong, "ignoretimescale", true, "name", "PulseMapButton"));
	}
	
	/// <summary>
	/// Invoke finds this by name. Renaming it means updating the string in PulseMapButton.
	/// </summary>
	void checkForPulse()
	{
		//-- check to see if the map button is pulsing
		if (iTween.Count(mMapButton) > 0)
		{
            // iTween.Stop stops every tween on the map button, not only the one named
            // "PulseMapButton".
            iTween.Stop(mMapButton);
			mArrowImage.gameObject.SetActive(false);
			// Stopping mid-pulse can leave the scale anywhere between 0.8 and 0.85, so it is reset
			// to the resting 0.8.
			mMapButton.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		}
	}
	
	//-- show tutorial text
	public void ShowTutorialText(string _tag)		//will pass which button was pressed
	{
        tutorialTextOpen = true;
        GameManager.instance.mTutorialCG.alpha = 1;             //turn back on the tutorialButton
        // HideTutorialText does not turn the close button back on. It stays hidden until it is
        // re-enabled, as hideCollectible does.
        if (_tag == "bossDoorTutorial")         //no closing the popup now since we fail that way
            instance.mTutorialX.gameObject.SetActive(false);

        SoundManager.instance.PlayClip(SoundManager.instance.m_PopUp, 1f);
        mTutorialText.text = Language.Get(_tag);
        GameManager.instance.mUICG.interactable = false;                    //turn the ui off so that we can't interact
        // With timeScale at 0 the game pauses. The popup tween below sets ignoretimescale,
        // otherwise it would never move.
        Time.timeScale = 0;											//pause
        iTween.ScaleTo(mTutorialBox, iTween.Hash("scale", Vector3.one, "time", 0.2f,  "easetype", iTween.EaseType.easeOutQuad, "ignoretimescale", true, "islocal", true));
	}
	
	//-- close the tutorial popup
	public void HideTutorialText()
	{
        tutorialTextOpen = false;
        SoundManager.instance.PlayClip(SoundManager.instance.m_PopDown, 1f);
        GameManager.instance.mUICG.interactable = true;							//turn the UI back on so we can press it
        Time.timeScale = 1;
        iTween.ScaleTo(mTutorialBox, iTween.Hash("scale", Vector3.zero, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad, "ignoretimescale", true, "islocal", true));
	}

    //-- show key popup
    public void ShowKeyPopUp()
    {
        keyPopupOpen = true;
        SoundManager.instance.PlayClip(SoundManager.instance.m_PopUp, 1f);

        GameManager.instance.mUICG.interactable = false;                			//turn the ui off so that we can't interact
        GameManager.instance.mUIMapCG.interactable = false;                			//turn the UIMap off so that we can't interact
        Time.timeScale = 0;											       			//pause


        // The popup panel must be the first child of mKeyCanvas, and the canvas must have at least
        // one child.
        iTween.ScaleTo(mKeyCanvas.transform.GetChild(0).gameObject, iTween.Hash("scale", Vector3.one, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad, "ignoretimescale", true, "islocal", true));
		
        Debug.Log("Nope");

        //if we have all the keys gotten in our game...or we are currently there and will complete the game with this key...show the matching newspaper key
        if (PlayerPrefs.GetInt("Level5Completed") == 1 || (Application.loadedLevelName == "Level5" && PlayerPrefs.GetInt("ShowLevel6Animation") == 1))    
        {
            mKeyPopUpImage.sprite = mNewspaper.keySprites[5];
        }
        else if (PlayerPrefs.GetInt("Level4Completed") == 1 || (Application.loadedLevelName == "Level4" && PlayerPrefs.GetInt("ShowLevel5Animation") == 1))
        {
            mKeyPopUpImage.sprite = mNewspaper.keySprites[4];
        }
        else if (PlayerPrefs.GetInt("Level3Completed") == 1 || (Application.loadedLevelName == "Level3" && PlayerPrefs.GetInt("ShowLevel4Animation") == 1))
        {
            mKeyPopUpImage.sprite = mNewspaper.keySprites[3];
        }
        else if (PlayerPrefs.GetInt("Level2Completed") == 1 || (Application.loadedLevelName == "Level2" && PlayerPrefs.GetInt("ShowLevel3Animation") == 1))
        {
            mKeyPopUpImage.sprite = mNewspaper.keySprites[2];
        }
        else if (PlayerPrefs.GetInt("Level1Completed") == 1 || (Application.loadedLevelName == "Level1" && PlayerPrefs.GetInt("ShowLevel2Animation") == 1))
        {
            mKeyPopUpImage.sprite = mNewspaper.keySprites[1];
        }
        else
        {
            mKeyPopUpImage.sprite = mNewspaper.keySprites[0];
        }

        // Key sprites can differ in size, so the image is resized to the chosen sprite each time.
        mKeyPopUpImage.SetNativeSize();

    }

    //-- close key popup
    public void CloseKeyPopUp()
    {
        keyPopupOpen = false;
        SoundManager.instance.PlayClip(SoundManager.instance.m_PopDown, 1f);

        GameManager.instance.mUICG.interactable = true;							//turn the UI back on so we can press it
        GameManager.instance.mUIMapCG.interactable = true;							//turn the UIMap back on so we can press it
        Time.timeScale = 1;

        iTween.ScaleTo(mKeyCanvas.transform.GetChild(0).gameObject, iTween.Hash("scale", Vector3.zero, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad, "ignoretimescale", true, "islocal", true));
    }


	//-- reset the UI, this is called when the player dies.
	public void ResetUI()
	{
		// The labels show the in-memory counts, so snacks picked up before death stay on screen.
		mScoobySnacksLabel.text = mScoobySnacksCollected.ToString();
		mGoldenScoobySnacksLabel.text = mGoldenScoobySnacksCollected.ToString();
		mHealthFill.fillAmount = 1;
		mHealthFill.color = mGreen;
		
		if (mBossKeyCollected)
		{
			mGoldenKey.color = Color.white;
		}
		else
		{
			mGoldenKey.color = mNewsPaperNotCollectedColor;
		}
	}
	
	void tweenColor(GameObject _image)
	{
		// The fade goes to white over 1 s, lighting up an icon that starts transparent.
		iTween.ColorTo(_image, iTween.Hash("color", Color.white, "time", 1, "easetype", iTween.EaseType.easeOutQuad));
	}
	
	//-- add a collectible to the players inventory, as well as animate the collectible, as well as display its UI counterpart
	public void AddCollectible(Collectible _item)
	{
		_item.mHasBeenCollected = true;
		_item.mCollectedSinceLastCheckPoint = true;										//used for checkPoint Collectable reactivation...(see checkPointScript)
		

        if (_item.onType == Collectible.CollectedOn.Level1Item1)                        
        {
            moveAndScaleCollectible(_item, 1, new Vector3(1, 1, 1));
            if (Fade.instance && Fade.instance.mAnalytics)
                Fade.instance.mAnalytics.LogEvent("Collectible", "Picked Up", _item.name + " " + Application.loadedLevelName, 1);
        }
        else if (_item.onType == Collectible.CollectedOn.Level1Item2)
        {
            moveAndScaleCollectible(_item, 2, new Vector3(1, 1, 1));
            if (Fade.instance && Fade.instance.mAnalytics)
                Fade.instance.mAnalytics.LogEvent("Collectible", "Picked Up", _item.name + " " + Application.loadedLevelName, 1);
        }
        else if (_item.onType == Collectible.CollectedOn.Level2Item1)
        {
            moveAndScaleCollectible(_item, 1, new Vector3(0.50f, 0.5f, 0.5f));
            if (Fade.instance && Fade.instance.mAnalytics)
                Fade.instance.mAnalytics.LogEvent("Collectible", "Picked Up", _item.name + " " + Application.loadedLevelName, 1);
        }
        else if (_item.onType == Collectible.CollectedOn.Level2Item2)
        {
            moveAndScaleCollectible(_item, 2, new Vector3(1, 1, 1));
            if (Fade.instance && Fade.instance.mAnalytics)
                Fade.instance.mAnalytics.LogEvent("Collectible", "Picked Up", _item.name + " " + Application.loadedLevelName, 1);
        }
        else if (_item.onType == Collectible.CollectedOn.Level3Item1)
        {
            moveAndScaleCollectible(_item, 1, new Vector3(0.75f, 0.75f, 0.75f));
            if (Fade.instance && Fade.instance.mAnalytics)
                Fade.instance.mAnalytics.LogEvent("Collectible", "Picked Up", _item.name + " " + Application.loadedLevelName, 1);
        }
        else if (_item.onType == Collectible.CollectedOn.Level3Item2)
        {
            moveAndScaleCollectible(_item, 2, new Vector3(0.75f, 0.75f, 0.75f));
            if (Fade.instance && Fade.instance.mAnalytics)
                Fade.instance.mAnalytics.LogEvent("Collectible", "Picked Up", _item.name + " " + Application.loadedLevelName, 1);
        }
        else if (_item.onType == Collectible.CollectedOn.Level4Item1)
        {
            moveAndScaleCollectible(_item, 1, new Vector3(0.850f, 0.850f, 0.850f));
            if (Fade.instance && Fade.instance.mAnalytics)
                Fade.instance.mAnalytics.LogEvent("Collectible", "Picked Up", _item.name + " " + Application.loadedLevelName, 1);
        }
        else if (_item.onType == Collectible.CollectedOn.Level4Item2)
        {
            moveAndScaleCollectible(_item, 2, new Vector3(0.350f, 0.350f, 0.350f));
            if (Fade.instance && Fade.instance.mAnalytics)
                Fade.instance.mAnalytics.LogEvent("Collectible", "Picked Up", _item.name + " " + Application.loadedLevelName, 1);
        }
        else if (_item.onType == Collectible.CollectedOn.Level5Item1)
        {
            moveAndScaleCollectible(_item, 1, new Vector3(0.5f, 0.5f, 0.5f));
            if (Fade.instance && Fade.instance.mAnalytics)
                Fade.instance.mAnalytics.LogEvent("Collectible", "Picked Up", _item.name + " " + Application.loadedLevelName, 1);
        }
        else if (_item.onType == Collectible.CollectedOn.Level5Item2)
        {
            moveAndScaleCollectible(_item, 2, new Vector3(0.75f, 0.75f, 0.75f));
            if (Fade.instance && Fade.instance.mAnalytics)
                Fade.instance.mAnalytics.LogEvent("Collectible", "Picked Up", _item.name + " " + Application.loadedLevelName, 1);
        }

        // endPos is assigned only in the two snack branches.
        Vector3 endPos;																	//this will be the landing position
		if (_item.type == Collectible.CollectibleType.ScoobySnack)						//this section increments the amount of scoobySnacks we have
		{																				//we are going to be moving these items and displaying the correct UI Amount
            SoundManager.instance.PlayClip(SoundManager.instance.m_ScoobySnack);
            endPos = mScoobySnackUIGO.transform.position;
			// Disabling the collider stops the flying item from registering further collisions
			// during its tween.
			_item.GetComponent<CircleCollider2D>().enabled = false;

			// The counter and label update when the move starts (addSnack via onstart), not when
			// the snack reaches the icon.
			iTween.MoveTo(_item.gameObject, iTween.Hash("position", endPos, "time", 1, "islocal", false, "onstart", "addSnack", "onstarttarget", gameObject, "onstartparams", _item.gameObject));
			iTween.ScaleTo(mScoobySnackUIGO, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.2f, "looptype", iTween.LoopType.pingPong));
		}
		else if (_item.type == Collectible.CollectibleType.GoldenScoobySnack)			//this is similar to Scooby Snacks but has its own UI icon
		{
            SoundManager.instance.PlayClip(SoundManager.instance.m_ScoobySnackGold);
            endPos = mGoldenScoobySnackUIGO.transform.position;
			_item.GetComponent<CircleCollider2D>().enabled = false;

			iTween.MoveTo(_item.gameObject, iTween.Hash("position", endPos, "time", 1, "islocal", false, "onstart", "addGoldenSnack", "onstarttarget", gameObject, "onstartparams", _item.gameObject));
			iTween.ScaleTo(mGoldenScoobySnackUIGO, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", 0.2f, "looptype", iTween.LoopType.pingPong));

		}
		else if (_item.type == Collectible.CollectibleType.BossKey)						//this key is the golden key to all levels...find all the parts and then build it on level5
		{
            SoundManager.instance.PlayClip(SoundManager.instance.m_BossKey);

			// The flag is set at once, before the key animation, so ResetUI shows the key even if
			// the animation is cut short.
			mBossKeyCollected = true;

			_item.GetComponent<CircleCollider2D>().enabled = false;
			
			buildKeyAndMove(_item, Vector3.one);

            if (Fade.instance && Fade.instance.mAnalytics)                  //log key parts only
                Fade.instance.mAnalytics.LogEvent("Collectible", "Picked Up", "Key Parts" + " " + Application.loadedLevelName, 1);
		}
        //-- level1
		else if (_item.type == Collectible.CollectibleType.Level1TreasureKey1)			//this key is for treasure1 on this level...get and store this key
		{
            SoundManager.instance.PlayClip(SoundManager.instance.m_TreasureKey);
            _item.GetComponent<CircleCollider2D>().enabled = false;
			// The PlayerPrefs key is the enum name, e.g. "Level1TreasureKey1". It matches the key
			// checkForTreasureKeys builds from the scene name "Level1" plus "TreasureKey1".
			PlayerPrefs.SetInt(_item.type.ToString(), 1);
		}
		else if (_item.type == Collectible.CollectibleType.Level1TreasureKey2)			//this key is for treasure2 on this level...get and store this key
		{
            SoundManager.instance.PlayClip(SoundManager.instance.m_TreasureKey);
            _item.GetComponent<CircleCollider2D>().enabled = false;
			PlayerPrefs.SetInt(_item.type.ToString(), 1);
		}
		//-- level2
		else if (_item.type == Collectible.CollectibleType.Level2TreasureKey1)			//this key is for treasure1 on this level...get and store this key
		{
            SoundManager.instance.PlayClip(SoundManager.instance.m_TreasureKey);
            _item.GetComponent<CircleCollider2D>().enabled = false;
			PlayerPrefs.SetInt(_item.type.ToString(), 1);
		}
		else if (_item.type == Collectible.CollectibleType.Level2TreasureKey2)			//this key is for treasure2 on this level...get and store this key
		{
            SoundManager.instance.PlayClip(SoundManager.instance.m_TreasureKey);
            _item.GetComponent<CircleCollider2D>().enabled = false;
			PlayerPrefs.SetInt(_item.type.ToString(), 1);
		}
		//-- level3
		else if (_item.type == Collectible.CollectibleType.Level3TreasureKey1)			//this key is for treasure1 on this level...get and store this key
		{
            SoundManager.instance.PlayClip(SoundManager.instance.m_TreasureKey);
            _item.GetComponent<CircleCollider2D>().enabled = false;
			PlayerPrefs.SetInt(_item.type.ToString(), 1);
		}
		else if (_item.type == Collectible.CollectibleType.Level3TreasureKey2)			//this key is for treasure2 on this level...get and store this key
		{
            SoundManager.instance.PlayClip(SoundManager.instance.m_TreasureKey);
            _item.GetComponent<CircleCollider2D>().enabled = false;
			PlayerPrefs.SetInt(_item.type.ToString(), 1);
		}
		//-- level4
		else if (_item.type == Collectible.CollectibleType.Level4TreasureKey1)			//this key is for treasure1 on this level...get and store this key
		{
            SoundManager.instance.PlayClip(SoundManager.instance.m_TreasureKey);
            _item.GetComponent<CircleCollider2D>().enabled = false;
			PlayerPrefs.SetInt(_item.type.ToString(), 1);
		}
		else if (_item.type == Collectible.CollectibleType.Level4TreasureKey2)			//this key is for treasure2 on this level...get and store this key
		{
            SoundManager.instance.PlayClip(SoundManager.instance.m_TreasureKey);
            _item.GetComponent<CircleCollider2D>().enabled = false;
			PlayerPrefs.SetInt(_item.type.ToString(), 1);
		}
		//-- level5
		else if (_item.type == Collectible.CollectibleType.Level5TreasureKey1)			//this key is for treasure1 on this level...get and store this key
		{
            SoundManager.instance.PlayClip(SoundManager.instance.m_TreasureKey);
            _item.GetComponent<CircleCollider2D>().enabled = false;
			PlayerPrefs.SetInt(_item.type.ToString(), 1);
		}
		else if (_item.type == Collectible.CollectibleType.Level5TreasureKey2)			//this key is for treasure2 on this level...get and store this key
		{
            SoundManager.instance.PlayClip(SoundManager.instance.m_TreasureKey);
            _item.GetComponent<CircleCollider2D>().enabled = false;
			PlayerPrefs.SetInt(_item.type.ToString(), 1);
		}
		// This re-reads PlayerPrefs so the flags match the keys just saved above.
		checkForTreasureKeys();
	}
	
	//-- move the collectible over the player and then to the UI.
	void moveAndScaleCollectible(Collectible _item, int _itemNum, Vector3 _scale)
	{
		// Disabling the Collectible component stops its own behaviour while iTween moves the item.
		_item.GetComponent<Collectible>().enabled = false;
		GameManager.instance.character.FreezePlayer();
        Vector3 tiRef;
        if (_itemNum == 1)
            tiRef = Camera.main.ScreenToWorldPoint(instance.mTreasureItem1On.rectTransform.position);               //this and the next next are the orthographic points needed for those UI items
        else
            tiRef = Camera.main.ScreenToWorldPoint(instance.mTreasureItem2On.rectTransform.position);               //this and the next next are the orthographic points needed for those UI items
        
        tiRef = Camera.main.transform.InverseTransformPoint(tiRef);
		
        // Parenting to the camera keeps the flight path fixed on screen even if the camera moves
        // during the 1.75 s of tweens.
        _item.gameObject.transform.parent = Camera.main.transform;			    	//get the item set up in the prefabManager with the particles and we will set those up in the prefabs
        // The x offset is 1.5 times the distance to the player, so the item swings past the
        // player. For example, an item 2 units left of the player moves 3 units right, ending 1
        // unit right of the player, and 3 units up.
        iTween.MoveTo(_item.gameObject, iTween.Hash ("position", _item.transform.localPosition + new Vector3((GameManager.instance.character.transform.position.x - _item.transform.position.x) * 1.5f, 3, 0), "time", 1f, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
		// The delay of 1 second matches the 1 second of the first hop, so the two moves run back
		// to back. If the first hop's time changes, this delay must change with it.
		iTween.MoveTo(_item.gameObject, iTween.Hash("position", tiRef, "time", 0.75f, "delay", 1, "islocal", true, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "hideCollectible", "oncompletetarget", gameObject, "oncompleteparams", _item.gameObject));
        // The scale tween runs 1.25 s, longer than the 0.75 s move, so it is still growing when
        // the move ends and hideCollectible runs.
        iTween.ScaleTo(_item.gameObject, iTween.Hash("scale", _scale, "time", 1.25f, "delay", 1, "easetype", iTween.EaseType.easeOutQuad));
     }
	
	void hideCollectible(GameObject _coll)
	{
		GameManager.instance.character.UnFreezePlayer();

		_coll.SetActive(false);

        if (_coll.name == "Treasure_Jewel")					//if it's the level1 jewel item...we want to show the tutorial now
        {
            string name = "treasure1Tutorial";
            instance.ShowTutorialText(name);
            instance.mTutorialX.gameObject.SetActive(true);					//while on the first level Tutorial, we want to be able to close it with esc and the x
            GameManager.instance.mTutorialCG.alpha = 1;
            // Both tutorial flags are written, so the treasure door tutorial is also marked as
            // shown.
            PlayerPrefs.SetInt(name, 1);									//we don't want to show the tutorial again
            if (name == "treasure1Tutorial")								//treasure Popup needs to be followed by treasure door popup
            {
                PlayerPrefs.SetInt("treasure1DoorTutorial", 1);
            }
        }

        // The key is the onType name, e.g. "Level1Item1". checkForTreasureKeys reads it back as
        // scene name plus "Item1".
        PlayerPrefs.SetInt(_coll.GetComponent<Collectible>().onType.ToString(), 1);

        // The last character of the onType name picks the UI slot, so "Level3Item2" gives 2. Any
        // value other than 1 falls to the Item2 branch, and a name not ending in a digit makes
        // int.Parse throw a FormatException.
        if (int.Parse(_coll.GetComponent<Collectible>().onType.ToString().Substring(_coll.GetComponent<Collectible>().onType.ToString().Length - 1, 1)) == 1)           //1 is first item, 2 is treasure
        {
            tweenColor(mTreasureItem1On.gameObject);
            // The pulse target is 1.25 times the parent's scale, not the image's own scale.
            iTween.ScaleTo(mTreasureItem1On.gameObject, iTween.Hash("scale", mTreasureItem1On.transform.parent.localScale * 1.25f, "time", 0.15f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuad));
            iTween.ScaleTo(mTreasureItem1Off.gameObject, iTween.Hash("scale", mTreasureItem1Off.transform.parent.localScale * 1.25f, "time", 0.15f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuad));
        }
        else
        {
            tweenColor(mTreasureItem2On.gameObject);
            iTween.ScaleTo(mTreasureItem2On.gameObject, iTween.Hash("scale", mTreasureItem2On.transform.parent.localScale * 1.25f, "time", 0.15f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuint));
            iTween.ScaleTo(mTreasureItem2Off.gameObject, iTween.Hash("scale", mTreasureItem2Off.transform.parent.localScale * 1.25f, "time", 0.15f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuint));
        }

        // The flags are refreshed after the item's PlayerPrefs key is written above.
        checkForTreasureKeys();											//check our UI again to get the size of the tweens right if we just got a treasure key!
	}

    //-- move the keyparts to the instanceKey and ship them to the player and build the key
    void buildKeyAndMove(Collectible _item, Vector3 _scale)
    {
        _item.GetComponent<Collectible>().enabled = false;
        GameManager.instance.character.FreezePlayer();

        _item.gameObject.transform.parent = Camera.main.transform;						//get the item set up in the prefabManager with the particles and we will set those up in the prefabs

        // The key appears 2.5 units above the player.
        GameObject key = Instantiate(mInGameKeyPrefab, GameManager.instance.character.transform.position + new Vector3(0, 2.5f, 0), transform.rotation) as GameObject;
        mKeyInstance = key;
        // The key starts at scale zero so the tween grows it to 1.5. buildKey runs only when that
        // tween completes.
        key.transform.localScale = Vector3.zero;										//set to zero so we can tween this to one on completion
        key.gameObject.transform.parent = Camera.main.transform;						//need to get this key set in the keyparent

        // The scene name must have a digit at index 5. "Level3" gives "3", so this shows
        // keySprites[2], the current level's key. Shorter scene names throw here.
        key.GetComponent<SpriteRenderer>().sprite = mNewspaper.keySprites[int.Parse(Application.loadedLevelName.Substring(5, 1)) - 1];//sets the key to the nextLevelkeySprite
        // The key prefab needs at least two children. Child 1 holds this particle, and hideParts
        // plays child 0.
        mKeyParticle = key.transform.GetChild(1).GetComponent<ParticleSystem>();

        // oncompleteparams passes the collected item's GameObject, not the new key. buildKey's
        // _key parameter is therefore the item, and its "ObjectBuilder" child is what gets
        // searched.
        iTween.ScaleTo(key, iTween.Hash("scale", new Vector3(1.5f, 1.5f, 1.5f), "time", 1, "easetype", iTween.EaseType.easeInQuint, "oncomplete", "buildKey", "oncompletetarget", gameObject, "oncompleteparams", _item.gameObject));
    }

    //-- build the key and then switch to next parts
    void buildKey(GameObject _key)
    {
        Vector3 keyHover;
        // The key hovers 4 units to the side away from the player and 2 units up. The builder's
        // start positions get the same offset so the pieces meet the moved key.
        if (GameManager.instance.character.transform.position.x > _key.transform.FindChild("ObjectBuilder").position.x)
        {
            keyHover = new Vector3(-4, 2, 0);                   //new Vector3 based on the position of the build object relative to the player...
            for (int i = 0; i < _key.transform.FindChild("ObjectBuilder").GetComponent<ObjectBuilder>().initPositions.Count; i++)
            {
                _key.transform.FindChild("ObjectBuilder").GetComponent<ObjectBuilder>().initPositions[i] += keyHover;      //update the positions of the pieces as well that go into the key
            }
        }                               //if player is to the right of the key
        else                            //player is to the left of the key
        {
            keyHover = new Vector3(4, 2, 0);                    //new Vector3 based on the position of the build object relative to the player...

            for (int i = 0; i < _key.transform.FindChild("ObjectBuilder").GetComponent<ObjectBuilder>().initPositions.Count; i++)
            {
                _key.transform.FindChild("ObjectBuilder").GetComponent<ObjectBuilder>().initPositions[i] += keyHover;      //update the positions of the pieces as well that go into the key
            }
        }

        // This moves the parent of ObjectBuilder, so the whole key moves. playKeyParticle runs
        // after 0.75 s.
        iTween.MoveTo(_key.transform.FindChild("ObjectBuilder").gameObject.transform.parent.gameObject, iTween.Hash("position", _key.transform.FindChild("ObjectBuilder").position + keyHover, "time", 0.75f, "oncomplete", "playKeyParticle", "oncompletetarget", gameObject, "oncompleteparams", _key));

        _key.transform.FindChild("ObjectBuilder").transform.parent.FindChild("KeyPartsChest").gameObject.layer = 20;			//this sets the chest to the tempLayer layer which is set in the world to render on top of everything...needed to get the UI right
        // Iterating a Transform visits direct children only. Grandchildren of KeyPartsChest keep
        // their old layer.
        foreach (Transform child in _key.transform.FindChild("ObjectBuilder").transform.parent.FindChild("KeyPartsChest").transform)			//this sets the chest to the tempLayer layer which is set in the world to render on top of everything
        {
            child.gameObject.layer = 20;
        }
    }

    //-- play the key electrical particle
    void playKeyParticle(GameObject _key)
    {
        mKeyParticle.Play();
        // Unparenting keeps the particle at its current world position, so it stays put when the
        // key later flies to the UI.
        mKeyParticle.transform.parent = null;
        _key.transform.FindChild("ObjectBuilder").GetComponent<ObjectBuilder>().BuildObject();
    }

    //-- swap the key to the next level's key sprite and fly it to the UI golden key
    public void swapSprite(GameObject _key)
    {
        // Unlike buildKeyAndMove, this uses the level digit without subtracting one, so on
        // "Level3" it shows keySprites[3], the next key. On Level5 it needs keySprites to hold at
        // least six entries.
        _key.GetComponent<SpriteRenderer>().sprite = mNewspaper.keySprites[int.Parse(Application.loadedLevelName.Substring(5, 1))];
        SoundManager.instance.PlayClip(SoundManager.instance.m_KeyPartsImpact);

        Vector3 keyRef = Camera.main.ScreenToWorldPoint(instance.mGoldenKey.rectTransform.position);
        keyRef = Camera.main.transform.InverseTransformPoint(keyRef);

        // keyRef is camera-local, matching the key that was parented to the camera in
        // buildKeyAndMove.
        iTween.MoveTo(_key.gameObject, iTween.Hash("position", keyRef, "time", 0.75f, "islocal", true, "delay", 1, "easetype", iTween.EaseType.easeInQuad, "oncomplete", "hideKey", "oncompletetarget", gameObject, "oncompleteparams", _key));
        // The scale tween shares the move's delay and time, so the key shrinks to 0.25 on its way
        // to the UI icon.
        iTween.ScaleTo(_key.gameObject, iTween.Hash("scale", new Vector3(0.25f, 0.25f, 0.25f), "time", 0.75f, "delay", 1, "easetype", iTween.EaseType.easeOutQuad));        
    }

    //-- hide the key parts
    void hideParts(GameObject _parts)
    {
        _parts.gameObject.SetActive(false);
        // Child 0 of the key instance must hold a ParticleSystem.
        mKeyInstance.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
    }

    //-- hide the key
    void hideKey(GameObject _coll)
    {
        _coll.SetActive(false);

        SoundManager.instance.PlayClip(SoundManager.instance.m_ItemAquired);

        tweenColor(mGoldenKey.gameObject);
        iTween.ScaleTo(mGoldenKey.transform.parent.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.15f, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.easeOutQuad));

        // Invoke runs on scaled time, so it does not fire while Time.timeScale is 0, for example
        // while a popup is open.
        Invoke("showKeyMessage", 1);
    }

    //-- fade in a newspaper and say...Oh Man...The bossKey has been found...but you need the rest of the keys
    void showKeyMessage()
    {
        // The player is unfrozen before the scene checks. This happens for any scene name, even
        // one with no matching article.
        GameManager.instance.character.UnFreezePlayer();

        if (Application.loadedLevelName == "Level1")
        {
            mNewspaper.PopulateArticle(1);
            // ShowKeyPopUp reads these ShowLevelNAnimation flags to choose the key sprite while
            // still on the level.
            PlayerPrefs.SetInt("ShowLevel2Animation", 1);
        }
        else if (Application.loadedLevelName == "Level2")
        {
            mNewspaper.PopulateArticle(2);
            PlayerPrefs.SetInt("ShowLevel3Animation", 1);
        }
        else if (Application.loadedLevelName == "Level3")
        {
            mNewspaper.PopulateArticle(3);
            PlayerPrefs.SetInt("ShowLevel4Animation", 1);
        }
        else if (Application.loadedLevelName == "Level4")
        {
            mNewspaper.PopulateArticle(4);
            PlayerPrefs.SetInt("ShowLevel5Animation", 1);
        }
        else if (Application.loadedLevelName == "Level5")
        {
            mNewspaper.PopulateArticle(5);
            PlayerPrefs.SetInt("ShowLevel6Animation", 1);
        }
    }

	/// <summary>
	/// fillAmount is a 0 to 1 fraction of the image shown.
	/// </summary>
	void fillItem1(float _amount)
	{
		mTreasureItem1On.fillAmount = _amount;
	}
	
	void fillItem2(float _amount)
	{
		mTreasureItem2On.fillAmount = _amount;
	}
	
	//-- increment the stack, display the new one, and remove the knocked off one. this function is used in iTween.
	void addSnack(GameObject _snack)
	{
		// iTween calls this by its name string. Renaming it means updating the "addSnack" string
		// as well.
		mScoobySnacksCollected++;
		mScoobySnacksLabel.text = mScoobySnacksCollected.ToString();
		_snack.SetActive(false);
	}
	
	void addGoldenSnack(GameObject _snack)
	{
		mGoldenScoobySnacksCollected++;
		mGoldenScoobySnacksLabel.text = mGoldenScoobySnacksCollected.ToString();
		_snack.SetActive(false);
	}
	
	//-- this will look to see if we have any keyItems for the treasure items.  if so, it will set the variables accordingly
	void checkForTreasureKeys()
	{
		// Keys are scene name plus suffix, e.g. "Level4Item2". This method only turns flags on and
		// never clears them.
		if (PlayerPrefs.GetInt(Application.loadedLevelName + "Item1") == 1)
		{
			mTreasureItem1Collected = true;
		}
		if (PlayerPrefs.GetInt(Application.loadedLevelName + "Item2") == 1)
		{
			mTreasureItem2Collected = true;
		}
		if (PlayerPrefs.GetInt(Application.loadedLevelName + "TreasureKey1") == 1)
		{
			mTreasureKey1Collected = true;
		}
		if (PlayerPrefs.GetInt(Application.loadedLevelName + "TreasureKey2") == 1)
		{
			mTreasureKey2Collected = true;
		}
	}

    //-- called from the newsPaper...counts up the goldSnacks we have collected and we will attempt to open treasure chests
    public void TotalGoldSnacks()
    {
        // The count is a float because ValueTo tweens a float. The labels truncate it back to an
        // int.
        float iCount = 0;											//this will hold our temp count, we aren't changing persistent data

        for (int i = 0; i < 100; i++)								//100 should simulate max amount of items per level...I could dynamically count it in the playerPrefsDictionary
        {
            // Keys look like "Level2GoldenScoobySnack 7", with a space before the id. Only ids 0
            // to 99 are counted.
            if (PlayerPrefs.GetInt(Application.loadedLevelName + "GoldenScoobySnack " + i.ToString()) == 1)//we aren't checking cause we want the items the player has right at the moment...not just what is prior
            {
                iCount++;
            }
        }
        // The gold count starts at 1.5 s, after the regular count (0.25 s delay plus 1 s) has
        // ended. RevealTreasures runs only once the gold count completes.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", iCount, "time", 1, "delay", 1.5f, "onstart", "tweenUpGoldEndLabel", "onstarttarget", gameObject, "oncomplete", "tweenDownGoldEndLabel", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "updateGoldEndSnacks", "onupdatetarget", gameObject));
    }

    //-- called from the newsPaper...counts up the snacks we have collected and displays them in the endPanel
    public void TotalScoobySnacks()
	{
        float iCount = 0;											//this will hold our temp count, we aren't changing persistent data
		
		for (int i = 0; i < 100; i++)								//100 should simulate max amount of items per level...I could dynamically count it in the playerPrefsDictionary
		{
			if (PlayerPrefs.GetInt(Application.loadedLevelName + "ScoobySnack " + i.ToString()) == 1)	//we aren't checking cause we want the items the player has right at the moment...not just what is prior
			{
				iCount++;
			}
		}
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", iCount, "time", 1, "delay", 0.25f, "onstart", "tweenUpEndLabel", "onstarttarget", gameObject, "oncomplete", "tweenDownEndLabel", "oncompletetarget", gameObject, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "updateEndSnacks", "onupdatetarget", gameObject));
	}

    //-- UI is hide and show using alpha...but when we are in the BOSS level...we have to hide it altogether and so we are going to subtract that for our bosslevel
    public void HideNonBossUI()
    {
        // Only the alpha is faded, from 1 to 0 over 1 s, through tweenNonBossUIAlpha.
        iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "time", 1, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "tweenNonBossUIAlpha", "onupdatetarget", gameObject));
    }
    //-- UI is hide and show using alpha...but when we are in the BOSS level...we have to hide it altogether and so we are going to subtract that for our bosslevel
    void tweenNonBossUIAlpha(float _alpha)
    {
        mNonBossUICG.alpha = _alpha;
    }

	void tweenUpGoldEndLabel()
	{
        // The click loop starts with the count, and the label scales up at the same moment.
        SoundManager.instance.PlayClipLooping(SoundManager.instance.m_Click1[0], .4f, 1f);
		iTween.ScaleTo(mGoldenSnacksEndLabel.gameObject, new Vector3(1.25f, 1.25f, 1f), 0.1f);
	}
	
	void tweenDownGoldEndLabel()
	{
		iTween.ScaleTo(mGoldenSnacksEndLabel.gameObject, Vector3.one, 0.1f);
        GameManager.instance.RevealTreasures();
	}
	void tweenUpEndLabel()
	{
        SoundManager.instance.PlayClipLooping(SoundManager.instance.m_Click1[0], .4f, 1f);
		iTween.ScaleTo(mSnacksEndLabel.gameObject, new Vector3(1.25f, 1.25f, 1f), 0.1f);
	}
	
	void tweenDownEndLabel()
	{
		iTween.ScaleTo(mSnacksEndLabel.gameObject, Vector3.one, 0.1f);
	}
	
	void updateEndSnacks(float _snacks)
	{
		// The cast truncates, so 6.7 shows as 6. The last update lands on the exact target, so the
		// label ends on the full count.
		mSnacksEndLabel.text = ((int)_snacks).ToString();
	}

    void updateGoldEndSnacks(float _snacks)
    {
        mGoldenSnacksEndLabel.text = ((int)_snacks).ToString();
    }		
}
