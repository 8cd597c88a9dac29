/*
 * Drives the in-game overlay for a mission. At Start it swaps the PC variants of the end screens
 * and briefing into the shared fields and hides every menu and end screen. It then shows the
 * weapon choice, tutorial or first-time help to suit the game mode and saved preferences, and
 * registers itself with GameMaster through SetInGameMenuScript. OpenOrCloseInGameMenu is the hub:
 * it hides or restores the player control buttons and mode UI, calls GameMaster.PauseGame, and
 * tracks in InGameMenuActive whether the pause menu is open. Each end-screen trigger runs it
 * first, and the button handlers restart, advance the mission or leave the scene.
 */
using UnityEngine;
using System.Collections;

public class InGameMenu : MonoBehaviour {
	/// <summary>
	/// True while the pause menu is open. It is set and cleared by the open and close branches of
	/// OpenOrCloseInGameMenu and cleared by RestartLevel, but left unchanged when the mission has
	/// ended.
	/// </summary>
	private bool InGameMenuActive;
	
	public GameObject ToMainButton;
	public GameObject RestartButton;
	public GameObject ContinueGameButton;

	public GameObject DeathMatchUI;
	public GameObject SkullsFallingUI;

	public GameObject MissionBriefing;
	public GameObject VictoryScreen;
	public GameObject DefeatScreen;

	public GameObject VSGreenWinsScreen;
	public GameObject VSPurpleWinsScreen;

	public GameObject PauseButton;
	public GameObject StartTutorial;
	public GameObject TwoPlayerTutorial;

	public GameObject HowToPlayMenu;

	public GameObject FirstTimeHowToPayMenu;

	public GameObject VSUI;

	public GameObject BallUI;

	public GameObject StartCounter;
	public GameObject ScoreUIObject;

	public GameObject WaveCounterUI;

	public GameObject GreenWinsRound;
	public GameObject PurpleWinsRound;

	public GameObject EveryplayReplayButton;

	public GameObject ChooseWeaponFolderP1;
	public GameObject ChooseWeaponFolderP2;
	public GameObject P1ReadyButton;
	public GameObject P2ReadyButton;
  /// <summary>
  /// Remembers that StartCounter was visible when the menu opened, so the closing branch can show
  /// it again and then clear this flag.
  /// </summary>
  private bool StartCounterActiveWhilePaused;

	public GameObject P1Button;
	public GameObject P2Button;
	
	public GameObject P1LeftButton;
	public GameObject P1RightButton;
	public GameObject P1LeftButtonHalf;
	public GameObject P1RightButtonHalf;
	public GameObject P2LeftButton;
	public GameObject P2RightButton;
	
	public GameObject NextLevelButtonDefeatScreen;
	public GameObject NextLevelButtonDisabledDefeatScreen;
	
	public GameObject NextLevelButtonVictoryScreen;
	public GameObject NextLevelButtonDisabledVictoryScreen;

	public GameObject SurvivalEndingScreen;
	public tk2dTextMesh SurvivalEndingTitle;
	public tk2dTextMesh SurvivalEnemiesKilledText;
	
	public tk2dTextMesh MissionBriefingHighScoreText;

	public GameObject VictoryScreenPC;
	public GameObject NextLevelButtonVictoryScreenPC;
	public GameObject NextLevelButtonDisabledVictoryScreenPC;
	public GameObject MissionBriefingPC;
	public GameObject SurvivalEndingScreenPC;
	public tk2dTextMesh SurvivalEndingTitlePC;
	public tk2dTextMesh SurvivalEnemiesKilledTextPC;

	public GameObject VSVictoryScreenGreenPC;
	public GameObject VSVictoryScreenPurplePC;

	public GameObject NextLevelButtonDefeatScreenPC;
	public GameObject NextLevelButtonDisabledDefeatScreenPC;
	public GameObject DefeatScreenPC;

	private float SecondsToWaitBeforeReplayButton = 4.25f;
	
