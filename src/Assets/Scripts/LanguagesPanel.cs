/*
 * Switches the game's language and slides this panel in or out. ChangeLanguage may save the chosen
 * code, switches Language, then refreshes each LocalizedText gathered in Awake. Toggle flips the
 * showing state and animates the panel through MoveWindow.
 */
using UnityEngine;
using System.Collections;

public class LanguagesPanel : MonoBehaviour {
	
	private LocalizedText[] localizedText;
    private bool showing = false;
    
    public AudioClip mClickSound;
    
    

    void Awake() {    
    	// Only LocalizedText objects present when this panel wakes are gathered, so ones created
    	// later are not refreshed.
    	localizedText = FindObjectsOfType(typeof(LocalizedText)) as LocalizedText[];
    }    
	
	public void ChangeLanguage(string countryCode) {
	
	
		// The code is stored and translations repopulated only off web and mobile players.
		if(!Application.isWebPlayer && !Application.isMobilePlatform) {
			PlayerPrefs.SetString("CurrentCode", countryCode);
			Fade.instance.GetComponent<LanguageDictionary>().PopulateTranslations();
		}	
	
		Language.SwitchLanguage(countryCode);
	
		if(localizedText.Length > 0) {				
			for(int i = 0; i < localizedText.Length; i++) {
				localizedText[i].SetText();
			}
		}    
	}
	
	public void Toggle() {
        showing = !showing;
        // Stopping the running tween first keeps a quick second toggle from fighting the first
        // move.
        iTween.Stop(gameObject);
        // GetInt returns 0 when Mute is unset, so the click plays by default.
        if(PlayerPrefs.GetInt("Mute") == 0){
          this.GetComponent<AudioSource>().PlayOneShot(mClickSound);
        }
        if(showing) {
            StartCoroutine(MoveWindow(true));
        } else {
            StartCoroutine(MoveWindow(false));
        }
    }
    
    
	IEnumerator MoveWindow(bool show) {
        yield return new WaitForEndOfFrame();
        Vector3 newPosition = Vector3.zero;
        // A shown panel goes to local origin; a hidden one to 2000 units up.
        if (!show) {
        	newPosition = new Vector3(0, 2000, 0);
        }
        iTween.MoveTo(
        	gameObject, 
        	iTween.Hash("position", newPosition, "time", 1f, "islocal", true)
        );        
    }
}
