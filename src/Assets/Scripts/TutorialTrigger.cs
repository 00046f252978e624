/*
 * Shows a tutorial message once per tag when the character enters, recording in PlayerPrefs under
 * mStringTag that it was shown.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour {

    public string mStringTag;
	
	public void OnTriggerEnter2D(Collider2D _other){
        // An unset tag reads as 0, so the first pass shows the message.
        if (_other.gameObject == GameManager.instance.character.gameObject && PlayerPrefs.GetInt(mStringTag) == 0){
			InventoryManager.instance.ShowTutorialText(mStringTag);
			GetComponent<Collider2D>().enabled = false;
			InventoryManager.instance.mTutorialX.gameObject.SetActive(true);
            GameManager.instance.mTutorialCG.alpha = 1;
            PlayerPrefs.SetInt(mStringTag, 1);
            // The two treasure tutorials mark each other as shown; the map tutorial pulses the map
            // button and hides the close X.
            if (mStringTag == "treasure1Tutorial"){
                PlayerPrefs.SetInt("treasure1DoorTutorial", 1);
            }else if (mStringTag == "treasure1DoorTutorial"){
                PlayerPrefs.SetInt("treasure1Tutorial", 1);
            }else if (mStringTag == "mapTutorial"){
                InventoryManager.instance.PulseMapButton();
                InventoryManager.instance.mTutorialX.gameObject.SetActive(false);
            }
		}
	}
}