	void Start () {

		// Mirrors the two half-size control buttons and the P1 ready button horizontally when
		// one-hand controls are on but not set to the left. This applies only when player one
		// plays alone, in 1p or in vs with Vs1p. Example: a localPosition.x of -2.5 becomes 2.5,
		// with y and z unchanged.
		if (GameMaster.GM.GetGameMode() == "1p" || (GameMaster.GM.GetGameMode() == "vs" && PlayerPrefsX.GetBool("Vs1p"))) {
			if (PlayerPrefsX.GetBool("OneHandControlsOn")) {
				if (!PlayerPrefsX.GetBool("OneHandControlsOnLeft")) {
					P1LeftButtonHalf.transform.localPosition = new Vector3(P1LeftButtonHalf.transform.localPosition.x * -1, P1LeftButtonHalf.transform.localPosition.y, P1LeftButtonHalf.transform.localPosition.z);
					P1RightButtonHalf.transform.localPosition = new Vector3(P1RightButtonHalf.transform.localPosition.x * -1, P1RightButtonHalf.transform.localPosition.y, P1RightButtonHalf.transform.localPosition.z);
					P1ReadyButton.transform.localPosition = new Vector3(P1ReadyButton.transform.localPosition.x * -1, P1ReadyButton.transform.localPosition.y, P1ReadyButton.transform.localPosition.z);
				}
			}
		}

		PauseButton.transform.localScale = new Vector3(0.2f, 0.2f, 0.0f);
		PauseButton.transform.localPosition = new Vector3(PauseButton.transform.localPosition.x, 3.75f, PauseButton.transform.localPosition.z);

		// Every later method uses these fields, so assigning the PC objects here routes all later
		// SetActive calls to the PC screens.
		VictoryScreen = VictoryScreenPC;
		NextLevelButtonDisabledVictoryScreen = NextLevelButtonDisabledVictoryScreenPC;
		NextLevelButtonVictoryScreen = NextLevelButtonVictoryScreenPC;
		MissionBriefing = MissionBriefingPC;
		MissionBriefing.SetActive(false);
		SurvivalEndingScreen = SurvivalEndingScreenPC;
		SurvivalEndingTitle = SurvivalEndingTitlePC;
		SurvivalEnemiesKilledText = SurvivalEnemiesKilledTextPC;

		VSGreenWinsScreen = VSVictoryScreenGreenPC;
		VSPurpleWinsScreen = VSVictoryScreenPurplePC;

		NextLevelButtonDefeatScreen = NextLevelButtonDefeatScreenPC;
		NextLevelButtonDisabledDefeatScreen = NextLevelButtonDisabledDefeatScreenPC;
		DefeatScreen = DefeatScreenPC;

		EveryplayReplayButton.SetActive(false);

		GreenWinsRound.SetActive(false);
		PurpleWinsRound.SetActive(false);


		ToMainButton.SetActive(false);
		RestartButton.SetActive(false);
		ContinueGameButton.SetActive(false);
		MissionBriefing.SetActive(false);
		VictoryScreen.SetActive(false);
		DefeatScreen.SetActive(false);
		SurvivalEndingScreen.SetActive(false);
		VSGreenWinsScreen.SetActive(false);
		VSPurpleWinsScreen.SetActive(false);

				HowToPlayMenu.SetActive(false);
		DeathMatchUI.SetActive(false);
		SkullsFallingUI.SetActive(false);
		
		ChooseWeaponFolderP2.SetActive(false);
		P1ReadyButton.SetActive(false);
		P2ReadyButton.SetActive(false);
		StartTutorial.SetActive(false);
		
		// In vs the weapon choice is shown for player one, and for player two only when Vs1p is
		// off; the first-time branch below may hide both again.
		if (GameMaster.GM.GetGameMode() == "vs") {
			ChooseWeaponFolderP1.SetActive(true);
			if (!PlayerPrefsX.GetBool("Vs1p")) {
				ChooseWeaponFolderP2.SetActive(true);
			}
		}

		// Only the presence of the key is checked, not its value. Without it the first-time help
		// is shown, and every control, ready button and weapon choice stays hidden until
		// FirstTimeTutorialInactivate runs.
		if (PlayerPrefs.HasKey("TutorialSeenOnce")) {
			FirstTimeHowToPayMenu.SetActive(false);
			StartTutorial.SetActive(true);
		}
		else {
			FirstTimeHowToPayMenu.SetActive(true);
			ChooseWeaponFolderP1.SetActive(false);
			P1ReadyButton.SetActive(false);
			ChooseWeaponFolderP2.SetActive(false);
			P2ReadyButton.SetActive(false);
			StartTutorial.SetActive(false);
			P1Button.SetActive(false);
			P2Button.SetActive(false);
			P1LeftButton.SetActive(false);
			P2LeftButton.SetActive(false);
			P1RightButton.SetActive(false);
			P2RightButton.SetActive(false);
			P1LeftButtonHalf.SetActive(false);
			P1RightButtonHalf.SetActive(false);
		}

		ScoreUIObject.SetActive(false);
		
		if (GameMaster.GM.GetGameMode() == "vs") {
			VSUI.SetActive(true);
			BallUI.SetActive(false);
		}
		else {
			VSUI.SetActive(false);
			BallUI.SetActive(false);
		}

		GameMaster.GM.SetInGameMenuScript(this);

		// Vs has no high score, so the text is hidden; other modes show the value LevelArraysInfo
		// reports for the level at its start.
		if (GameMaster.GM.GetGameMode() == "vs") {
			MissionBriefingHighScoreText.gameObject.SetActive(false);
		}
		else {
			MissionBriefingHighScoreText.text = "HIGH SCORE: " + LevelArraysInfo.LAI.GetCurrentLevelHighScoreAtStart();
		}

	}

