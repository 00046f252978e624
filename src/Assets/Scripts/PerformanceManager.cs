/*
 * Toggles every listed object according to a button number: 0 flips its active state, 1 its
 * AudioSource, and 2 its Elevator component. Objects lacking that component are skipped, and other
 * numbers do nothing.
 */
using UnityEngine;

public class PerformanceManager : MonoBehaviour
{
	public GameObject[] allElevators;

	public void ToggleObjects (int buttonNumber)
	{
		if (buttonNumber == 0) {
			for (int i = 0; i < allElevators.Length; i++) {
				allElevators [i].SetActive (!allElevators [i].activeSelf);
			}
		} else if (buttonNumber == 1) {
			for (int i = 0; i < allElevators.Length; i++) {
				if (allElevators [i].GetComponent<AudioSource> ()) {
					allElevators [i].GetComponent<AudioSource> ().enabled = !allElevators [i].GetComponent<AudioSource> ().enabled;
				}
			}
		} else if (buttonNumber == 2) {
			for (int i = 0; i < allElevators.Length; i++) {
				if (allElevators [i].GetComponent<Elevator> ()) {
					allElevators [i].GetComponent<Elevator> ().enabled = !allElevators [i].GetComponent<Elevator> ().enabled;
				}
			}
		}
	}
}
