using UnityEngine;

public class FullscreenFix : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
	}
}