	/// <summary>
	/// Called when the first-time help is dismissed. It shows the tutorial and player one's weapon
	/// choice and stores TutorialSeenOnce so later Starts skip the help. Player two's weapon choice
	/// and the control buttons are not touched here.
	/// </summary>
	public void FirstTimeTutorialInactivate() {
		FirstTimeHowToPayMenu.SetActive(false);
		StartTutorial.SetActive(true);
		ChooseWeaponFolderP1.SetActive(true);
		PlayerPrefsX.SetBool("TutorialSeenOnce", true);
	}

	public void TriggerSurvivalEndingScreen() {
		// When GetMissionEnded is true this runs the ended branch, which hides controls and mode
		// UI and calls PauseGame; otherwise it would open or close the pause menu instead.
		OpenOrCloseInGameMenu();
		MissionBriefing.SetActive(false);
		PauseButton.SetActive(false);
		SurvivalEndingScreen.SetActive(true);
		// Time since the level loaded is split into whole minutes and leftover whole seconds.
		// Example: 200.7 s gives minutes 3 and seconds 20.
		int minutes = Mathf.FloorToInt(Time.timeSinceLevelLoad / 60F);
		int seconds = Mathf.FloorToInt(Time.timeSinceLevelLoad - minutes * 60);

		// The thresholds are checked independently, so 10 minutes or more calls all three unlocks,
		// while 3 to 4 minutes calls only the first.
		if (minutes >= 3) {
			Achievements.ACH.SurvivedThreeMinutesUnlock();
		}
		if (minutes >= 5) {
			Achievements.ACH.SurvivedFiveMinutesUnlock();
		}
		if (minutes >= 10) {
			Achievements.ACH.SurvivedTenMinutesUnlock();
		}

		string niceTime = string.Format("{00:00}:{1:00}", minutes, seconds);
		SurvivalEndingTitle.text = "YOU SURVIVED FOR:\n" + niceTime;
		SurvivalEnemiesKilledText.text = "ENEMIES\nKILLED:\n" + GameMaster.GM.GetKillsDuringLevel();
		
		GameMaster.GM.CustomShake(0.2f, 0.005f, 0f);
		StartCoroutine(WaitAndShowReplayButton());
	}

	public void TriggerVictoryScreen() {
		OpenOrCloseInGameMenu();
		MissionBriefing.SetActive(false);
		PauseButton.SetActive(false);
		VictoryScreen.SetActive(true);

		// The next level is offered unless this is the final level. Example: with 10 levels, index
		// 9 gives 9 + 1 == 10, so only the disabled button shows.
		if (GameMaster.GM.GetCurrentLevelIndex() + 1 == LevelArraysInfo.LAI.GetLevelAmount()) {
			NextLevelButtonVictoryScreen.SetActive(false);
			NextLevelButtonDisabledVictoryScreen.SetActive(true);
		}
		else {
			NextLevelButtonVictoryScreen.SetActive(true);
			NextLevelButtonDisabledVictoryScreen.SetActive(false);
		}

		GameMaster.GM.CustomShake(0.2f, 0.005f, 0f);
		StartCoroutine(WaitAndShowReplayButton());
	}

