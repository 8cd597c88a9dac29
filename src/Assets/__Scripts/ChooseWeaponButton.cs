/*
 * Runs the pre-round weapon panel for one hero, tagged Player or Player2, while the game is paused
 * and the in-game menu is disabled. Start restores the last weapon from PlayerPrefs or defaults to
 * Scimitar. In vs mode it forces GameMaster's randomized weapon instead. It then hides every panel
 * part until ShowChooseWeaponScreenParts reveals the buttons according to unlock state. A choose
 * method sets the weapon and calls PlayerOneReady or PlayerTwoReady, which record readiness in
 * GameMaster and destroy the panel's parent. Once both flags are set, StartActualGame resumes
 * play, enables the control buttons for the mode and marks the game started. Player two uses a
 * separate instance under ChooseWeaponFolderP2.
 */
using UnityEngine;

public class ChooseWeaponButton : MonoBehaviour {

    /// <summary>
    /// Indices here match the unlock-order button arrays, CurrentIndex and GameMaster's randomized
    /// weapon index. Index 0 is Scimitar and index 3 is TwinBlade.
    /// </summary>
    private string[] WeaponNames = new string[4] { "Scimitar", "BroadSword", "Axe", "TwinBlade" };

    public InGameMenu InGameMenuScript;

    public GameObject TwoPlayerTutorial;
    public GameObject InGameTutorial;

    public GameObject PauseButton;
    public GameObject PlayerControlButton;
    public GameObject PlayerControlTwoButtonsLeft, PlayerControlTwoButtonsRight;
    public GameObject PlayerOneControlTwoButtonsRoundLeft, PlayerOneControlTwoButtonRoundRight;
    public GameObject AnotherPlayerControlButton;
    public GameObject AnotherPlayerControlTwoButtonsLeft, AnotherPlayerControlTwoButtonsRight;
    public GameObject ReadyButton;

    public Hero HeroScriptInUse;
    private int CurrentIndex;

    public GameObject NextWeaponButton, PreviousWeaponButton;
    public GameObject ChooseWeaponText;
    private PinkKnight PinkKnightScript;

    public GameObject[] WeaponButtonsInUnlockOrder;
    public GameObject[] WeaponButtonsInUnlockOrderLocked;

    public GameObject NewWeaponLabel;
    public GameObject UpgradedWeaponLabel;

    public GameObject ChooseWeaponFolderP2;

    public GameObject DarkenedBG;

    public GameObject[] InactiveInVSMode;

    public GameObject ReadyButtonPC;

    private void Awake () {
        // Any ReadyButton assigned in the inspector is replaced by ReadyButtonPC.
        ReadyButton = ReadyButtonPC;
        ReadyButton.SetActive(false);
        ReadyButtonPC.SetActive(false);

    }

