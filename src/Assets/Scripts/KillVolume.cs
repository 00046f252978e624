/*
 * A behaviour whose Start and Update methods do nothing.
 */
using UnityEngine;

public class KillVolume : MonoBehaviour {	
	void Start () {
	
	}	
	void Update () {
	
	}
}
