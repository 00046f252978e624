/*
 * Disables the PC child on mobile platforms and the Mobile child on other platforms. Any reference
 * left unassigned is looked up by name first.
 */
using UnityEngine;

public class HideChildBasedOnPlatform : MonoBehaviour {
	public GameObject mMobile;
	public GameObject mPC;
	
	void Start () {
		if (!mMobile) {
			mMobile = transform.FindChild ("Mobile").gameObject;
		}
		if (!mPC) {
			mPC = transform.FindChild ("PC").gameObject;
		}
		if(Application.isMobilePlatform){
			mPC.SetActive (false);
		}else{
			mMobile.SetActive(false);
		}
	}
}
