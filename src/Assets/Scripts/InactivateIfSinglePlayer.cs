using UnityEngine;

public class InactivateIfSinglePlayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Only "1p" hides the object; "vs" with one human keeps it.
		if (GameMaster.GM.GetGameMode() == "1p") {
			gameObject.SetActive(false);
		}
	}
}