	public void EveryplayPlayRecording() {
		if (Everyplay.IsRecording()) {
			Everyplay.StopRecording();
		}
		Everyplay.ShowSharingModal();
	}

	/// <summary>
	/// Round-win banners only hide the pause button; unlike the match-end triggers they neither
	/// pause nor hide the controls.
	/// </summary>
	public void ShowRoundWonByGreen() {
		PauseButton.SetActive(false);
		GreenWinsRound.SetActive(true);
	}

	public void ShowRoundWonByPurple() {
		PauseButton.SetActive(false);
		PurpleWinsRound.SetActive(true);
	}

	public IEnumerator WaitAndShowReplayButton() {
		yield return null;
	}
	
	/// <summary>
	/// Same sequence as TriggerVictoryScreen but for a green vs match win, with no next-level
	/// buttons to choose between.
	/// </summary>
	public void TriggerGreenWinsScreen() {
		OpenOrCloseInGameMenu();
		MissionBriefing.SetActive(false);
		PauseButton.SetActive(false);
		VSGreenWinsScreen.SetActive(true);

		GameMaster.GM.CustomShake(0.2f, 0.005f, 0f);
		StartCoroutine(WaitAndShowReplayButton());
	}

	public void TriggerPurpleWinsScreen() {
		OpenOrCloseInGameMenu();
		MissionBriefing.SetActive(false);
		PauseButton.SetActive(false);
		VSPurpleWinsScreen.SetActive(true);
		
		GameMaster.GM.CustomShake(0.2f, 0.005f, 0f);
		StartCoroutine(WaitAndShowReplayButton());
	}

	public void TriggerDefeatScreen() {
		OpenOrCloseInGameMenu();
		MissionBriefing.SetActive(false);
		PauseButton.SetActive(false);
		DefeatScreen.SetActive(true);

		// Next level is enabled only when LastLevelUnlocked is greater than index + 1. Example: at
		// index 2, LastLevelUnlocked 3 gives 3 <= 3, so the disabled button shows, while
		// LastLevelUnlocked 4 enables it.
		if (PlayerPrefs.GetInt("LastLevelUnlocked") <= GameMaster.GM.GetCurrentLevelIndex() + 1) {
			NextLevelButtonDefeatScreen.SetActive(false);
			NextLevelButtonDisabledDefeatScreen.SetActive(true);
		}
		else {
			NextLevelButtonDefeatScreen.SetActive(true);
			NextLevelButtonDisabledDefeatScreen.SetActive(false);
		}
		
		GameMaster.GM.CustomShake(0.2f, 0.005f, 0f);
		StartCoroutine(WaitAndShowReplayButton());
	}

	public void GoToMainMenu() {
		// The recording is stopped where Everyplay is supported. Preferences are saved, the music
		// player destroyed and stats sent before the MainMenu scene loads.
		if (Everyplay.IsSupported()) {
			Everyplay.StopRecording();
		}

		GameMaster.GM.SavePlayerPrefsVars();
		MusicPlayer.Instance.DestroyMusicPlayer();
		Achievements.ACH.SendStatsAndAchievementInfoToSteam();
		Application.LoadLevel("MainMenu");
	}
	
	public bool GetInGameMenuActive() {
		return InGameMenuActive;
	}

	public void RestartLevel() {
		// Clears the menu flag and calls PauseGame, as the closing branch of OpenOrCloseInGameMenu
		// does. It then hides the menu, saves preferences and reloads through RestartCurrentLevel.
		InGameMenuActive = false;
		GameMaster.GM.PauseGame();
		ToMainButton.SetActive(false);
		RestartButton.SetActive(false);
		ContinueGameButton.SetActive(false);

		MissionBriefing.SetActive(false);

		GameMaster.GM.SavePlayerPrefsVars();
		
		GameMaster.GM.RestartCurrentLevel();
	}

