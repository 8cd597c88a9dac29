using UnityEngine;

public class IntroScene : MonoBehaviour {

	private float SecondsToSpendOnIntro = 1.0f;
	// Use this for initialization
	void Start () {
		// The main menu opens on its main screen. Time scale 1 lets scaled time run at normal
		// speed.
		PlayerPrefs.SetString("MenuStartScreen", "Main");
		Time.timeScale = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.timeSinceLevelLoad > SecondsToSpendOnIntro) {
			Application.LoadLevel("MainMenu");
		}
	}
}
