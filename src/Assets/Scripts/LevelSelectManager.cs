/*
 * Runs a level-select map and a character-select panel from saved PlayerPrefs progress. Start
 * takes the last played level from GameShell.instance and stores it in mLevelToLoad. That field is
 * shared state: nearly every method reads it to draw the villain portrait, treasure tints, snack
 * counts, key sprites and lock state. Unlock sequences lock map input through the CanvasGroup and
 * set mAnimating, then schedule sounds and cleanup with Invoke; removeLockAnimation gives input
 * back. After SelectCharacter, FixedUpdate runs mScooby to the right until it passes world x 12,
 * and LoadLevel then fades into the selected scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelSelectManager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake to the manager that woke most recently, so other scripts can reach it
    /// without a serialized reference.
    /// </summary>
    public static LevelSelectManager instance;

    public GameObject mLevelInfoCanvas;

    /// <summary>
    /// Scene name of the selected level, "Level1" to "Level5". It also prefixes the item, snack and
    /// ShowKeyAnimation PlayerPrefs keys, and showLevelInfo reads its sixth character as the level
    /// number.
    /// </summary>
    string mLevelToLoad;

    /// <summary>
    /// Only its Button.interactable is used: it is switched off for locked levels and during unlock
    /// animations.
    /// </summary>
    public GameObject mPlayButton;
    /// <summary>
    /// The panel that showCharacterSelect, LevelSelectBack and CharacterSelectBack slide between
    /// screen positions with iTween.
    /// </summary>
    public GameObject mCanvasStuff;
    
    public Image mShaggyBackground;
    public Image mFredBackground;
    public Image mVelmaBackground;
    public Image mDaphneBackground;

    public Image mShaggyPortrait;
    public Image mFredPortrait;
    public Image mVelmaPortrait;
    public Image mDaphnePortrait;


    public Text mScoobySnacksLabel;
    public Text mGoldenScoobySnacksLabel;

    public Sprite mPlayButtonImageOn;

    public Color mShaggyColor;
    public Color mFredColor;
    public Color mVelmaColor;
    public Color mDaphneColor;

    public Color mHalfAlpha;

    /// <summary>
    /// Re-enabled by enableButtons so UI raycasts on this canvas reach buttons again.
    /// </summary>
    public GraphicRaycaster mGR;

    public GameObject mShaggy;
    public GameObject mFred;
    public GameObject mVelma;
    public GameObject mDaphne;

    public GameObject mScooby;

    public GameObject mLevel1Btn;
    public GameObject mLevel2Btn;
    public GameObject mLevel3Btn;
    public GameObject mLevel4Btn;
    public GameObject mLevel5Btn;

    /// <summary>
    /// Its sprite and tint (white when unlocked, black when locked) are rewritten whenever the
    /// selected level changes.
    /// </summary>
    public Image mBadGuyPortrait;
    public Sprite mLevel1Sprite;
    public Sprite mLevel2Sprite;
    public Sprite mLevel3Sprite;
    public Sprite mLevel4Sprite;
    public Sprite mLevel5Sprite;

    public Sprite mLevel1SpriteCompleted;
    public Sprite mLevel2SpriteCompleted;
    public Sprite mLevel3SpriteCompleted;
    public Sprite mLevel4SpriteCompleted;
    public Sprite mLevel5SpriteCompleted;


    public Sprite mLevel1Background;
    public Sprite mLevel2Background;
    public Sprite mLevel3Background;
    public Sprite mLevel4Background;
    public Sprite mLevel5Background;

    /// <summary>
    /// A highlight that is moved onto the selected level's button and pulsed by the scale tween
    /// started in Start.
    /// </summary>
    public GameObject mLevelSelectedGO;

    /// <summary>
    /// Each trail's children are dash Images revealed one by one by toggleObjects. The first six
    /// characters of the trail's name must be the level name, because animateTrail builds
    /// PlayerPrefs keys and mLevelToLoad from them.
    /// </summary>
    public GameObject mLevel2Trail;
    public GameObject mLevel3Trail;
    public GameObject mLevel4Trail;
    public GameObject mLevel5Trail;

    /// <summary>
    /// Overlays that showLevelInfo shows only for the selected level, and only while that level is
    /// still locked.
    /// </summary>
    public GameObject mLevel2LockedImage;
    public GameObject mLevel3LockedImage;
    public GameObject mLevel4LockedImage;
    public GameObject mLevel5LockedImage;

    /// <summary>
    /// One key object per level position. The checks read up to index 5, so the list must hold at
    /// least six entries, and mKeyIndex selects the key that moves.
    /// </summary>
    public List<GameObject> mKeys;
    /// <summary>
    /// Placeholder shown instead of every key when the selected level is ahead of the key progress.
    /// showMissingKey indexes it by level minus one.
    /// </summary>
    public List<GameObject> mMissingKeys;


    /// <summary>
    /// Lock animators played with the "Open" trigger. Start hides those whose level is already
    /// unlocked.
    /// </summary>
    public Animator mLevel1Unlock;
    public Animator mLevel2Unlock;
    public Animator mLevel3Unlock;
    public Animator mLevel4Unlock;
    public Animator mLevel5Unlock;

    public Color mTreasureNotCollectedColor;

    private Animator mShaggyAnim;
    private Animator mFredAnim;
    private Animator mVelmaAnim;
    private Animator mDaphneAnim;
    private Animator mScoobyAnim;
    private Animator mScoobyTargetAnim;

    private Rigidbody2D mShaggyRb;
    private Rigidbody2D mFredRb;
    private Rigidbody2D mVelmaRb;
    private Rigidbody2D mDaphneRb;
    private Rigidbody2D mScoobyRb;
    private Rigidbody2D mScoobyTargetRb;

    /// <summary>
    /// Set once by SelectCharacter. It blocks further picks and makes FixedUpdate start the run to
    /// the level.
    /// </summary>
    bool mLevelSelected;

    /// <summary>
    /// Transform of the picked character. FixedUpdate starts that character running once mScooby
    /// passes its x position.
    /// </summary>
    Transform mScoobyTarget;

    public Image mTreasureItem1;
    public Image mTreasureItem2;

    /// <summary>
    /// Two sprites per level, in level order: Level N uses indexes 2N-2 and 2N-1.
    /// </summary>
    public List<Sprite> TreasureSprites;

    public List<Vector3> TreasureScales;

    public GameObject mBackButton;

    public bool mKeyAnimationDelay;

    /// <summary>
    /// True while the character-select panel is shown. LevelSelectBack uses it to choose between
    /// sliding back and leaving for the title scene.
    /// </summary>
    public bool mSelectChar;
    /// <summary>
    /// True during an unlock sequence. SelectLevel ignores clicks while it is set, and
    /// removeLockAnimation clears it.
    /// </summary>
    public bool mAnimating;

    public GameObject mKeyPart1Prefab;
    public GameObject mKeyPart2Prefab;
    public GameObject mKeyPart3Prefab;
    public GameObject mKeyPart4Prefab;
    public Transform mKeyTweenPos;
    public GameObject mKeyParent;

    public GameObject mJailBars;

    public Image mBadGuyBackground;
    /// <summary>
    /// Destinations for moveKey, sharing indexes with mKeys.
    /// </summary>
    public List<Transform> mKeyLocations;
    public GameObject mKeyParticleSnap;

    public Color mDashColor;

    /// <summary>
    /// Index of the key being animated: 0 for the first-viewing Level1 unlock, 1 to 4 when
    /// checkForAnimateTrails sets it for Level2 to Level5. BuildKey and SwapKey read mKeyIndex - 1,
    /// so they need it to be at least 1.
    /// </summary>
    int mKeyIndex;

    /// <summary>
    /// Setting interactable false on this group blocks every map control while a sequence plays.
    /// </summary>
    CanvasGroup mapCG;

    /// <summary>
    /// Captured in Awake from the first key. removeLockAnimation returns every key to this local
    /// position, so all keys share one start spot.
    /// </summary>
    Vector3 mInitKeyPos;

    public GameObject mRain;

    public AudioClip mClick;
    public AudioClip mPageTurn;
    public AudioClip mJumpSound;
    public AudioClip mTrailSound;
    public AudioClip mLevelUnlocked;
    public AudioClip mKeySnap;
    public AudioClip mKeyMoving;
    public AudioClip mKeyContact;
    public AudioClip mKeyRattle;
    public AudioClip mKeyExplosion;

    public AudioSource mSource;

    /// <summary>
    /// Caches components and resets the snack labels to "0" until showLevelInfo counts the real
    /// totals. Awake runs before Start, so the cached fields are ready there.
    /// </summary>
    void Awake()
    {
        mSource = GetComponent<AudioSource>();
        mGoldenScoobySnacksLabel.text = "0";
        mScoobySnacksLabel.text = "0";

        instance = this;

        mShaggyAnim = mShaggy.GetComponent<Animator>();
        mFredAnim = mFred.GetComponent<Animator>();
        mVelmaAnim = mVelma.GetComponent<Animator>();
        mDaphneAnim = mDaphne.GetComponent<Animator>();
        mScoobyAnim = mScooby.GetComponent<Animator>();

        mShaggyRb = mShaggy.GetComponent<Rigidbody2D>();
        mFredRb = mFred.GetComponent<Rigidbody2D>();
        mVelmaRb = mVelma.GetComponent<Rigidbody2D>();
        mDaphneRb = mDaphne.GetComponent<Rigidbody2D>();
        mScoobyRb = mScooby.GetComponent<Rigidbody2D>();

        mapCG = GetComponent<CanvasGroup>();

        // Read before any tween moves a key, and needs mKeys to contain at least one entry.
        mInitKeyPos = mKeys[0].transform.localPosition;

        // Puts the four party animators into a grounded state with zero vertical speed. mScooby's
        // animator is not set here.
        mShaggyAnim.SetFloat("vSpeed", 0);
        mFredAnim.SetFloat("vSpeed", 0);
        mVelmaAnim.SetFloat("vSpeed", 0);
        mDaphneAnim.SetFloat("vSpeed", 0);

        mShaggyAnim.SetBool("Ground", true);
        mFredAnim.SetBool("Ground", true);
        mVelmaAnim.SetBool("Ground", true);
        mDaphneAnim.SetBool("Ground", true);

    }

    /// <summary>
    /// Order matters here: mLevelToLoad is chosen first because every helper called afterwards
    /// reads it, and showLevelInfo runs last so the UI matches the final selection.
    /// </summary>
    void Start()
    {
        // A missing Mute key reads as 0, so sound is on by default. The rain fades in to volume 1
        // at pitch 1 over 1.5 s; when muted, its AudioSource is disabled instead.
        if (PlayerPrefs.GetInt("Mute") == 0)
        {
            iTween.AudioTo(mRain, 1, 1.0f, 1.5f);
        }
        else
        {
            mRain.GetComponent<AudioSource>().enabled = false;
        }
        // Each branch selects a level from mLastLevel. It shows jail bars and the completed
        // portrait when that level's Completed flag or the global ShowKeyAnimation flag is 1.
        if (GameShell.instance.mLastLevel == "Level1")
        {
            mLevelToLoad = "Level1";
            mBadGuyBackground.sprite = mLevel1Background;
            mLevelSelectedGO.transform.position = mLevel1Btn.transform.position;

            if (PlayerPrefs.GetInt("Level1Completed") == 1 || PlayerPrefs.GetInt("ShowKeyAnimation") == 1)
            {
                mBadGuyBackground.gameObject.SetActive(false);
                mJailBars.gameObject.SetActive(true);
                mBadGuyPortrait.sprite = mLevel1SpriteCompleted;
            }
            else
            {
                mBadGuyBackground.gameObject.SetActive(true);
                mJailBars.gameObject.SetActive(false);
                mBadGuyPortrait.sprite = mLevel1Sprite;
            }

            // Level1 has no Unlocked check, so its portrait is always tinted white.
            mBadGuyPortrait.color = Color.white;
        }
        else if (GameShell.instance.mLastLevel == "Level2")
        {
            mLevelToLoad = "Level2";
            mBadGuyBackground.sprite = mLevel2Background;
            mLevelSelectedGO.transform.position = mLevel2Btn.transform.position;

            if (PlayerPrefs.GetInt("Level2Completed") == 1 || PlayerPrefs.GetInt("ShowKeyAnimation") == 1) 
            {
                mBadGuyBackground.gameObject.SetActive(false);
                mJailBars.gameObject.SetActive(true);
                mBadGuyPortrait.sprite = mLevel2SpriteCompleted;
            }
            else
            {
                mBadGuyBackground.gameObject.SetActive(true);
                mJailBars.gameObject.SetActive(false);
                mBadGuyPortrait.sprite = mLevel2Sprite;
            }

            if (PlayerPrefs.GetInt("Level2Unlocked") == 1)
            {
                mBadGuyPortrait.color = Color.white;
            }
            else
            {
                // Locked levels show the villain as a black silhouette.
                mBadGuyPortrait.color = Color.black;
            }
        }
        else if (GameShell.instance.mLastLevel == "Level3")
        {
            mLevelToLoad = "Level3";
            mBadGuyBackground.sprite = mLevel3Background;
            mLevelSelectedGO.transform.position = mLevel3Btn.transform.position;

            if (PlayerPrefs.GetInt("Level3Completed") == 1 || PlayerPrefs.GetInt("ShowKeyAnimation") == 1) 
            {
                mBadGuyBackground.gameObject.SetActive(false);
                mJailBars.gameObject.SetActive(true);
                mBadGuyPortrait.sprite = mLevel3SpriteCompleted;
            }
            else
            {
                mBadGuyBackground.gameObject.SetActive(true);
                mJailBars.gameObject.SetActive(false);
                mBadGuyPortrait.sprite = mLevel3Sprite;
            }

            if (PlayerPrefs.GetInt("Level3Unlocked") == 1)
            {
                mBadGuyPortrait.color = Color.white;
            }
            else
            {
                mBadGuyPortrait.color = Color.black;
            }
        }
        else if (GameShell.instance.mLastLevel == "Level4")
        {
            mLevelToLoad = "Level4";
            mBadGuyBackground.sprite = mLevel4Background;
            mLevelSelectedGO.transform.position = mLevel4Btn.transform.position;

            if (PlayerPrefs.GetInt("Level4Completed") == 1 || PlayerPrefs.GetInt("ShowKeyAnimation") == 1) 
            {
                mBadGuyBackground.gameObject.SetActive(false);
                mJailBars.gameObject.SetActive(true);
                mBadGuyPortrait.sprite = mLevel4SpriteCompleted;
            }
            else
            {
                mBadGuyBackground.gameObject.SetActive(true);
                mJailBars.gameObject.SetActive(false);
                mBadGuyPortrait.sprite = mLevel4Sprite;
            }

            if (PlayerPrefs.GetInt("Level4Unlocked") == 1)
            {
                mBadGuyPortrait.color = Color.white;
            }
            else
            {
                mBadGuyPortrait.color = Color.black;
            }
        }
        else if (GameShell.instance.mLastLevel == "Credits" || PlayerPrefs.GetInt("ShowKeyAnimation") == 1)
        {
            mLevelToLoad = "Level5";
            mBadGuyBackground.sprite = mLevel5Background;
            mLevelSelectedGO.transform.position = mLevel5Btn.transform.position;

            if (PlayerPrefs.GetInt("BeatBlackKnight") == 1)
            {
                mBadGuyBackground.gameObject.SetActive(false);
                mJailBars.gameObject.SetActive(true);
                mBadGuyPortrait.sprite = mLevel5SpriteCompleted;
            }
            else
            {
                mBadGuyBackground.gameObject.SetActive(true);
                mJailBars.gameObject.SetActive(false);
                mBadGuyPortrait.sprite = mLevel5Sprite;
            }

            if (PlayerPrefs.GetInt("Level5Unlocked") == 1)
            {
                mBadGuyPortrait.color = Color.white;
            }
            else
            {
                mBadGuyPortrait.color = Color.black;
            }
        }
        else
        {
            // Fallback for an empty or unrecognised mLastLevel: Level1 visuals, using the same
            // completion test as the Level1 branch.
            mLevelToLoad = "Level1";
            mBadGuyBackground.sprite = mLevel1Background;
            mLevelSelectedGO.transform.position = mLevel1Btn.transform.position;
            mBadGuyPortrait.sprite = mLevel1Sprite;

            if (PlayerPrefs.GetInt("Level1Completed") == 1 || PlayerPrefs.GetInt("ShowKeyAnimation") == 1)
            {
                mBadGuyBackground.gameObject.SetActive(false);
                mJailBars.gameObject.SetActive(true);
                mBadGuyPortrait.sprite = mLevel1SpriteCompleted;
            }
            else
            {
                mBadGuyBackground.gameObject.SetActive(true);
                mJailBars.gameObject.SetActive(false);
                mBadGuyPortrait.sprite = mLevel1Sprite;
            }

            mBadGuyPortrait.color = Color.white;
        }

        // Re-derives the portrait from mLevelToLoad using only the per-level Completed flags (plus
        // BeatBlackKnight for Level5), so the flags it checks decide what stays on screen.
        checkBadGuyPortraits();

        // Pulses the highlight between its scale and 1.25 times that, taking 0.2 s each way.
        // animateTrail pauses this tween and removeLockAnimation resumes it.
        iTween.ScaleTo(mLevelSelectedGO, iTween.Hash("scale", Vector3.one * 1.25f, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.pingPong));

        // Hides the lock animators of levels that are already unlocked. The Level1 lock is handled
        // further down by the FirstViewing check.
        if (PlayerPrefs.GetInt("Level2Unlocked") == 1)
        {
            mLevel2Unlock.gameObject.SetActive(false);
        }         
		if (PlayerPrefs.GetInt("Level3Unlocked") == 1)
        {
            mLevel3Unlock.gameObject.SetActive(false);
        }         
		if (PlayerPrefs.GetInt("Level4Unlocked") == 1)
        {
            mLevel4Unlock.gameObject.SetActive(false);
        }         
		if (PlayerPrefs.GetInt("Level5Unlocked") == 1)
        {
            mLevel5Unlock.gameObject.SetActive(false);
        }   

        // Example: with mLevelToLoad "Level3" the key read is "Level3ShowKeyAnimation", and a
        // value of 1 records Level3Completed. The flag itself is not cleared here.
        if(PlayerPrefs.GetInt(mLevelToLoad + "ShowKeyAnimation") == 1)
        {
            if(mLevelToLoad == "Level1")
                PlayerPrefs.SetInt("Level1Completed", 1);
            else if(mLevelToLoad == "Level2")
                PlayerPrefs.SetInt("Level2Completed", 1);
            else if(mLevelToLoad == "Level3")
                PlayerPrefs.SetInt("Level3Completed", 1);
            else if(mLevelToLoad == "Level4")
                PlayerPrefs.SetInt("Level4Completed", 1);
            else if(mLevelToLoad == "Level5")
                PlayerPrefs.SetInt("Level5Completed", 1);
        }           

        // Key visibility is set before checkForAnimateTrails, which may build a key and start a
        // trail.
        checkKeySpriteInit();

        checkForAnimateTrails();

        // First visit only: forces Level1 and plays its unlock timeline. The key rotates at 0.1 s,
        // the lock opens at 0.5 s, the sounds play at 1.5, 3.5, 4.7 and 5.5 s, and cleanup runs at
        // 6.5 s. FirstViewing is saved straight away, so this runs once per set of PlayerPrefs.
        if(PlayerPrefs.GetInt("FirstViewing") != 1)
        {
            
            mKeyIndex = 0;
            mLevelToLoad = "Level1";
            mAnimating = true;
            Invoke("unlockDoor", 0.5f);
            mapCG.interactable = false;
            Invoke("rotateKey", 0.1f);
            // With mKeyIndex 0, this moves mKeys[0] to mKeyLocations[0] over 0.4 s at once, and
            // rotation starts 0.1 s later.
            moveKey();
            Invoke("keyContact", 1.5f);
            Invoke("keyRattle", 3.5f);
            Invoke("keyExplosion", 4.7f);
            Invoke("keyLevelUnlocked", 5.5f);
            Invoke("removeLockAnimation", 6.5f);
            PlayerPrefs.SetInt("FirstViewing", 1);
        }
        else
        {
            // On later visits the Level1 lock has already been opened, so it is hidden.
            mLevel1Unlock.gameObject.SetActive(false);
        }
        // Mute controls the global listener volume, which covers every AudioSource in the scene.
        if(PlayerPrefs.GetInt("Mute") == 1)
            AudioListener.volume = 0f;
        else
            AudioListener.volume = 1f;

        showLevelInfo();
    }

   
    /// <summary>
    /// Calls BuildObject on the first child of the previous key. For example, mKeyIndex 3 builds on
    /// mKeys[2].
    /// </summary>
    void BuildKey()
    {
        mKeys[mKeyIndex - 1].transform.GetChild(0).GetComponent<ObjectBuilder>().BuildObject();
    }

    /// <summary>
    /// World-space tween with ease-in, so the key speeds up toward its slot.
    /// </summary>
    void moveKey()
    {
        iTween.MoveTo(mKeys[mKeyIndex], iTween.Hash("position", mKeyLocations[mKeyIndex].position, "time", 0.4f,"easetype", iTween.EaseType.easeInQuad));
    }

    /// <summary>
    /// Turns the key to 250 degrees on Z over 0.3 s. removeLockAnimation resets the rotation to
    /// zero.
    /// </summary>
    void rotateKey()
    {
        iTween.RotateTo(mKeys[mKeyIndex], iTween.Hash("rotation", new Vector3(0f, 0f, 250f), "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));
    }

    /// <summary>
    /// Level1 only: starts the lock's "Open" animation and hides the key that was flown into it.
    /// </summary>
    void unlockDoor()
    {
        mLevel1Unlock.SetTrigger("Open");
        mKeys[mKeyIndex].gameObject.SetActive(false);
    }

    /// <summary>
    /// These sound callbacks check Mute when they fire, not when they were scheduled, so muting
    /// partway through a sequence silences the remaining sounds.
    /// </summary>
    void keyContact()
    {
        if(PlayerPrefs.GetInt("Mute") == 1) return;
        mSource.PlayOneShot(mKeyContact);
    }

    void keyRattle()
    {
        if(PlayerPrefs.GetInt("Mute") == 1) return;
        mSource.PlayOneShot(mKeyRattle);
    }

    void keyExplosion()
    {
        if(PlayerPrefs.GetInt("Mute") == 1) return;
        mSource.PlayOneShot(mKeyExplosion);
    }

    void keyLevelUnlocked()
    {
        if(PlayerPrefs.GetInt("Mute") == 1) return;
        mSource.PlayOneShot(mLevelUnlocked, 1.0f);
    }

    /// <summary>
    /// Called with a scene name such as "Level3". The selection and refresh happen before the mute
    /// check, so a muted click still changes the level.
    /// </summary>
    public void SelectLevel(string _name)
    {
        if(mAnimating) return;

        mLevelToLoad = _name;
        showLevelInfo();
       
        if(PlayerPrefs.GetInt("Mute") == 1) return;
        mSource.PlayOneShot(mClick, 1.0f);
    }

    /// <summary>
    /// For the selected level, sets the background sprite and highlight position, shows jail bars
    /// and the completed portrait when finished, and tints the portrait white if unlocked or black
    /// if not. An unknown name gets Level1 visuals but leaves mLevelToLoad unchanged.
    /// </summary>
    void checkBadGuyPortraits()
    {
        if (mLevelToLoad == "Level1")
        {
            mBadGuyBackground.sprite = mLevel1Background;
            mLevelSelectedGO.transform.position = mLevel1Btn.transform.position;

            if (PlayerPrefs.GetInt("Level1Completed") == 1)
            {
                mBadGuyBackground.gameObject.SetActive(false);
                mJailBars.gameObject.SetActive(true);
                mBadGuyPortrait.sprite = mLevel1SpriteCompleted;
            }
            else
            {
                mBadGuyBackground.gameObject.SetActive(true);
                mJailBars.gameObject.SetActive(false);
                mBadGuyPortrait.sprite = mLevel1Sprite;
            }

            mBadGuyPortrait.color = Color.white;
        }
        else if (mLevelToLoad == "Level2")
        {
            mBadGuyBackground.sprite = mLevel2Background;
            mLevelSelectedGO.transform.position = mLevel2Btn.transform.position;

            if (PlayerPrefs.GetInt("Level2Completed") == 1)
            {
                mBadGuyBackground.gameObject.SetActive(false);
                mJailBars.gameObject.SetActive(true);
                mBadGuyPortrait.sprite = mLevel2SpriteCompleted;
            }
            else
            {
                mBadGuyBackground.gameObject.SetActive(true);
                mJailBars.gameObject.SetActive(false);
                mBadGuyPortrait.sprite = mLevel2Sprite;
            }

            if (PlayerPrefs.GetInt("Level2Unlocked") == 1)
            {
                mBadGuyPortrait.color = Color.white;
            }
            else
            {
                mBadGuyPortrait.color = Color.black;
            }
        }
        else if (mLevelToLoad == "Level3")
        {
            mBadGuyBackground.sprite = mLevel3Background;
            mLevelSelectedGO.transform.position = mLevel3Btn.transform.position;

            if (PlayerPrefs.GetInt("Level3Completed") == 1)
            {
                mBadGuyBackground.gameObject.SetActive(false);
                mJailBars.gameObject.SetActive(true);
                mBadGuyPortrait.sprite = mLevel3SpriteCompleted;
            }
            else
            {
                mBadGuyBackground.gameObject.SetActive(true);
                mJailBars.gameObject.SetActive(false);
                mBadGuyPortrait.sprite = mLevel3Sprite;
            }

            if (PlayerPrefs.GetInt("Level3Unlocked") == 1)
            {
                mBadGuyPortrait.color = Color.white;
            }
            else
            {
                mBadGuyPortrait.color = Color.black;
            }
        }
        else if (mLevelToLoad == "Level4")
        {
            mBadGuyBackground.sprite = mLevel4Background;
            mLevelSelectedGO.transform.position = mLevel4Btn.transform.position;

            if (PlayerPrefs.GetInt("Level4Completed") == 1)
            {
                mBadGuyBackground.gameObject.SetActive(false);
                mJailBars.gameObject.SetActive(true);
                mBadGuyPortrait.sprite = mLevel4SpriteCompleted;
            }
            else
            {
                mBadGuyBackground.gameObject.SetActive(true);
                mJailBars.gameObject.SetActive(false);
                mBadGuyPortrait.sprite = mLevel4Sprite;
            }

            if (PlayerPrefs.GetInt("Level4Unlocked") == 1)
            {
                mBadGuyPortrait.color = Color.white;
            }
            else
            {
                mBadGuyPortrait.color = Color.black;
            }
        }
        else if (mLevelToLoad == "Level5")
        {
            mBadGuyBackground.sprite = mLevel5Background;
            mLevelSelectedGO.transform.position = mLevel5Btn.transform.position;

            // Level5 counts as finished through either its Completed flag or BeatBlackKnight.
            if (PlayerPrefs.GetInt("Level5Completed") == 1 || PlayerPrefs.GetInt("BeatBlackKnight") == 1)
            {
                mBadGuyBackground.gameObject.SetActive(false);
                mJailBars.gameObject.SetActive(true);
                mBadGuyPortrait.sprite = mLevel5SpriteCompleted;
            }
            else
            {
                mBadGuyBackground.gameObject.SetActive(true);
                mJailBars.gameObject.SetActive(false);
                mBadGuyPortrait.sprite = mLevel5Sprite;
            }

            if (PlayerPrefs.GetInt("Level5Unlocked") == 1)
            {
                mBadGuyPortrait.color = Color.white;
            }
            else
            {
                mBadGuyPortrait.color = Color.black;
            }
        }
        else
        {
            mBadGuyBackground.sprite = mLevel1Background;
            mLevelSelectedGO.transform.position = mLevel1Btn.transform.position;
            mBadGuyPortrait.sprite = mLevel1Sprite;

            if (PlayerPrefs.GetInt("Level1Completed") == 1)
            {
                mBadGuyBackground.gameObject.SetActive(false);
                mJailBars.gameObject.SetActive(true);
                mBadGuyPortrait.sprite = mLevel1SpriteCompleted;
            }
            else
            {
                mBadGuyBackground.gameObject.SetActive(true);
                mJailBars.gameObject.SetActive(false);
                mBadGuyPortrait.sprite = mLevel1Sprite;
            }

            mBadGuyPortrait.color = Color.white;
        }
    }


    /// <summary>
    /// Starts the trail for the level after mKeyIndex, then swaps keys. For example, mKeyIndex 2
    /// animates the Level3 trail, hides mKeys[1] and shows mKeys[2].
    /// </summary>
    public void SwapKey()
    {
        if (mKeyIndex == 1)
        {
            animateTrail(mLevel2Trail);
        }
        else if (mKeyIndex == 2)
        {
            animateTrail(mLevel3Trail);
        }
        else if (mKeyIndex == 3)
        {
            animateTrail(mLevel4Trail);
        }
        else if (mKeyIndex == 4)
        {
            animateTrail(mLevel5Trail);
        }

        mKeys[mKeyIndex - 1].gameObject.SetActive(false);
        mKeys[mKeyIndex].gameObject.SetActive(true);
    }

    /// <summary>
    /// Plays the key-moving clip at half volume unless Mute is 1.
    /// </summary>
    void playItemSound()
    {
        if(PlayerPrefs.GetInt("Mute") == 1) return;
        mSource.PlayOneShot(mKeyMoving, 0.5f);
    }

    /// <summary>
    /// Main refresh for the selected level. It hides every lock overlay first, then shows the
    /// selected one again only if that level is locked, and sets the play button to match.
    /// </summary>
    void showLevelInfo()
    {
        mLevel2LockedImage.gameObject.SetActive(false);
        mLevel3LockedImage.gameObject.SetActive(false);
        mLevel4LockedImage.gameObject.SetActive(false);
        mLevel5LockedImage.gameObject.SetActive(false); 


        // The portrait sprite set in these branches is then replaced by checkBadGuyPortraits,
        // which chooses between plain and completed art.
        if (mLevelToLoad == "Level1")
        {
            mBadGuyPortrait.sprite = mLevel1Sprite;
            mLevelSelectedGO.transform.position = mLevel1Btn.transform.position;
            mPlayButton.GetComponent<Button>().interactable = true;
        }
        else if (mLevelToLoad == "Level2")
        {
            mBadGuyPortrait.sprite = mLevel2Sprite;
            mLevelSelectedGO.transform.position = mLevel2Btn.transform.position;
            if (PlayerPrefs.GetInt("Level2Unlocked") == 1)
            {
                mPlayButton.GetComponent<Button>().interactable = true;
            }
            else
            {
                mPlayButton.GetComponent<Button>().interactable = false;
                mLevel2LockedImage.gameObject.SetActive(true);
            }
        }
        else if (mLevelToLoad == "Level3")
        {
            mBadGuyPortrait.sprite = mLevel3Sprite;
            mLevelSelectedGO.transform.position = mLevel3Btn.transform.position;
            if (PlayerPrefs.GetInt("Level3Unlocked") == 1)
            {
                mPlayButton.GetComponent<Button>().interactable = true;
            }
            else
            {
                mPlayButton.GetComponent<Button>().interactable = false;
                mLevel3LockedImage.gameObject.SetActive(true);
            }
        }
        else if (mLevelToLoad == "Level4")
        {
            mBadGuyPortrait.sprite = mLevel4Sprite;
            mLevelSelectedGO.transform.position = mLevel4Btn.transform.position;
            if (PlayerPrefs.GetInt("Level4Unlocked") == 1)
            {
                mPlayButton.GetComponent<Button>().interactable = true;
            }
            else
            {
                mPlayButton.GetComponent<Button>().interactable = false;
                mLevel4LockedImage.gameObject.SetActive(true);
            }
        }
        else if (mLevelToLoad == "Level5")
        {
            mBadGuyPortrait.sprite = mLevel5Sprite;
            mLevelSelectedGO.transform.position = mLevel5Btn.transform.position;
            if (PlayerPrefs.GetInt("Level5Unlocked") == 1)
            {
                mPlayButton.GetComponent<Button>().interactable = true;
            }
            else
            {
                mPlayButton.GetComponent<Button>().interactable = false;
                mLevel5LockedImage.gameObject.SetActive(true);
            }
        }
        else
        {
            // The fallback leaves the play button's interactable state as it was.
            mBadGuyPortrait.sprite = mLevel1Sprite;
            mLevelSelectedGO.transform.position = mLevel1Btn.transform.position;
        }

        checkBadGuyPortraits();

        checkKeySprite();

        TotalGoldSnacks();
        TotalScoobySnacks();

        // Substring(5, 1) is the digit after "Level": for "Level3" it gives 3, so indexes 4 and 5
        // are used. This needs a single-digit "LevelN" name and at least 2N sprites.
        mTreasureItem1.sprite = TreasureSprites[(int.Parse(mLevelToLoad.Substring(5, 1)) * 2) - 2];
        mTreasureItem2.sprite = TreasureSprites[(int.Parse(mLevelToLoad.Substring(5, 1)) * 2) - 1];

        // Example key: "Level3Item1". A saved 1 shows the treasure in full colour; otherwise it is
        // tinted as not collected.
        if (PlayerPrefs.GetInt(mLevelToLoad + "Item1") == 1)
        {
            mTreasureItem1.color = Color.white;
        }
        else
        {
            mTreasureItem1.color = mTreasureNotCollectedColor;
        }

        if (PlayerPrefs.GetInt(mLevelToLoad + "Item2") == 1)
        {
            mTreasureItem2.color = Color.white;
        }
        else
        {
            mTreasureItem2.color = mTreasureNotCollectedColor;
        }


        // Every trail is hidden first and then re-shown only for unlocked target levels, so no
        // trail stays visible from an earlier state.
        mLevel2Trail.gameObject.SetActive(false);
        mLevel3Trail.gameObject.SetActive(false);
        mLevel4Trail.gameObject.SetActive(false);
        mLevel5Trail.gameObject.SetActive(false);

        if (PlayerPrefs.GetInt("Level2Unlocked") == 1)
        {
            mLevel2Trail.gameObject.SetActive(true);
        }
        if (PlayerPrefs.GetInt("Level3Unlocked") == 1)
        {
            mLevel3Trail.gameObject.SetActive(true);
        }
        if (PlayerPrefs.GetInt("Level4Unlocked") == 1)
        {
            mLevel4Trail.gameObject.SetActive(true);
        }
        if (PlayerPrefs.GetInt("Level5Unlocked") == 1)
        {
            mLevel5Trail.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Only the first pending flag from Level2 to Level5 runs. It is reset to 0 so the animation
    /// plays once, and later pending flags wait for a later visit.
    /// </summary>
    void checkForAnimateTrails()
    {
        if (PlayerPrefs.GetInt("ShowLevel2Animation") == 1)
        {
            mKeyIndex = 1;
            BuildKey();
            PlayerPrefs.SetInt("ShowLevel2Animation", 0);

            return;
        }
        else if (PlayerPrefs.GetInt("ShowLevel3Animation") == 1)
        {
            mKeyIndex = 2;
            BuildKey();
            PlayerPrefs.SetInt("ShowLevel3Animation", 0);

            return;
        }
        else if (PlayerPrefs.GetInt("ShowLevel4Animation") == 1)
        {
            mKeyIndex = 3;
            BuildKey();
            PlayerPrefs.SetInt("ShowLevel4Animation", 0);

            return;
        }
        else if (PlayerPrefs.GetInt("ShowLevel5Animation") == 1)
        {
            mKeyIndex = 4;
            BuildKey();
            PlayerPrefs.SetInt("ShowLevel5Animation", 0);

            return;
        }

    }

    /// <summary>
    /// Blocks all input, pauses the highlight pulse, and records the target level as unlocked
    /// before any visual plays. The dashes are hidden so the coroutine can reveal them.
    /// </summary>
    void animateTrail(GameObject _trail)
    {
        mapCG.interactable = false;
        mPlayButton.GetComponent<Button>().interactable = false;
        mAnimating = true;
        _trail.SetActive(true);
        iTween.Pause(mLevelSelectedGO);

        // The first six characters of the trail's name give the level, so a name starting "Level4"
        // stores "Level4Unlocked".
        PlayerPrefs.SetInt(_trail.name.Substring(0, 6) + "Unlocked", 1);

        foreach (Transform child in _trail.transform)
        {
            child.gameObject.SetActive(false);
        }

        // Started by name, so StopCoroutine("toggleObjects") could stop it.
        StartCoroutine("toggleObjects", _trail);
    }

    /// <summary>
    /// Waits 1 s, then reveals each dash red and fades it to mDashColor over 1 s, 0.2 s apart; ten
    /// dashes finish appearing about 3 s in. The unlock timeline then follows, using the same
    /// offsets as the first-viewing Level1 sequence. Each dash child needs an Image component.
    /// </summary>
    IEnumerator toggleObjects(GameObject _trail)
    {
        yield return new WaitForSeconds(1f);

        foreach (Transform child in _trail.transform)
        {
            child.gameObject.SetActive(true);
            child.GetComponent<Image>().color = Color.red;
            iTween.ColorTo(child.gameObject, iTween.Hash("color", mDashColor, "time", 1));

            if (PlayerPrefs.GetInt("Mute") == 0)
            {
                
                // Plays quietly (volume 0.1) because it repeats once per dash.
                mSource.PlayOneShot(mTrailSound, 0.1f);
            }

            yield return new WaitForSeconds(0.2f);
        }

        Invoke("unlockAllDoor", 0.5f);
        moveKey();
        rotateKey();
        // Selects the trail's level, so removeLockAnimation hides that level's lock and
        // showLevelInfo displays it.
        mLevelToLoad = _trail.name.Substring(0, 6);
        Invoke("keyContact", 1.5f);
        Invoke("keyRattle", 3.5f);
        Invoke("keyExplosion", 4.7f);
        Invoke("keyLevelUnlocked", 5.5f);
        Invoke("removeLockAnimation", 6.5f);
    }

    /// <summary>
    /// Opens the lock of the level after mKeyIndex (1 opens Level2) and hides mKeys[mKeyIndex], the
    /// key SwapKey activates.
    /// </summary>
    void unlockAllDoor()
    {
        if (mKeyIndex == 1)
        {
            mLevel2Unlock.SetTrigger("Open");
        }
        else if (mKeyIndex == 2)
        {
            mLevel3Unlock.SetTrigger("Open");
        }
        else if (mKeyIndex == 3)
        {
            mLevel4Unlock.SetTrigger("Open");
        }
        else if (mKeyIndex == 4)
        {
            mLevel5Unlock.SetTrigger("Open");
        }

        mKeys[mKeyIndex].gameObject.SetActive(false);
    }

    /// <summary>
    /// Ends any unlock sequence. It hides the selected level's lock, puts every key back at
    /// mInitKeyPos with zero rotation, restores input, refreshes the UI and resumes the highlight
    /// pulse.
    /// </summary>
    void removeLockAnimation()
    {
        if (mLevelToLoad == "Level1")
        {
            mLevel1Unlock.gameObject.SetActive(false);
        }
        else if (mLevelToLoad == "Level2")
        {
            mLevel2Unlock.gameObject.SetActive(false);
        }
        else if (mLevelToLoad == "Level3")
        {
            mLevel3Unlock.gameObject.SetActive(false);
        }
        else if (mLevelToLoad == "Level4")
        {
            mLevel4Unlock.gameObject.SetActive(false);
        }
        else if (mLevelToLoad == "Level5")
        {
            mLevel5Unlock.gameObject.SetActive(false);
        }

        for (int i = 0; i < mKeys.Count; i++)
        {
            mKeys[i].transform.localPosition = mInitKeyPos;
            mKeys[i].transform.rotation = Quaternion.Euler(Vector3.zero);
        }

        mapCG.interactable = true;
        showLevelInfo();
        mAnimating = false;
        // Set after showLevelInfo, so this value replaces the one showLevelInfo chose.
        mPlayButton.GetComponent<Button>().interactable = true;
        iTween.Resume(mLevelSelectedGO);
        // The iTween.Count check makes Stop run only when tweens are still attached to the current
        // key.
        if (iTween.Count(mKeys[mKeyIndex].gameObject) > 0)
            iTween.Stop(mKeys[mKeyIndex]);
    }

    /// <summary>
    /// Hides the placeholders and activates the key for the furthest level reached. For example,
    /// Level4Unlocked without Level5 or Level6 activates mKeys[3]. It only activates keys and never
    /// deactivates them.
    /// </summary>
    void checkKeySprite()
    {
        for (int i = 0; i < mMissingKeys.Count; i++)
        {
            mMissingKeys[i].gameObject.SetActive(false);
        }

        if (PlayerPrefs.GetInt("ShowLevel6Animation") == 1 || PlayerPrefs.GetInt("Level6Unlocked") == 1)
        {
            mKeys[5].gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("ShowLevel5Animation") == 1 || PlayerPrefs.GetInt("Level5Unlocked") == 1)
        {
            mKeys[4].gameObject.SetActive(true);
        }  
        else if (PlayerPrefs.GetInt("ShowLevel4Animation") == 1 || PlayerPrefs.GetInt("Level4Unlocked") == 1)
        {
            mKeys[3].gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("ShowLevel3Animation") == 1 || PlayerPrefs.GetInt("Level3Unlocked") == 1)
        {
            mKeys[2].gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("ShowLevel2Animation") == 1 || PlayerPrefs.GetInt("Level2Unlocked") == 1)
        {
            mKeys[1].gameObject.SetActive(true);
        }
        else
        {
            mKeys[0].gameObject.SetActive(true);
        }

        // If the selected level is beyond every active key, a placeholder replaces the keys. For
        // example, Level5 selected with only mKeys[1] active calls showMissingKey(5), which shows
        // mMissingKeys[4]. Level1 never gets a placeholder.
        if (mLevelToLoad == "Level5" && !mKeys[5].gameObject.activeSelf && !mKeys[4].gameObject.activeSelf)
        {
            showMissingKey(5);

            return;
        }
        else if (mLevelToLoad == "Level4" && !mKeys[5].gameObject.activeSelf &&
         !mKeys[4].gameObject.activeSelf && !mKeys[3].gameObject.activeSelf)
        {
            showMissingKey(4);

            return;
        }
        else if (mLevelToLoad == "Level3" && !mKeys[5].gameObject.activeSelf &&
         !mKeys[4].gameObject.activeSelf && !mKeys[3].gameObject.activeSelf && !mKeys[2].gameObject.activeSelf)
        {
            showMissingKey(3);

            return;
        }
        else if (mLevelToLoad == "Level2" && !mKeys[5].gameObject.activeSelf &&
         !mKeys[4].gameObject.activeSelf && !mKeys[3].gameObject.activeSelf && !mKeys[2].gameObject.activeSelf
         && !mKeys[1].gameObject.activeSelf)
        {
            showMissingKey(2);

            return;
        }


    }
    /// <summary>
    /// Same shape as checkKeySprite but one slot lower. Level4Unlocked activates mKeys[2], Level2
    /// progress and no progress both activate mKeys[0], and a Level5 selection shows
    /// mMissingKeys[3]. Only Start calls it, before any pending trail is built.
    /// </summary>
    void checkKeySpriteInit()
    {
        for (int i = 0; i < mMissingKeys.Count; i++)
        {
            mMissingKeys[i].gameObject.SetActive(false);
        }


        if (PlayerPrefs.GetInt("ShowLevel6Animation") == 1 || PlayerPrefs.GetInt("Level6Unlocked") == 1)
        {
            mKeys[4].gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("ShowLevel5Animation") == 1 || PlayerPrefs.GetInt("Level5Unlocked") == 1)
        {
            mKeys[3].gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("ShowLevel4Animation") == 1 || PlayerPrefs.GetInt("Level4Unlocked") == 1)
        {
            mKeys[2].gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("ShowLevel3Animation") == 1 || PlayerPrefs.GetInt("Level3Unlocked") == 1)
        {
            mKeys[1].gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("ShowLevel2Animation") == 1 || PlayerPrefs.GetInt("Level2Unlocked") == 1)
        {
            mKeys[0].gameObject.SetActive(true);
        }
        else
        {
            mKeys[0].gameObject.SetActive(true);
        }

        if (mLevelToLoad == "Level5" && !mKeys[5].gameObject.activeSelf && !mKeys[4].gameObject.activeSelf)
        {
            showMissingKey(4);

            return;
        }
        else if (mLevelToLoad == "Level4" && !mKeys[5].gameObject.activeSelf &&
         !mKeys[4].gameObject.activeSelf && !mKeys[3].gameObject.activeSelf)
        {
            showMissingKey(3);

            return;
        }
        else if (mLevelToLoad == "Level3" && !mKeys[5].gameObject.activeSelf &&
         !mKeys[4].gameObject.activeSelf && !mKeys[3].gameObject.activeSelf && !mKeys[2].gameObject.activeSelf)
        {
            showMissingKey(2);

            return;
        }
        else if (mLevelToLoad == "Level2" && !mKeys[5].gameObject.activeSelf &&
         !mKeys[4].gameObject.activeSelf && !mKeys[3].gameObject.activeSelf && !mKeys[2].gameObject.activeSelf
         && !mKeys[1].gameObject.activeSelf)
        {
            showMissingKey(1);

            return;
        }

    }

    /// <summary>
    /// Hides every key and shows the placeholder for _level, which must be between 1 and
    /// mMissingKeys.Count.
    /// </summary>
    void showMissingKey(int _level)
    {
        for (int i = 0; i < mKeys.Count; i++)
        {
            mKeys[i].gameObject.SetActive(false);
        }

        mMissingKeys[_level - 1].gameObject.SetActive(true);
    }

    /// <summary>
    /// mSelectChar is set before the slide so a Back press during the tween still returns to the
    /// map. The panel rises to local y 2000 over 0.75 s with easeInBack.
    /// </summary>
    public void showCharacterSelect()
    {
        mSelectChar = true;

        if(PlayerPrefs.GetInt("Mute") == 0)
            mSource.PlayOneShot(mPageTurn);
        iTween.MoveTo(mCanvasStuff.transform.gameObject, iTween.Hash("position", new Vector3(0, 2000, 0), "time", 0.75f,
                                                                                "islocal", true, "easetype", iTween.EaseType.easeInBack));
    }

    /// <summary>
    /// Back either slides the character panel to its origin or, from the map, fades to TitleScene
    /// while the rain falls to volume 0 and pitch 0.7 over 0.5 s.
    /// </summary>
    public void LevelSelectBack()
    {
        
        if(PlayerPrefs.GetInt("Mute") == 0)
            mSource.PlayOneShot(mPageTurn);


        if (mSelectChar)
        {
            mSelectChar = false;
            iTween.MoveTo(mCanvasStuff.transform.gameObject, iTween.Hash("position", new Vector3(0, 0, 0), "time", 1.0, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
            
        }
        else
        {
            Fade.instance.FadeAndLoad("TitleScene", 0f, true);
            iTween.AudioTo(mRain, 0, 0.7f, 0.5f);
        }
        
    }

    /// <summary>
    /// After a pick, each physics step drives mScooby right at 6.6 units per second. Once it passes
    /// the picked character's x, that character runs too, and past world x 12 LoadLevel starts the
    /// fade.
    /// </summary>
    void FixedUpdate()
    {
        if (mLevelSelected)
        {
            mScoobyAnim.SetFloat("Speed", 0.66f);
            mScoobyRb.velocity = new Vector2(6.6f, 0);

            if (mScooby.transform.position.x > mScoobyTarget.position.x)
            {
                mScoobyTargetAnim.SetFloat("Speed", 1f);
                mScoobyTargetRb.velocity = new Vector2(6.6f, 0);
            }

            if (mScooby.transform.position.x > 12)
            {
                LoadLevel();
            }
        }
    }

    /// <summary>
    /// _char 0 picks Shaggy, 1 Fred, 2 Velma, and any other value Daphne. The first pick disables
    /// the back button and slides it 100 world units left, stores the character in GameShell, and
    /// makes the character jump.
    /// </summary>
    public void SelectCharacter(int _char)
    {
        if (mLevelSelected)
            return;

        mBackButton.GetComponent<Button>().interactable = false;
        iTween.MoveTo(mBackButton, iTween.Hash("position", mBackButton.transform.position - new Vector3(100, 0, 0), "time", 1.0, "islocal", false, "easetype", iTween.EaseType.easeOutQuad));

        if(PlayerPrefs.GetInt("Mute") == 0)
            mSource.PlayOneShot(mJumpSound, 1.0f);

        if (_char == 0)
        {
            GameShell.instance.mCurrentCharacter = GameShell.Char.Shaggy;

            mScoobyTarget = mShaggy.transform;

            mScoobyTargetAnim = mShaggy.GetComponent<Animator>();
            mScoobyTargetRb = mShaggy.GetComponent<Rigidbody2D>();

            mScoobyTargetAnim.SetTrigger("IntroJump");
            // An upward force of 100 times 7 = 700. The Vector3 converts implicitly to Vector2,
            // dropping z.
            mScoobyTargetRb.AddForce(new Vector3(0, 100, 0) * 7f);

            // Unity's Object-to-bool conversion is false when the object is null or destroyed, so
            // logging is skipped without Fade or analytics.
            if(Fade.instance && Fade.instance.mAnalytics)
                Fade.instance.mAnalytics.LogEvent("Character", "Selected", "Shaggy", 1);
        }
        else if (_char == 1)
        {
            GameShell.instance.mCurrentCharacter = GameShell.Char.Fred;

            mScoobyTarget = mFred.transform;

            mScoobyTargetAnim = mFred.GetComponent<Animator>();
            mScoobyTargetRb = mFred.GetComponent<Rigidbody2D>();

            mScoobyTargetAnim.SetTrigger("IntroJump");
            mScoobyTargetRb.AddForce(new Vector3(0, 100, 0) * 7f);

            if(Fade.instance && Fade.instance.mAnalytics)
                Fade.instance.mAnalytics.LogEvent("Character", "Selected", "Fred", 1);
        }
        else if (_char == 2)
        {
            GameShell.instance.mCurrentCharacter = GameShell.Char.Velma;

            mScoobyTarget = mVelma.transform;

            mScoobyTargetAnim = mVelma.GetComponent<Animator>();
            mScoobyTargetRb = mVelma.GetComponent<Rigidbody2D>();

            mScoobyTargetAnim.SetTrigger("IntroJump");
            mScoobyTargetRb.AddForce(new Vector3(0, 100, 0) * 7f);

            if(Fade.instance && Fade.instance.mAnalytics)
                Fade.instance.mAnalytics.LogEvent("Character", "Selected", "Velma", 1);
        }
        else
        {
            GameShell.instance.mCurrentCharacter = GameShell.Char.Daphne;

            mScoobyTarget = mDaphne.transform;

            mScoobyTargetAnim = mDaphne.GetComponent<Animator>();
            mScoobyTargetRb = mDaphne.GetComponent<Rigidbody2D>();

            mScoobyTargetAnim.SetTrigger("IntroJump");
            mScoobyTargetRb.AddForce(new Vector3(0, 100, 0) * 7f);

            if(Fade.instance && Fade.instance.mAnalytics)
                Fade.instance.mAnalytics.LogEvent("Character", "Selected", "Daphne", 1);
        }

        // Set last, so FixedUpdate only starts the run after the target fields above are filled.
        mLevelSelected = true;       
    }

    void enableButtons()
    {
        mGR.enabled = true;
    }

    /// <summary>
    /// Counts keys such as "Level2GoldenScoobySnack 7" (note the space) for indexes 0 to 99; higher
    /// indexes are never counted. The float total prints without decimals, for example "3".
    /// </summary>
    public void TotalGoldSnacks()
    {
        float total = 0;
        for(int i = 0; i < 100; i++)
        {
            if(PlayerPrefs.GetInt(mLevelToLoad + "GoldenScoobySnack " + i) == 1)
            {
                total++;
            }
        }

        mGoldenScoobySnacksLabel.text = total.ToString();
    }

    /// <summary>
    /// Same count as TotalGoldSnacks, using regular snack keys like "Level2ScoobySnack 0".
    /// </summary>
    public void TotalScoobySnacks()
    {
        float total = 0;
        for(int i = 0; i < 100; i++)
        {
            if(PlayerPrefs.GetInt(mLevelToLoad + "ScoobySnack " + i) == 1)
            {
                total++;
            }
        }

        mScoobySnacksLabel.text = total.ToString();
    }

    /// <summary>
    /// Fades into the scene named by mLevelToLoad, while the rain falls to volume 0 and pitch 0.7
    /// over 0.5 s.
    /// </summary>
    public void LoadLevel()
    {
        Fade.instance.FadeAndLoad(mLevelToLoad, 0f, true);
        iTween.AudioTo(mRain, 0, 0.7f, 0.5f);
    }

    /// <summary>
    /// Slides the panel to local x -3000 over 1 s.
    /// </summary>
    public void CharacterSelectBack()
    {
        iTween.MoveTo(mCanvasStuff.transform.gameObject, iTween.Hash("position", new Vector3(-3000, 0, 0), "time", 1.0, "islocal", true, "easetype", iTween.EaseType.easeOutQuad));
    }

    /// <summary>
    /// Deletes every saved value, including FirstViewing and Mute, so the next Start plays the
    /// first-viewing Level1 unlock again.
    /// </summary>
    public void ClearPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
    }
}