	public void StartNextMission() {
		// Mission 5 is treated as the last of a level: CurrentLevel becomes
		// GetCurrentLevelMinusOne() + 2 and the mission resets to 1. Example: a minus-one value of
		// 2 with mission 5 stores CurrentLevel 4 and CurrentMission 1, while mission 3 stores
		// CurrentMission 4.
		if (GameMaster.GM.GetCurrentMission() == 5) {
			PlayerPrefs.SetInt("CurrentLevel", GameMaster.GM.GetCurrentLevelMinusOne() + 2);
			PlayerPrefs.SetInt("CurrentMission", 1);
		}
		else {
			PlayerPrefs.SetInt("CurrentMission", GameMaster.GM.GetCurrentMission() + 1);
		}

		// The new level and mission are written to PlayerPrefs before saving and restarting.
		GameMaster.GM.SavePlayerPrefsVars();
		GameMaster.GM.RestartCurrentLevel();
	}

	public void SwitchToHowToPLayMenu() {
		HowToPlayMenu.SetActive(true);
		ToMainButton.SetActive(false);
		RestartButton.SetActive(false);
		ContinueGameButton.SetActive(false);
		MissionBriefing.SetActive(false);
	}
	
	/// <summary>
	/// Restores the pause-menu buttons and briefing that SwitchToHowToPLayMenu hid.
	/// </summary>
	public void SwitchFromHowToPlayMenu() {
		HowToPlayMenu.SetActive(false);
		ToMainButton.SetActive(true);
		RestartButton.SetActive(true);
		ContinueGameButton.SetActive(true);
		MissionBriefing.SetActive(true);
	}

