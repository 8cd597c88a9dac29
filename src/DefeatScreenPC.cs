/*
 * Keyboard menu for the defeat screen. Down or S and Up or W move OptionMarker between
 * MenuOptions, Enter runs the chosen option, and Escape goes to the main menu. Option 0 is Next
 * Level, 1 is Retry and 2 is Exit. Start swaps option 0 for the NextLevelDisabled object when the
 * next level is locked or the current level index is 59.
 */
using UnityEngine;

public class DefeatScreenPC : MonoBehaviour {

	public InGameMenu IGMScript;

	public GameObject OptionMarker;

	public GameObject[] MenuOptions;
	private int CurrentOptionIndex = 0;

	private AudioSource ButtonSoundFX;
	public GameObject NextLevelDisabled;

	void Start () {
		ButtonSoundFX = GetComponent<AudioSource>();
		NextLevelDisabled.SetActive(false);
		// Locked means LastLevelUnlocked is no more than the current index plus one; for example
		// index 4 with LastLevelUnlocked 5 disables Next Level.
		if (PlayerPrefs.GetInt("LastLevelUnlocked") <= GameMaster.GM.GetCurrentLevelIndex()+1 ||  GameMaster.GM.GetCurrentLevelIndex() == 59) {
			MenuOptions[0].SetActive(false);
			NextLevelDisabled.SetActive(true);
			// Putting the disabled object in the array keeps ChooseMenuOption lining the marker up
			// with the visible entry.
			MenuOptions[0] = NextLevelDisabled;
		}
	}
	void Update () {
		KeyboardControls();
	}

	void KeyboardControls() {
		if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S)) {
			if(CurrentOptionIndex < MenuOptions.Length-1) {
				CurrentOptionIndex++;
				ChooseMenuOption(CurrentOptionIndex);
			}
			// The sound plays even when the index is already at the end and does not move.
			ButtonSoundFX.Play();	
		}
		if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W)) {
			if(CurrentOptionIndex > 0) {
				CurrentOptionIndex--;
				ChooseMenuOption(CurrentOptionIndex);
			}
			ButtonSoundFX.Play();	
		}
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)) {
			ButtonSoundFX.Play();
			OpenChosenOption();
		}
		if(Input.GetKeyDown(KeyCode.Escape)) {
			IGMScript.GoToMainMenu();
		}
	}
		
	public void ChooseMenuOption(int optionIndex) {
		// Only Y changes, so the marker stays in its column and lines up with the chosen row.
		OptionMarker.transform.position = new Vector3(OptionMarker.transform.position.x, MenuOptions[optionIndex].transform.position.y, OptionMarker.transform.position.z);
		CurrentOptionIndex = optionIndex;
	}

	void OpenChosenOption() {
		if(CurrentOptionIndex == 0)		//Next Level
		{
			// Repeats the check from Start, so Enter on a disabled Next Level does nothing.
			if (PlayerPrefs.GetInt("LastLevelUnlocked") <= GameMaster.GM.GetCurrentLevelIndex()+1 ||  GameMaster.GM.GetCurrentLevelIndex() == 59){
			}
			
			else{
				GameMaster.GM.StartNextMission();
			}
		}
		else if(CurrentOptionIndex == 1)	//Retry
		{
			// Prefs are saved before the restart, so they survive reloading the level.
			GameMaster.GM.SavePlayerPrefsVars();
			GameMaster.GM.RestartCurrentLevel();
		}
		else if(CurrentOptionIndex == 2)	//Exit
		{
			IGMScript.GoToMainMenu();
		}
	}

}
