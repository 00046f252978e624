/*
 * Runs the title screen. It sets the rain and master volume from the "Mute" preference and picks a
 * background to suit the screen shape. Buttons load the next scene with click sounds and slide the
 * language, policy and terms panels in and out. Panels show at local (0,0) and hide at local y
 * 2000, moving over one second; the open flags let each Show method close the panels it conflicts
 * with. Policy buttons open an address chosen by the current language code.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TitleSceneManager : MonoBehaviour {

    public GameObject mRain;
    public AudioClip mClickSound, mUIPopUpSound, mUIPopDownSound;
    public GameObject mBackground43, mBackground169;

	// modal menu stuff
	public GameObject modalMenuObject;
	bool languagesOpen;
	bool policiesOpen;
	bool termsOpen;
	public GameObject languagesObject;
	public GameObject policiesObject;
	public GameObject termsObject;
	public Text termsText;
	public ScrollRect termsScrollRect;
	public TextAsset termsEN, termsDE, termsES, termsFR, termsHU, termsKO, termsPL;
	
	void Start () {
        // When unmuted (0), the rain source fades to volume 1 at pitch 1 over 1.5 seconds; any
        // other value disables it.
        if (PlayerPrefs.GetInt("Mute") == 0){
            iTween.AudioTo(mRain, 1f, 1f, 1.5f);
        }else{
            mRain.GetComponent<AudioSource>().enabled = false;
        }
        // Only exactly 1 silences the listener, so a value of 2 would disable the rain but keep
        // the volume at 1.
        if (PlayerPrefs.GetInt("Mute") == 1){
            AudioListener.volume = 0;
        }else{
            AudioListener.volume = 1;
        }
	}

    void Update(){
        // Ratios above 1.5 use the wide background: 1920x1080 gives 1.78 and 1024x768 gives 1.33,
        // while exactly 3:2 picks the 4:3 background.
        if ((float)Screen.width / (float)Screen.height > 1.5f){
            mBackground169.gameObject.SetActive(true);
            mBackground43.gameObject.SetActive(false);
        }else{
            mBackground169.gameObject.SetActive(false);
            mBackground43.gameObject.SetActive(true);
        }
		// Escape closes the languages and policies panels but not the terms panel.
		if (Input.GetKeyDown(KeyCode.Escape)){
			if (languagesOpen){
				HideLanguagesModal();
			}
			if (policiesOpen){
				HidePoliciesModal();
			}
		}
    }

    public void ClickedVideoButton(){
        // The flag is set before fading to the movie scene.
        GameShell.instance.mClickedVideoButton = true;
        Fade.instance.FadeAndLoad("MovieScene", 0f, true);
        if (PlayerPrefs.GetInt("Mute") == 0){
            GetComponent<AudioSource>().PlayOneShot(mClickSound);
        }
    }

    public void LoadLevelSelect(){
        // The map loads only when "VideoWatched" is 1; otherwise the movie plays first.
        if (PlayerPrefs.GetInt("VideoWatched") == 1){
            Fade.instance.FadeAndLoad("Map", 0f, true);
        }else{
            Fade.instance.FadeAndLoad("MovieScene", 0f, true);
        }
        // Fades the rain out over half a second during the transition.
        iTween.AudioTo(mRain, 0f, 1f, 0.5f);
        if (PlayerPrefs.GetInt("Mute") == 0){
            GetComponent<AudioSource>().PlayOneShot(mClickSound);
        }
    }

    /// <summary>
    /// Plays the pop-up or pop-down sound unless muted.
    /// </summary>
    public void PlayUISound(bool popUp){
        if (popUp){
            if (PlayerPrefs.GetInt("Mute") == 0){
                GetComponent<AudioSource>().PlayOneShot(mUIPopUpSound);
            }
        }else{
            if (PlayerPrefs.GetInt("Mute") == 0){
                GetComponent<AudioSource>().PlayOneShot(mUIPopDownSound);
            }
        }
    }

	/// <summary>
	/// Opening languages closes policies and terms; terms is closed with false so that policies
	/// does not reopen.
	/// </summary>
	public void ShowLanguagesModal() {
		languagesOpen = true;
		
		// hide policies modal if it's open
		if (policiesOpen) {
			HidePoliciesModal();
		}
		
		// hide terms modal if it's open
		if (termsOpen) {
			HideTermsModal(false);
		}
		
		// move languages modal into view
		iTween.MoveTo( languagesObject, iTween.Hash( "position", new Vector3( 0f, 0f, 0), "time", 1f, "islocal", true ) );
	}
	
	public void HideLanguagesModal() {
		languagesOpen = false;
		
		// move languages modal out of view
		iTween.MoveTo( languagesObject, iTween.Hash( "position", new Vector3( 0f, 2000f, 0), "time", 1f, "islocal", true ) );
	}
	
	/// <summary>
	/// Closes languages only; terms is closed separately through HideTermsModal.
	/// </summary>
	public void ShowPoliciesModal() {
		policiesOpen = true;
		
		// hide languages modal if it's open
		if (languagesOpen) {
			HideLanguagesModal();
		}
		
		// move policies modal into view
		iTween.MoveTo( policiesObject, iTween.Hash( "position", new Vector3( 0f, 0f, 0), "time", 1f, "islocal", true ) );
	}
	
	public void HidePoliciesModal() {
		policiesOpen = false;
		
		// move policies modal out of view
		iTween.MoveTo( policiesObject, iTween.Hash( "position", new Vector3( 0f, 2000f, 0), "time", 1f, "islocal", true ) );
	}
	
	/// <summary>
	/// Fills the terms text from the asset that matches the language code, falling back to English
	/// for codes not listed. It then closes policies, slides the terms panel in and resets the
	/// scroll position.
	/// </summary>
	public void ShowTermsModal() {
		termsOpen = true;
		
		// get language out
		string currentLanguage = Language.CurrentLanguage().ToString();
		
		if (currentLanguage == "EN" ) {
			termsText.text = termsEN.text;
		} else if (currentLanguage == "DE" ) {
			termsText.text = termsDE.text;
		} else if (currentLanguage == "ES" ) {
			termsText.text = termsES.text;
		} else if (currentLanguage == "FR" ) {
			termsText.text = termsFR.text;
		} else if (currentLanguage == "HU" ) {
			termsText.text = termsHU.text;
		} else if (currentLanguage == "PL" ) {
			termsText.text = termsPL.text;
		} else if (currentLanguage == "KO" ) {
			termsText.text = termsKO.text;
		} else {
			// default to EN
			termsText.text = termsEN.text;
		}
		
		// hide policies modal
		HidePoliciesModal();
		
		// move terms modal into view
		iTween.MoveTo( termsObject, iTween.Hash( "position", new Vector3( 0f, 0f, 0), "time", 1f, "islocal", true ) );
		
		// fix scroll view position
		StartCoroutine( resetTermsScrollPosition() );

	}
	
	/// <summary>
	/// Waits until the end of the frame so the new text's layout is built before normalized y is
	/// set to 1, which is the top of the scroll view.
	/// </summary>
	IEnumerator resetTermsScrollPosition(){
        yield return new WaitForEndOfFrame();
        termsScrollRect.normalizedPosition = new Vector2(0, 1);
    }
	
	/// <summary>
	/// Passing true returns to the policies panel; false just hides the terms.
	/// </summary>
	public void HideTermsModal( bool shouldShowPolicies ) {
		termsOpen = false;
		
		// display policies modal
		if (shouldShowPolicies) {
			ShowPoliciesModal();
		}
		
		// move terms modal out of view
		iTween.MoveTo( termsObject, iTween.Hash( "position", new Vector3( 0f, 2000f, 0), "time", 1f, "islocal", true ) );
	}
	
	/// <summary>
	/// English and any language not listed keep the default address; the other codes each pick a
	/// localized one.
	/// </summary>
	public void ShowPrivacyPolicy() {
		// get language out
		string currentLanguage = Language.CurrentLanguage().ToString();
		
		string urlToLoad = "http://publisher.example/go/7/privacy";
		
		if (currentLanguage == "DE" ) {
			urlToLoad = "http://publisher.example/de-de/go/7/privacy";
		} else if (currentLanguage == "ES" ) {
			urlToLoad = "http://publisher.example/es-es/go/7/privacy";
		} else if (currentLanguage == "FR" ) {
			urlToLoad = "http://publisher.example/fr-fr/go/7/privacy";
		} else if (currentLanguage == "HU" ) {
			urlToLoad = "http://publisher.example/hu-hu/go/7/privacy";
		} else if (currentLanguage == "PL" ) {
			urlToLoad = "http://publisher.example/pl-pl/go/7/privacy";
		} else if (currentLanguage == "KO" ) {
			urlToLoad = "http://publisher.example/ko-kr/go/7/privacy";
		}
		
		Application.OpenURL(urlToLoad);
	}
	
	/// <summary>
	/// Uses the same language rules as ShowPrivacyPolicy, for the cookie page.
	/// </summary>
	public void ShowCookiesPolicy() {
		// get language out
		string currentLanguage = Language.CurrentLanguage().ToString();
		
		string urlToLoad = "http://publisher.example/go/7/cookie";
		
		if (currentLanguage == "DE" ) {
			urlToLoad = "http://publisher.example/de-de/go/7/cookie";
		} else if (currentLanguage == "ES" ) {
			urlToLoad = "http://publisher.example/es-es/go/7/cookie";
		} else if (currentLanguage == "FR" ) {
			urlToLoad = "http://publisher.example/fr-fr/go/7/cookie";
		} else if (currentLanguage == "HU" ) {
			urlToLoad = "http://publisher.example/hu-hu/go/7/cookie";
		} else if (currentLanguage == "PL" ) {
			urlToLoad = "http://publisher.example/pl-pl/go/7/cookie";
		} else if (currentLanguage == "KO" ) {
			urlToLoad = "http://publisher.example/ko-kr/go/7/cookie";
		}
		
		Application.OpenURL(urlToLoad);
	}

    /// <summary>
    /// Marks levels 1 to 5 as completed and unlocked, clears "ShowKeyAnimation" and sets
    /// "BeatBlackKnight" in PlayerPrefs.
    /// </summary>
    public void UnlockAllLevels(){
        PlayerPrefs.SetInt("Level1Completed", 1);
        PlayerPrefs.SetInt("Level2Completed", 1);
        PlayerPrefs.SetInt("Level3Completed", 1);
        PlayerPrefs.SetInt("Level4Completed", 1);
        PlayerPrefs.SetInt("Level5Completed", 1);
        PlayerPrefs.SetInt("Level1Unlocked", 1);
        PlayerPrefs.SetInt("Level2Unlocked", 1);
        PlayerPrefs.SetInt("Level3Unlocked", 1);
        PlayerPrefs.SetInt("Level4Unlocked", 1);
        PlayerPrefs.SetInt("Level5Unlocked", 1);
        PlayerPrefs.SetInt("ShowKeyAnimation", 0);
        PlayerPrefs.SetInt("BeatBlackKnight", 1);
    }
}