	public void SetVisibilitiesAfterPlayersReady() {
		// Outside vs, mission types 1 and 2 show the deathmatch UI, type 3 shows the
		// falling-skulls UI and other types show neither, and the score UI appears. Vs shows VSUI
		// and keeps the score hidden.
		if (GameMaster.GM.GetGameMode() != "vs") {
			if (GameMaster.GM.GetMissionType() == 1 || GameMaster.GM.GetMissionType() == 2) {
				DeathMatchUI.SetActive(true);
			}
			if (GameMaster.GM.GetMissionType() == 3) {
				SkullsFallingUI.SetActive(true);
			}

			ScoreUIObject.SetActive(true);
		}
		else {
			VSUI.SetActive(true);
			ScoreUIObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Loads the CampaignOutro scene after destroying the music player and sending stats; unlike
	/// GoToMainMenu it neither saves preferences nor stops recording.
	/// </summary>
	public void StartCampaignOutro() {
		MusicPlayer.Instance.DestroyMusicPlayer();
		Achievements.ACH.SendStatsAndAchievementInfoToSteam();
		Application.LoadLevel("CampaignOutro");
	}

	/// <summary>
	/// Three-way switch. When the mission has ended it only hides controls and mode UI and pauses,
	/// leaving InGameMenuActive as it was. Otherwise it opens the pause menu if InGameMenuActive is
	/// false, or closes it if true.
	/// </summary>
	public void OpenOrCloseInGameMenu() {

		if (GameMaster.GM.GetMissionEnded()) {

			P1Button.SetActive(false);
			P1LeftButton.SetActive(false);
			P1RightButton.SetActive(false);
            P1LeftButtonHalf.SetActive(false);
			P1RightButtonHalf.SetActive(false);
			if (GameMaster.GM.GetGameMode() != "1p" || !(GameMaster.GM.GetGameMode() == "vs" && PlayerPrefsX.GetBool("Vs1p"))) {
				P2Button.SetActive(false);
				P2LeftButton.SetActive(false);
				P2RightButton.SetActive(false);
			}
			
			if (GameMaster.GM.GetGameMode() != "vs") {
				if (GameMaster.GM.GetMissionType() == 1 || GameMaster.GM.GetMissionType() == 2) {
					DeathMatchUI.SetActive(false);
				}
				if (GameMaster.GM.GetMissionType() == 3) {
					SkullsFallingUI.SetActive(false);
				}
			}

			GameMaster.GM.PauseGame();
		}
		else if (!InGameMenuActive) {
			InGameMenuActive = true;
			GameMaster.GM.LowerMusicVolumeForMenu(true);
						
			GameMaster.GM.PauseGame();

			ToMainButton.SetActive(true);
			RestartButton.SetActive(true);
			ContinueGameButton.SetActive(true);
			
			MissionBriefing.SetActive(true);

			StartTutorial.SetActive(false);
			TwoPlayerTutorial.SetActive(false);

			P1Button.SetActive(false);
			P1LeftButton.SetActive(false);
			P1RightButton.SetActive(false);
            P1LeftButtonHalf.SetActive(false);
			P1RightButtonHalf.SetActive(false);

			if (GameMaster.GM.GetGameMode() != "1p" || !(GameMaster.GM.GetGameMode() == "vs" && PlayerPrefsX.GetBool("Vs1p"))) {
				P2Button.SetActive(false);
				P2LeftButton.SetActive(false);
				P2RightButton.SetActive(false);
			}
			
			if (GameMaster.GM.GetGameMode() != "vs") {
				if (GameMaster.GM.GetMissionType() == 1 || GameMaster.GM.GetMissionType() == 2) {
					DeathMatchUI.SetActive(false);
				}
				if (GameMaster.GM.GetMissionType() == 3) {
					SkullsFallingUI.SetActive(false);
				}
			}

      if (StartCounter.activeInHierarchy) {
		 	  StartCounter.SetActive(false);
        StartCounterActiveWhilePaused = true;
		  }
		}
		else {
			InGameMenuActive = false;
			GameMaster.GM.LowerMusicVolumeForMenu(false);
			
			GameMaster.GM.PauseGame();
			
			ToMainButton.SetActive(false);
			RestartButton.SetActive(false);
			ContinueGameButton.SetActive(false);
			MissionBriefing.SetActive(false);
			HowToPlayMenu.SetActive(false);

			// Before the game has started in a mode other than 1p, closing the menu brings back
			// the two-player tutorial that opening it hid.
			if (!GameMaster.GM.GetGameStarted() && GameMaster.GM.GetGameMode() != "1p") {
				TwoPlayerTutorial.SetActive(true);
			}
			
			// With single-button controls each player gets one button. With two-button controls,
			// player one alone gets the half-size pair if one-hand controls are on and the
			// full-size pair otherwise. In shared-screen play player one always gets the half-size
			// pair.
			if (!GameMaster.GM.GetUsingTwoButtonControls()) {
				P1Button.SetActive(true);
			}
			else {
				if (GameMaster.GM.GetGameMode() == "1p" || (GameMaster.GM.GetGameMode() == "vs" && PlayerPrefsX.GetBool("Vs1p"))) {
					if (PlayerPrefsX.GetBool("OneHandControlsOn")) {
						P1LeftButtonHalf.SetActive(true);
						P1RightButtonHalf.SetActive(true);
					}
					else {
						P1LeftButton.SetActive(true);
						P1RightButton.SetActive(true);
					}
				}
				else {
					P1LeftButtonHalf.SetActive(true);
					P1RightButtonHalf.SetActive(true);
				}
			}

			// Player two's buttons return only when a second human plays, meaning not 1p and not
			// vs with Vs1p.
			if (GameMaster.GM.GetGameMode() != "1p") {

				if (!(GameMaster.GM.GetGameMode() == "vs" && PlayerPrefsX.GetBool("Vs1p"))) {
					if (!GameMaster.GM.GetUsingTwoButtonControls()) {
						P2Button.SetActive(true);
					}
					else {
						P2LeftButton.SetActive(true);
						P2RightButton.SetActive(true);
					}
				}
			}
			
			if (GameMaster.GM.GetGameMode() != "vs") {
				if (GameMaster.GM.GetMissionType() == 1 || GameMaster.GM.GetMissionType() == 2) {
					DeathMatchUI.SetActive(true);
				}
				if (GameMaster.GM.GetMissionType() == 3) {
					SkullsFallingUI.SetActive(true);
				}
			}
			else {
				VSUI.SetActive(true);
			}

      if (StartCounterActiveWhilePaused) {
		  	StartCounter.SetActive(true);
        StartCounterActiveWhilePaused = false;
      }
		}
	}
}