	private void Start () {

        if (HeroScriptInUse.tag == "Player") {
            // The && binds before ||, so the test reads as 1p, or vs with Vs1p set.
            if (GameMaster.GM.GetGameMode() == "1p" || GameMaster.GM.GetGameMode() == "vs" && PlayerPrefsX.GetBool("Vs1p")) {
                ChooseWeaponText.GetComponent<tk2dTextMesh>().text = "CHOOSE YOUR\nWEAPON!";
            }
        }


        GameMaster.GM.SetInGameMenuDisabled(true);

        // PauseGame is called only when the game isn't already meant to be paused. StartActualGame
        // calls it again under the opposite check.
        if (!GameMaster.GM.GetGameSupposedToBePaused()) {
            GameMaster.GM.PauseGame();
        }

        PauseButton.SetActive(false);

        PlayerControlButton.SetActive(false);
        PlayerControlTwoButtonsLeft.SetActive(false);
        PlayerControlTwoButtonsRight.SetActive(false);

        PlayerOneControlTwoButtonRoundRight.SetActive(false);
        PlayerOneControlTwoButtonsRoundLeft.SetActive(false);

        // CurrentIndex follows the restored weapon so Next and Previous cycle from it. A stored
        // name not in WeaponNames leaves CurrentIndex at 0.
        if (PlayerPrefs.HasKey("LastWeaponUsedByP1") && HeroScriptInUse.tag == "Player") {
            HeroScriptInUse.ChooseWeapon ( PlayerPrefs.GetString("LastWeaponUsedByP1") );
            for (int i = 0; i < WeaponNames.Length; i++) {
                if (WeaponNames[i] == PlayerPrefs.GetString("LastWeaponUsedByP1")) {
                    CurrentIndex = i;
                }
            }
        } else if (HeroScriptInUse.tag == "Player") {
            HeroScriptInUse.ChooseWeapon ("Scimitar");
        } else if (PlayerPrefs.HasKey("LastWeaponUsedByP2") && HeroScriptInUse.tag == "Player2" && GameMaster.GM.GetGameMode() != "1p") {
            HeroScriptInUse.ChooseWeapon ( PlayerPrefs.GetString("LastWeaponUsedByP2") );
                for (int i = 0; i < WeaponNames.Length; i++) {
                    if (WeaponNames[i] == PlayerPrefs.GetString("LastWeaponUsedByP2")) {
                        CurrentIndex = i;
                    }
                }
        } else if (HeroScriptInUse.tag == "Player2" && GameMaster.GM.GetGameMode() != "1p") {
            HeroScriptInUse.ChooseWeapon ("Scimitar");
        }


        // In vs mode the randomized index overrides any saved weapon, and the cycling arrows and
        // title are hidden.
        if (GameMaster.GM.GetGameMode() == "vs") {
            HeroScriptInUse.ChooseWeapon ( WeaponNames[GameMaster.GM.GetRandomizedWeaponIndex()] );
            NextWeaponButton.SetActive(false);
            PreviousWeaponButton.SetActive(false);
            ChooseWeaponText.SetActive(false);
            // In single-player vs, player two is readied immediately, so only player one has to
            // confirm.
            if (PlayerPrefsX.GetBool("Vs1p") && HeroScriptInUse.tag == "Player2") {
                PlayerTwoReady();
            }
        }

        // The PinkKnight is looked up only for mission type 2, so StartActualGame can start its
        // physics.
        if (GameMaster.GM.GetMissionType() == 2) {
            PinkKnightScript = FindObjectOfType<PinkKnight>();
        }

        // All panel parts stay hidden until ShowChooseWeaponScreenParts runs, either from
        // InactivateStartOfMissionBriefing or from the other player's panel.
        foreach (GameObject go in InactiveInVSMode) {
            go.SetActive(false);
        }

        for (int i = 0; i < WeaponButtonsInUnlockOrder.Length; i++) {
            WeaponButtonsInUnlockOrder[i].SetActive(false);
            WeaponButtonsInUnlockOrderLocked[i].SetActive(false);
        }
        DarkenedBG.SetActive(false);
        ChooseWeaponText.SetActive(false);
        UpgradedWeaponLabel.SetActive(false);
        NewWeaponLabel.SetActive(false);

        // The tutorial is dismissed once either vs score is above zero.
        if (PlayerPrefs.GetInt("VSScoreP1") > 0 || PlayerPrefs.GetInt("VSScoreP2") > 0) {
            InGameTutorial.GetComponent<InGameTutorial>().InactivateTutorial();
        }
	}

    /// <summary>
    /// Each choose method acts only if its weapon's unlocked button is active in the hierarchy.
    /// Locked or hidden weapons, including those in vs mode, therefore ignore keyboard selection.
    /// </summary>
    public void ChooseBroadSwordP1 () {

        if (WeaponButtonsInUnlockOrder[1].activeInHierarchy) {
            HeroScriptInUse.ChooseWeapon ("BroadSword");
            PlayerOneReady ();
            Achievements.ACH.AddTimesChosenBroadSword();
        }

    }

    public void ChooseScimitarP1 () {
        if (WeaponButtonsInUnlockOrder[0].activeInHierarchy) {
            
            HeroScriptInUse.ChooseWeapon ("Scimitar");
            PlayerOneReady ();
            Achievements.ACH.AddTimesChosenScimitar();

        }
    }

    public void ChooseAxeP1 () {

        if (WeaponButtonsInUnlockOrder[2].activeInHierarchy) {
            HeroScriptInUse.ChooseWeapon ("Axe");
            PlayerOneReady ();
            Achievements.ACH.AddTimesChosenAxe();
        }

    }

    public void ChooseTwinBladeP1 () {

        if (WeaponButtonsInUnlockOrder[3].activeInHierarchy) {
            HeroScriptInUse.ChooseWeapon ("TwinBlade");
            PlayerOneReady ();
            // TwinBlade is counted through the DoubleBlade achievement counter.
            Achievements.ACH.AddTimesChosenDoubleBlade();
        }

    }

    /// <summary>
    /// The P2 variants apply the same unlock check to this instance's own buttons, then ready
    /// player two.
    /// </summary>
    public void ChooseBroadSwordP2 () {

        if (WeaponButtonsInUnlockOrder[1].activeInHierarchy) {
            HeroScriptInUse.ChooseWeapon ("BroadSword");
            PlayerTwoReady ();
            Achievements.ACH.AddTimesChosenBroadSword();
        }

    }

    public void ChooseScimitarP2 () {

        if (WeaponButtonsInUnlockOrder[0].activeInHierarchy) {
            HeroScriptInUse.ChooseWeapon ("Scimitar");
            PlayerTwoReady ();
            Achievements.ACH.AddTimesChosenScimitar();
        }

    }

