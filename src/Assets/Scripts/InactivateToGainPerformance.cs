/*
 * Disables its GameObject at Start when low-performance settings are on.
 */
using UnityEngine;

public class InactivateToGainPerformance : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (GameMaster.GM.GetLowPerformanceSettingsOn()) {
			gameObject.SetActive(false);
		}
	}
}