    public void ChooseAxeP2 () {

        if (WeaponButtonsInUnlockOrder[2].activeInHierarchy) {
            HeroScriptInUse.ChooseWeapon ("Axe");
            PlayerTwoReady ();
            Achievements.ACH.AddTimesChosenAxe();
        }

    }

    public void ChooseTwinBladeP2 () {

        if (WeaponButtonsInUnlockOrder[3].activeInHierarchy) {
            HeroScriptInUse.ChooseWeapon ("TwinBlade");
            PlayerTwoReady ();
            Achievements.ACH.AddTimesChosenDoubleBlade();
        }
    }

    /// <summary>
    /// Wraps from the last weapon to the first, so from TwinBlade (3) it goes to Scimitar (0). It
    /// cycles through all four names without checking unlocks.
    /// </summary>
    public void NextWeapon () {
        if (CurrentIndex < WeaponNames.Length-1) {
            CurrentIndex = CurrentIndex + 1;
        } else {
            CurrentIndex = 0;
        }
        HeroScriptInUse.ChooseWeapon ( WeaponNames[CurrentIndex] );
    }

    /// <summary>
    /// Wraps from 0 back to 3, which is TwinBlade.
    /// </summary>
    public void PreviousWeapon () {
        if (CurrentIndex > 0) {
            CurrentIndex = CurrentIndex - 1;
        } else {
            CurrentIndex = WeaponNames.Length-1;
        }
        HeroScriptInUse.ChooseWeapon ( WeaponNames[CurrentIndex] );
    }


    public void PlayerOneReady () {

        // The flag is set before CheckForInactivation, so if player two is already ready the game
        // starts within this call.
        GameMaster.GM.SetP1Ready(true);

        CheckForInactivation();

        ReadyButton.SetActive(false);

        HeroScriptInUse.StartHeroPhysics();

        // The ground's physics starts when player one readies, not when both are ready.
        FindObjectOfType<ActivateTheRightLevel>().StartGroundPhysics();

        // In 2p, player one's confirmation opens player two's panel.
        if (GameMaster.GM.GetGameMode() == "2p") {
            ChooseWeaponFolderP2.SetActive(true);
            ChooseWeaponFolderP2.GetComponentInChildren<ChooseWeaponButton>().ShowChooseWeaponScreenParts();
        }
        
        if (GameMaster.GM.GetGameMode() == "1p") {
            PlayerPrefsX.SetBool("NewWeaponMessageVisible", false);
        }

        // Destroy takes effect at the end of the frame, and it removes this panel along with its
        // parent.
        Destroy(transform.parent.gameObject);
    }

    public void PlayerTwoReady () {

        GameMaster.GM.SetP2Ready(true);

        CheckForInactivation();

        ReadyButton.SetActive(false);

        HeroScriptInUse.StartHeroPhysics();
        if (GameMaster.GM.GetGameMode() == "2p") {
            PlayerPrefsX.SetBool("NewWeaponMessageVisible", false);
        }

        Destroy(transform.parent.gameObject);
    }

    public void ShowChooseWeaponScreenParts () {

        // For each weapon index, vs mode hides both versions of the button. Otherwise the unlocked
        // button shows with its upgrade level, or the locked version shows instead.
        for (int i = 0; i < WeaponButtonsInUnlockOrder.Length; i++) {
            if (GameMaster.GM.GetGameMode() == "vs") {
                WeaponButtonsInUnlockOrder[i].SetActive(false);
                WeaponButtonsInUnlockOrderLocked[i].SetActive(false);
            } else if (LevelArraysInfo.LAI.GetWeaponsUnlockedByWeaponIndex(i)) {
                WeaponButtonsInUnlockOrder[i].SetActive(true);
                WeaponButtonsInUnlockOrder[i].gameObject.GetComponent<ChooseWeaponIndividualButton>().SetWeaponLevel(LevelArraysInfo.LAI.GetWeaponUpgradeLevelByName(WeaponNames[i]) );
                WeaponButtonsInUnlockOrderLocked[i].SetActive(false);
            } else {
                WeaponButtonsInUnlockOrder[i].SetActive(false);
                WeaponButtonsInUnlockOrderLocked[i].SetActive(true);
            }

        }

        if (GameMaster.GM.GetGameMode() != "vs") {
            foreach (GameObject go in InactiveInVSMode) {
                go.SetActive(true);
            }
            DarkenedBG.SetActive(true);
            ChooseWeaponText.SetActive(true);
        } else {
            // In vs mode only the ready button appears. With two human players, player one's panel
            // also opens player two's.
            ReadyButton.SetActive(true);
            if (!PlayerPrefsX.GetBool("Vs1p") && HeroScriptInUse.tag == "Player") {
                ChooseWeaponFolderP2.SetActive(true);
                ChooseWeaponFolderP2.GetComponentInChildren<ChooseWeaponButton>().ShowChooseWeaponScreenParts();
            }
        }




        // The label moves onto the button of the weapon with the latest upgrade. A name that
        // matches none of the four leaves the label where it was.
        if (PlayerPrefsX.GetBool("NewWeaponMessageVisible") && GameMaster.GM.GetGameMode() != "vs") {
            NewWeaponLabel.SetActive(true);
            string WeaponName = LevelArraysInfo.LAI.GetNameOfWeaponWithLatestUpgrade();
            if (WeaponName == WeaponNames[0]) {
                NewWeaponLabel.transform.localPosition = WeaponButtonsInUnlockOrder[0].transform.localPosition;
            } else if (WeaponName == WeaponNames[1]) {
                NewWeaponLabel.transform.localPosition = WeaponButtonsInUnlockOrder[1].transform.localPosition;
            } else if (WeaponName == WeaponNames[2]) {
                NewWeaponLabel.transform.localPosition = WeaponButtonsInUnlockOrder[2].transform.localPosition;
            } else if (WeaponName == WeaponNames[3]) {
                NewWeaponLabel.transform.localPosition = WeaponButtonsInUnlockOrder[3].transform.localPosition;
            }

        } 


    }

    private void ActivateStartOfMissionBriefing () {
        InGameTutorial.SetActive(true);
    }

    /// <summary>
    /// Closing the briefing is what reveals the weapon panel.
    /// </summary>
    public void InactivateStartOfMissionBriefing () {
        InGameTutorial.SetActive(false);
        ShowChooseWeaponScreenParts();
    }

    private void StartActualGame () {

        // TwoPlayerTutorial is optional, and Unity's null check skips it when unassigned.
        if (TwoPlayerTutorial) {
            TwoPlayerTutorial.SetActive(false);
        }

        if (GameMaster.GM.GetGameSupposedToBePaused()) {
            GameMaster.GM.PauseGame();
        }

        if (PinkKnightScript) {
            PinkKnightScript.StartPhysics();
        }

        InGameTutorial.SetActive(false);
        PauseButton.SetActive(true);

        GameMaster.GM.StartStartCounter();

        GameMaster.GM.SetInGameMenuDisabled(false);
        InGameMenuScript.SetVisibilitiesAfterPlayersReady();
        GameMaster.GM.LowerMusicVolumeForMenu(false);

        if (GameMaster.GM.GetGameMode() == "vs" && PlayerPrefsX.GetBool("Vs1p") == false) {

            if (!GameMaster.GM.GetUsingTwoButtonControls() ) {
                PlayerControlButton.SetActive(true);
                AnotherPlayerControlButton.SetActive(true);
            } else {
                PlayerControlTwoButtonsLeft.SetActive(true);
                PlayerControlTwoButtonsRight.SetActive(true);

                AnotherPlayerControlTwoButtonsLeft.SetActive(true);
                AnotherPlayerControlTwoButtonsRight.SetActive(true);
            }
        }

        // With one human player there is one control. It is either the single button, or, with
        // two-button controls, the left/right pair when OneHandControlsOn is set and otherwise the
        // round pair.
        if (GameMaster.GM.GetGameMode() == "1p" || (GameMaster.GM.GetGameMode() == "vs" && PlayerPrefsX.GetBool("Vs1p") == true) ) {
            if (!GameMaster.GM.GetUsingTwoButtonControls() ) {
                PlayerControlButton.SetActive(true);
            } else if (PlayerPrefsX.GetBool("OneHandControlsOn") == true) {
                PlayerControlTwoButtonsLeft.SetActive(true);
                PlayerControlTwoButtonsRight.SetActive(true);
            } else {
                PlayerOneControlTwoButtonRoundRight.SetActive(true);
                PlayerOneControlTwoButtonsRoundLeft.SetActive(true);
            }
        } else {
            // Two human players each get their own control button or button pair.
            if (!GameMaster.GM.GetUsingTwoButtonControls() ) {
                PlayerControlButton.SetActive(true);
                AnotherPlayerControlButton.SetActive(true);
            } else {
                PlayerControlTwoButtonsLeft.SetActive(true);
                PlayerControlTwoButtonsRight.SetActive(true);

                AnotherPlayerControlTwoButtonsLeft.SetActive(true);
                AnotherPlayerControlTwoButtonsRight.SetActive(true);
            }
        }


        GameMaster.GM.SetGameStarted(true);
    }

    /// <summary>
    /// Whichever panel readies second triggers the game start.
    /// </summary>
    private void CheckForInactivation () {
        if (GameMaster.GM.GetP1Ready() && GameMaster.GM.GetP2Ready()) {
            StartActualGame ();
        }
    }
}
