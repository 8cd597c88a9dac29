/*
 * Runs the main menu scene: it picks the desktop set of menu panels, shows one panel at a time,
 * keeps the player's settings and launches gameplay with them. Awake points the shared panel
 * fields at the desktop objects, writes default preferences and caches every UI sound item and
 * audio source while all panels are still active. Start then hides the panels, loads the saved
 * settings into fields and labels, and opens the screen named by the MenuStartScreen preference.
 * The Switch methods change only fields and button labels. The Start game methods write those
 * fields, the game mode and the level to PlayerPrefs before loading the GamePlayLevels scene, and
 * the next menu load reads them back.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class MainMenu : MonoBehaviour {
	
	/// <summary>
	/// Set in the Inspector; nothing in this class reads it.
	/// </summary>
	public bool isLiteVersion;
	
	/// <summary>
	/// The panel fields below with no platform suffix are reassigned in Awake to their desktop
	/// counterparts, so every later SetActive call on them acts on the desktop objects.
	/// </summary>
	public GameObject MainMenuFolder;

	public GameObject MainMenuFolderiOSLite;

	public GameObject MainMenuFolderAndroid;
	
	public GameObject MainMenuFolderPC;

	public GameObject SettingsMenuFolder;

	public GameObject SettingsMenuFolderPC;

	public GameObject LevelSelectFolder;

	public GameObject LevelSelectFolderPC;

	public GameObject InfoFolder;

	public GameObject DuelFolder;

	public GameObject PlayersMenuFolder;

	public GameObject PlayersMenuVSFolder;

	public GameObject PlayersMenuSurvivalFolder;

	public GameObject PlayersMenuFolderPC;

	public GameObject PlayersMenuVSFolderPC;

	public GameObject PlayersMenuSurvivalFolderPC;

	public GameObject PlayersMenuBallGameFolder;

	public GameObject PlayersMenuBallGameFolderPC;

	public GameObject ChallengesMenuFolder;

	public GameObject ChallengesMenuFolderPC;

	public GameObject LevelLoadingScreen;
	
	/// <summary>
	/// Active on every screen except campaign level select, where MapWorldOne hides it; Info leaves
	/// it as it was.
	/// </summary>
	public GameObject NotInLevelSelect;
	
	private bool PlayerTwoActivated;

	/// <summary>
	/// The initial true is replaced in Start by the saved 0/1 value, which Awake defaults to 0.
	/// </summary>
	private bool CollectableLootOn = true;
	
	private int LevelToBeLaunched;

	private int WorldToBeLaunched;

	/// <summary>
	/// Start overwrites this with the saved value, which Awake defaults to 3 when the key is
	/// missing.
	/// </summary>
	private int PointsNeededToWin = 3;
	
	private bool RandomizeWeapons;

	private bool OneHeadShotKillsOn;

	private bool EndlessDuel;

	/// <summary>
	/// MusicOn, SoundFXOn and TwoButtonControls keep these true defaults only when their keys are
	/// missing, in which case StartVars also writes true.
	/// </summary>
	private bool MusicOn = true;

	private bool SoundFXOn = true;

	private bool TwoButtonControls = true;

	private bool OneHandControlsOn;
	
	private bool OneHandControlsOnLeft;

	public tk2dTextMesh RandomizeWeaponsButton;

	public tk2dTextMesh CollectableLootButton;

	public tk2dTextMesh OneHeadShotKillsButton;

	public tk2dTextMesh PointsNeededToWinButton;

	public tk2dTextMesh TwoButtonControlsOnOffButton;

	public tk2dTextMesh MusicOnOffButton;

	public tk2dTextMesh SoundFXOnOffButton;

	public tk2dTextMesh OneHandedControlsOffLeftRight;

	public tk2dTextMesh MusicOnOffButtonPC;
	
	public tk2dTextMesh SoundFXOnOffButtonPC;

	public tk2dTextMesh OneHandedControlsOffLeftRightPC;
	
	public Color SwitchActiveColor1;

	public Color SwitchActiveColor2;

	public Color SwitchInactiveColor1;

	public Color SwitchInactiveColor2;
	
	/// <summary>
	/// The AudioSource on this same GameObject, fetched in StartVars; it is started even when muted
	/// so that turning music on only needs a volume change.
	/// </summary>
	AudioSource MenuMusic;
	
	/// <summary>
	/// These four are filled by SetMission and written out by StartCampaignLevel; the survival,
	/// ball game and duel launchers overwrite ChosenLevel with a random pick.
	/// </summary>
	int ChosenLevel;
	
	int ChosenMission;
	
	int ChosenMissionType;
	
	int CurrentLevelIndex;
	
	/// <summary>
	/// Filled in Awake while all panels are active, so sound items inside panels that Start hides
	/// are still included.
	/// </summary>
	tk2dUISoundItem[] AllUISoundItems;

	public tk2dTextMesh FPSButton;

	public MenuPCMain MenuPCMainScript;

	public MenuPCPlayers MenuPCPlayersScript;

	public MenuPCPlayersSurvival MenuPCPlayersSurvivalScript;

	public MenuPCPlayersVS MenuPCPlayersVSScript;

	public MenuPCSettings MenuPCSettingsScript;

	/// <summary>
	/// Collected with Resources.FindObjectsOfTypeAll, which also returns inactive objects; the
	/// sound toggles change every entry at once.
	/// </summary>
	AudioSource[] AllAudioSourcesAnywhere;

	/// <summary>
	/// Runs before Start and before any button handler, so the aliasing and caching here must
	/// finish before StartVars reads the cached arrays.
	/// </summary>
	void Awake(){
		
		PlayersMenuFolderPC.SetActive(false);
		
		PlayersMenuSurvivalFolderPC.SetActive(false);

		PlayersMenuBallGameFolderPC.SetActive(false);
		
		PlayersMenuVSFolderPC.SetActive(false);

		SettingsMenuFolderPC.SetActive(false);

		// From here on the generic fields and the desktop fields name the same objects;
		// ChallengesMenuOpen relies on this when it activates ChallengesMenuFolderPC directly.
		PlayersMenuFolder = PlayersMenuFolderPC;
		
		PlayersMenuSurvivalFolder = PlayersMenuSurvivalFolderPC;
		
		PlayersMenuVSFolder = PlayersMenuVSFolderPC;

		MainMenuFolder = MainMenuFolderPC;

		SettingsMenuFolder = SettingsMenuFolderPC;

		PlayersMenuBallGameFolder = PlayersMenuBallGameFolderPC;

		ChallengesMenuFolder = ChallengesMenuFolderPC;

		LevelSelectFolder = LevelSelectFolderPC;

		MainMenuFolderiOSLite.SetActive(false);

		MainMenuFolderAndroid.SetActive(false);

		MusicOnOffButton = MusicOnOffButtonPC;
		
		SoundFXOnOffButton = SoundFXOnOffButtonPC;

		OneHandedControlsOffLeftRight = OneHandedControlsOffLeftRightPC;
		
		// Each default is written only when its key is missing, so saved choices survive and Start
		// can read every key without a missing case; a menu reload after PlayerPrefs.DeleteAll
		// writes them again.
		if(!PlayerPrefs.HasKey("RandomizeWeapons")) {
			PlayerPrefs.SetInt("RandomizeWeapons", 0);
		}

		if(!PlayerPrefs.HasKey("CollectableLootOn")) {
			PlayerPrefs.SetInt("CollectableLootOn", 0);
		}

		if(!PlayerPrefs.HasKey("OneHeadShotKillsOn")) {
			PlayerPrefs.SetInt("OneHeadShotKillsOn", 0);
		}

		if(!PlayerPrefs.HasKey("PointsNeededToWin")) {
			PlayerPrefs.SetInt("PointsNeededToWin", 3);
		}

		if(!PlayerPrefs.HasKey("OneHandControlsOn")){
			
			PlayerPrefsX.SetBool("OneHandControlsOn",false);
		}
		
		if(!PlayerPrefs.HasKey("OneHandControlsOnLeft")){
			
			PlayerPrefsX.SetBool("OneHandControlsOnLeft",false);
		}

		// Every panel is switched on before the searches below because FindObjectsOfType returns
		// only active objects; Start hides them all again.
		SettingsMenuFolder.SetActive(true);
		
		LevelSelectFolder.SetActive(true);
		
		InfoFolder.SetActive(true);

		DuelFolder.SetActive(true);

		PlayersMenuFolder.SetActive(true);
		
		PlayersMenuVSFolder.SetActive(true);
		
		PlayersMenuSurvivalFolder.SetActive(true);

		PlayersMenuBallGameFolder.SetActive(true);

		ChallengesMenuFolder.SetActive(true);

		MainMenuFolder.SetActive(true);

		NotInLevelSelect.SetActive(true);

		// The cast yields null only if the runtime returns some other array type; the loops over
		// this array assume it is non-null.
		AllUISoundItems = FindObjectsOfType(typeof(tk2dUISoundItem)) as tk2dUISoundItem[];
		
		AllAudioSourcesAnywhere = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];
	}
	// Use this for initialization
	void Start () {

		// Resets the time scale in case gameplay left it paused or slowed before loading the menu.
		Time.timeScale = 1.0f;

		// Must run after Awake has filled AllUISoundItems and AllAudioSourcesAnywhere, since
		// muting sound effects walks both arrays.
		StartVars();

		if(Everyplay.IsSupported()) {
			Everyplay.StopRecording();
		}

		// Hides every panel so the MenuStartScreen choice below can show exactly one.
		SettingsMenuFolder.SetActive(false);
		
		LevelSelectFolder.SetActive(false);
		
		InfoFolder.SetActive(false);

		DuelFolder.SetActive(false);

		PlayersMenuFolder.SetActive(false);
		
		PlayersMenuVSFolder.SetActive(false);
		
		PlayersMenuSurvivalFolder.SetActive(false);

		PlayersMenuBallGameFolder.SetActive(false);

		ChallengesMenuFolder.SetActive(false);

		MainMenuFolder.SetActive(false);

		NotInLevelSelect.SetActive(false);

		OneHandControlsOn = PlayerPrefsX.GetBool("OneHandControlsOn");

		OneHandControlsOnLeft = PlayerPrefsX.GetBool("OneHandControlsOnLeft");

		// The label has three states: OFF when one-hand controls are off, otherwise LEFT or RIGHT
		// depending on the side flag.
		if(OneHandControlsOn){

			if(OneHandControlsOnLeft){
				
				OneHandedControlsOffLeftRight.text = "LEFT";
				
				OneHandedControlsOffLeftRight.color = SwitchActiveColor1;
				
				OneHandedControlsOffLeftRight.color2 = SwitchActiveColor2;
			}
			else{
				
				OneHandedControlsOffLeftRight.text = "RIGHT";
				
				OneHandedControlsOffLeftRight.color = SwitchActiveColor1;
				
				OneHandedControlsOffLeftRight.color2 = SwitchActiveColor2;
			}
		}
		else{
			
			OneHandedControlsOffLeftRight.text = "OFF";
			
			OneHandedControlsOffLeftRight.color = SwitchInactiveColor1;
			
			OneHandedControlsOffLeftRight.color2 = SwitchInactiveColor2;
		}

		// The duel options are stored as ints, with 0 meaning off and any other value meaning on,
		// matching what StartVSGame writes.
		if(PlayerPrefs.GetInt("RandomizeWeapons") == 0){
			RandomizeWeapons = false;
		}
		else{
			RandomizeWeapons = true;
		}

		if(PlayerPrefs.GetInt("CollectableLootOn") == 0){
			CollectableLootOn = false;
		}
		else{
			CollectableLootOn = true;
		}

		if(PlayerPrefs.GetInt("OneHeadShotKillsOn") == 0){
			OneHeadShotKillsOn = false;
		}
		else{
			OneHeadShotKillsOn = true;
		}

		PointsNeededToWin =  PlayerPrefs.GetInt("PointsNeededToWin");

		if(!PlayerPrefs.HasKey("MenuStartScreen")){
			PlayerPrefs.SetString("MenuStartScreen", "Main");
		}

		// Main, Duel and any other value, including Survival as written by the survival and ball
		// game launchers, open the main panel; only Campaign returns to level select.
		if (PlayerPrefs.GetString("MenuStartScreen") == "Main" || PlayerPrefs.GetString("MenuStartScreen") == "Duel") {
			MainOpen();
		}
		else if (PlayerPrefs.GetString("MenuStartScreen") == "Campaign") {
			MapWorldOne();
		}else{
			MainOpen();
		}

		// Restores the two-player flag only for 2p, which StartCoopGame and the two-player
		// survival and ball game launchers write; vs and 1p leave it false.
		if(PlayerPrefs.GetString("GameMode") == "2p"){
			PlayerTwoActivated = true;
		}

		// Gives both players a default last weapon on first run; this class never changes these
		// keys again.
		if(!PlayerPrefs.HasKey("LastWeaponUsedByP1")){
			PlayerPrefs.SetString("LastWeaponUsedByP1", "BroadSword");
		}
		
		if(!PlayerPrefs.HasKey("LastWeaponUsedByP2")){
			PlayerPrefs.SetString("LastWeaponUsedByP2", "BroadSword");
		}
	}

	/// <summary>
	/// Each of these parameterless wrappers forwards one fixed option index to the matching desktop
	/// menu script.
	/// </summary>
	public void PCMainMenuMarkOption0(){
		MenuPCMainScript.ChooseMenuOption(0);
	}
	
	public void PCMainMenuMarkOption1(){
		MenuPCMainScript.ChooseMenuOption(1);
	}
	
	public void PCMainMenuMarkOption2(){
		MenuPCMainScript.ChooseMenuOption(2);
	}
	
	public void PCMainMenuMarkOption3(){
		MenuPCMainScript.ChooseMenuOption(3);
	}
	
	public void PCMainMenuMarkOption4(){
		MenuPCMainScript.ChooseMenuOption(4);
	}
	
	public void PCPlayersMenuMarkOption0(){
		MenuPCPlayersScript.ChooseMenuOption(0);
	}
	
	public void PCPlayersMenuMarkOption1(){
		MenuPCPlayersScript.ChooseMenuOption(1);
	}
	
	public void PCPlayersMenuMarkOption2(){
		MenuPCPlayersScript.ChooseMenuOption(2);
	}

	public void PCPlayersVSMenuMarkOption0(){
		MenuPCPlayersVSScript.ChooseMenuOption(0);
	}
	
	public void PCPlayersVSMenuMarkOption1(){
		MenuPCPlayersVSScript.ChooseMenuOption(1);
	}
	
	public void PCPlayersVSMenuMarkOption2(){
		MenuPCPlayersVSScript.ChooseMenuOption(2);
	}
	
	public void PCPlayersSurvivalMenuMarkOption0(){
		MenuPCPlayersSurvivalScript.ChooseMenuOption(0);
	}
	
	public void PCPlayersSurvivalMenuMarkOption1(){
		MenuPCPlayersSurvivalScript.ChooseMenuOption(1);
	}
	
	public void PCPlayersSurvivalMenuMarkOption2(){
		MenuPCPlayersSurvivalScript.ChooseMenuOption(2);
	}

	public void PCSettingsMenuMarkOption0(){
		MenuPCSettingsScript.ChooseMenuOption(0);
	}
	
	public void PCSettingsMenuMarkOption1(){
		MenuPCSettingsScript.ChooseMenuOption(1);
	}
	
	public void PCSettingsMenuMarkOption2(){
		MenuPCSettingsScript.ChooseMenuOption(2);
	}

	/// <summary>
	/// Starts a chain of callbacks: authentication result, then the achievement list, then one
	/// progress report.
	/// </summary>
	public void ConnectToGameCenter(){

		Social.localUser.Authenticate(ProcessAuthentication);
	}

	void ProcessAuthentication (bool success) {
		if (success) {
			Debug.Log ("Authenticated, checking achievements");

			// Turns on the platform's own banner for completed achievements, and only after a
			// successful login.
			GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
			
			// Loading finishes asynchronously in ProcessLoadedAchievements.
			Social.LoadAchievements (ProcessLoadedAchievements);
		}
		else{
			Debug.Log ("Failed to authenticate");
		}
	}

	/// <summary>
	/// An empty array is only logged; the progress report below is sent whatever the array holds.
	/// </summary>
	void ProcessLoadedAchievements (IAchievement[] achievements){
		if (achievements.Length == 0){
			Debug.Log ("Error: no achievements found");
		}
		else{
			Debug.Log ("Got " + achievements.Length + " achievements");
		}

		// Progress is a percentage, so 100 reports the achievement as fully completed.
		Social.ReportProgress("Achievement01", 100, result => {
			if (result) {
				Debug.Log ("Successfully reported achievement progress");
			}else{
				Debug.Log ("Failed to report achievement");
			}
		});
	}

	public void ShowAchievementsOnGameCenter(){
		
		Social.ShowAchievementsUI();
	}

	public void ShowLeaderBoardsOnGameCenter(){
		
		Social.ShowLeaderboardUI();
	}

	public void ShowEveryplay(){
		
		Everyplay.ShowWithPath("/feed/game");
	}

	public void ExitGame(){
		
		Application.Quit();
	}

	void StartVars(){

		// Camera.main must exist and carry a tk2dCamera, or this throws before any setting is
		// loaded.
		tk2dCamera tkCam = Camera.main.GetComponent<tk2dCamera>();
		tkCam.forceResolutionInEditor = false;
		
		MenuMusic = GetComponent<AudioSource>();

		// When the key exists and is false, music is muted by volume alone; when it is missing,
		// true is saved and the label keeps its scene text.
		if(PlayerPrefs.HasKey("MusicOn")){
			if(PlayerPrefsX.GetBool("MusicOn")){
				MusicOn = true;
			}else{
				MusicOn = false;
				MusicOnOffButton.gameObject.SetActive(true);
				MusicOnOffButton.text = "OFF";
				MusicOnOffButton.color = SwitchInactiveColor1;
				MusicOnOffButton.color2 = SwitchInactiveColor2;
				MenuMusic.volume = 0;
			}
		}else{
			PlayerPrefsX.SetBool("MusicOn", true);
			MusicOn = true;
		}

		// Plays in every case; a muted track stays at volume 0 until SwitchMusicOnOff raises it.
		MenuMusic.Play();
		
		// Muting effects disables the UI sound items and zeroes every cached audio source, which
		// can include the menu music source on this object.
		if(PlayerPrefs.HasKey("SoundFXOn")){
			if(PlayerPrefsX.GetBool("SoundFXOn")){
				SoundFXOn = true;
			}else{
				SoundFXOn = false;
				SoundFXOnOffButton.gameObject.SetActive(true);
				SoundFXOnOffButton.text = "OFF";
				SoundFXOnOffButton.color = SwitchInactiveColor1;
				SoundFXOnOffButton.color2 = SwitchInactiveColor2;
				for(int i=0; i<AllUISoundItems.Length; i++) {
					AllUISoundItems[i].enabled = false;
				}
				for(int i=0; i<AllAudioSourcesAnywhere.Length; i++) {
					if(AllAudioSourcesAnywhere[i]!=null) {
						AllAudioSourcesAnywhere[i].volume = 0;
					}
				}
				// Restores the music volume after the loop above may have zeroed it with the other
				// audio sources.
				if(MusicOn){
					MenuMusic.volume = 1;
				}
			}
		}else{
			PlayerPrefsX.SetBool("SoundFXOn", true);
			SoundFXOn = true;
		}

		// Both duel scores go back to 0 whenever the menu loads.
		PlayerPrefs.SetInt("VSScoreP1",0);

		PlayerPrefs.SetInt("VSScoreP2",0);

		// A missing key is saved as true, so a first run shows ON.
		if(PlayerPrefs.HasKey("UsingTwoButtonControls")){
			if(PlayerPrefsX.GetBool("UsingTwoButtonControls")){
				TwoButtonControls = true;
				TwoButtonControlsOnOffButton.text = "ON";
				TwoButtonControlsOnOffButton.color = SwitchActiveColor1;
				TwoButtonControlsOnOffButton.color2 = SwitchActiveColor2;
			}else{
				TwoButtonControls = false;
				TwoButtonControlsOnOffButton.text = "OFF";
				TwoButtonControlsOnOffButton.color = SwitchInactiveColor1;
				TwoButtonControlsOnOffButton.color2 = SwitchInactiveColor2;
			}
		}else{
			PlayerPrefsX.SetBool("UsingTwoButtonControls", true);
			TwoButtonControls = true;
			TwoButtonControlsOnOffButton.text = "ON";
			TwoButtonControlsOnOffButton.color = SwitchActiveColor1;
			TwoButtonControlsOnOffButton.color2 = SwitchActiveColor2;
		}
	}

	/// <summary>
	/// Like the other Switch methods this changes only the field and its label; the value reaches
	/// PlayerPrefs when a launch method writes UsingTwoButtonControls.
	/// </summary>
	public void SwitchTwoButtonControls(){
		
		if(TwoButtonControls){
			TwoButtonControls = false;
			TwoButtonControlsOnOffButton.text = "OFF";
			TwoButtonControlsOnOffButton.color = SwitchInactiveColor1;
			TwoButtonControlsOnOffButton.color2 = SwitchInactiveColor2;
		}else{
			TwoButtonControls = true;
			TwoButtonControlsOnOffButton.text = "ON";
			TwoButtonControlsOnOffButton.color = SwitchActiveColor1;
			TwoButtonControlsOnOffButton.color2 = SwitchActiveColor2;
		}
	}

	public void SwitchRandomizeWeapons(){
		
		RandomizeWeapons = !RandomizeWeapons;
		
		if(RandomizeWeapons){
			RandomizeWeaponsButton.text = "ON";
			RandomizeWeaponsButton.color = SwitchActiveColor1;
			RandomizeWeaponsButton.color2 = SwitchActiveColor2;
		}else{
			RandomizeWeaponsButton.text = "OFF";
			RandomizeWeaponsButton.color = SwitchInactiveColor1;
			RandomizeWeaponsButton.color2 = SwitchInactiveColor2;
		}
	}

	public void SwitchCollectableLootOn(){
		
		CollectableLootOn = !CollectableLootOn;
		
		if(CollectableLootOn){
			CollectableLootButton.text = "ON";
			CollectableLootButton.color = SwitchActiveColor1;
			CollectableLootButton.color2 = SwitchActiveColor2;
		}else{
			CollectableLootButton.text = "OFF";
			CollectableLootButton.color = SwitchInactiveColor1;
			CollectableLootButton.color2 = SwitchInactiveColor2;
		}
	}

	public void SwitchOneHeadShotKillsOn(){
		
		OneHeadShotKillsOn = !OneHeadShotKillsOn;
		
		if(OneHeadShotKillsOn){
			OneHeadShotKillsButton.text = "ON";
			OneHeadShotKillsButton.color = SwitchActiveColor1;
			OneHeadShotKillsButton.color2 = SwitchActiveColor2;
		}else{
			OneHeadShotKillsButton.text = "OFF";
			OneHeadShotKillsButton.color = SwitchInactiveColor1;
			OneHeadShotKillsButton.color2 = SwitchInactiveColor2;
		}
	}

	/// <summary>
	/// Each press moves one step along OFF to RIGHT to LEFT and back to OFF; for example, from
	/// RIGHT (on, side flag false) the first branch sets the side flag, giving LEFT.
	/// </summary>
	public void SwitchOneHandControls(){
		
		if(OneHandControlsOn){
			if(!OneHandControlsOnLeft){
				OneHandControlsOnLeft = true;
				OneHandControlsOn = true;
				OneHandedControlsOffLeftRight.text = "LEFT";
				OneHandedControlsOffLeftRight.color = SwitchActiveColor1;
				OneHandedControlsOffLeftRight.color2 = SwitchActiveColor2;
			}
			else{
				// The side flag stays true here, but the OFF branch below clears it on the next
				// press, so the cycle restarts at RIGHT.
				OneHandControlsOn = false;
				OneHandedControlsOffLeftRight.text = "OFF";
				OneHandedControlsOffLeftRight.color = SwitchInactiveColor1;
				OneHandedControlsOffLeftRight.color2 = SwitchInactiveColor2;
			}
		}
		else{
			OneHandControlsOnLeft = false;
			OneHandControlsOn = true;
			OneHandedControlsOffLeftRight.text = "RIGHT";
			OneHandedControlsOffLeftRight.color = SwitchActiveColor1;
			OneHandedControlsOffLeftRight.color2 = SwitchActiveColor2;
		}
	}

	/// <summary>
	/// Toggles by volume only; the track keeps playing, as StartVars started it.
	/// </summary>
	public void SwitchMusicOnOff(){
		
		MusicOn = !MusicOn;
		
		if(MusicOn){
			MusicOnOffButton.text = "ON";
			MusicOnOffButton.color = SwitchActiveColor1;
			MusicOnOffButton.color2 = SwitchActiveColor2;
			MenuMusic.volume = 1;
		}else{
			MusicOnOffButton.text = "OFF";
			MusicOnOffButton.color = SwitchInactiveColor1;
			MusicOnOffButton.color2 = SwitchInactiveColor2;
			MenuMusic.volume = 0;
		}
	}
	
	/// <summary>
	/// Unlike music, sound effects are silenced by disabling the UI sound items and zeroing all
	/// cached sources.
	/// </summary>
	public void SwitchSoundFXOnOff(){
		
		SoundFXOn = !SoundFXOn;
		
		if(SoundFXOn){
			SoundFXOnOffButton.text = "ON";
			SoundFXOnOffButton.color = SwitchActiveColor1;
			SoundFXOnOffButton.color2 = SwitchActiveColor2;
			for(int i=0; i<AllUISoundItems.Length; i++) {
				AllUISoundItems[i].enabled = true;
			}
			for(int i=0; i<AllAudioSourcesAnywhere.Length; i++) {
				if(AllAudioSourcesAnywhere[i]!=null) {
					AllAudioSourcesAnywhere[i].volume = 1f;
				}
			}
			// Turning effects on set every cached source to 1, which can include the music source,
			// so a muted music setting is applied again.
			if(!MusicOn){
				MenuMusic.volume = 0;
			}
		}else{
			SoundFXOnOffButton.text = "OFF";
			SoundFXOnOffButton.color = SwitchInactiveColor1;
			SoundFXOnOffButton.color2 = SwitchInactiveColor2;
			for(int i=0; i<AllUISoundItems.Length; i++) {
				AllUISoundItems[i].enabled = false;
			}
			for(int i=0; i<AllAudioSourcesAnywhere.Length; i++) {
				if(AllAudioSourcesAnywhere[i]!=null) {
					AllAudioSourcesAnywhere[i].volume = 0;
				}
			}
			if(MusicOn){
				MenuMusic.volume = 1;
			}
		}
	}
	
	/// <summary>
	/// Moves one step along 3, 5, 10 and back to 3, for example 5 becomes 10; any other value, such
	/// as 0, is left unchanged.
	/// </summary>
	public void SwitchPointsNeededToWin(){
		
		if(PointsNeededToWin == 3){
			
			PointsNeededToWin = 5;
			
			PointsNeededToWinButton.text = "5";
			
		}else if(PointsNeededToWin == 5){
			
			PointsNeededToWin = 10;
			
			PointsNeededToWinButton.text = "10";
			
		}else if(PointsNeededToWin == 10){
			
			PointsNeededToWin = 3;
			
			EndlessDuel = false;
			
			PointsNeededToWinButton.text = "3";
			
			PointsNeededToWinButton.color = SwitchActiveColor1;
			
			PointsNeededToWinButton.color2 = SwitchActiveColor2;
		}
	}
	
	/// <summary>
	/// Throws if the folder has no MenuFolder component.
	/// </summary>
	void StartScaleEffect(GameObject folderToScale){
		
		folderToScale.GetComponent<MenuFolder>().StartScaleEffect();
	}

	/// <summary>
	/// This and the other panel openers below hide every other panel before showing their own, so
	/// at most one panel is visible afterwards.
	/// </summary>
	public void PlayersMenuOpen(){

		SettingsMenuFolder.SetActive(false);
		
		LevelSelectFolder.SetActive(false);
		
		InfoFolder.SetActive(false);

		DuelFolder.SetActive(false);

		MainMenuFolder.SetActive(false);
		
		PlayersMenuVSFolder.SetActive(false);
		
		PlayersMenuSurvivalFolder.SetActive(false);

		PlayersMenuBallGameFolder.SetActive(false);

		ChallengesMenuFolder.SetActive(false);

		PlayersMenuFolder.SetActive(true);

		NotInLevelSelect.SetActive(true);
	}
	
	public void PlayersMenuVSOpen(){
		
		SettingsMenuFolder.SetActive(false);
		
		LevelSelectFolder.SetActive(false);
		
		InfoFolder.SetActive(false);

		DuelFolder.SetActive(false);
		
		MainMenuFolder.SetActive(false);

		PlayersMenuFolder.SetActive(false);
		
		PlayersMenuSurvivalFolder.SetActive(false);

		PlayersMenuBallGameFolder.SetActive(false);

		ChallengesMenuFolder.SetActive(false);

		PlayersMenuVSFolder.SetActive(true);

		NotInLevelSelect.SetActive(true);
	}
	
	public void PlayersMenuSurvivalOpen(){
		
		SettingsMenuFolder.SetActive(false);
		
		LevelSelectFolder.SetActive(false);
		
		InfoFolder.SetActive(false);

		DuelFolder.SetActive(false);
		
		MainMenuFolder.SetActive(false);
		
		PlayersMenuFolder.SetActive(false);

		PlayersMenuVSFolder.SetActive(false);

		PlayersMenuBallGameFolder.SetActive(false);

		ChallengesMenuFolder.SetActive(false);

		PlayersMenuSurvivalFolder.SetActive(true);

		NotInLevelSelect.SetActive(true);
	}

	public void PlayersMenuBallGameOpen(){
		
		SettingsMenuFolder.SetActive(false);
		
		LevelSelectFolder.SetActive(false);
		
		InfoFolder.SetActive(false);

		DuelFolder.SetActive(false);
		
		MainMenuFolder.SetActive(false);
		
		PlayersMenuFolder.SetActive(false);
		
		PlayersMenuVSFolder.SetActive(false);

		PlayersMenuSurvivalFolder.SetActive(false);

		ChallengesMenuFolder.SetActive(false);

		PlayersMenuBallGameFolder.SetActive(true);

		NotInLevelSelect.SetActive(true);
	}

	public void MainOpen(){

		SettingsMenuFolder.SetActive(false);
		
		LevelSelectFolder.SetActive(false);
		
		InfoFolder.SetActive(false);

		DuelFolder.SetActive(false);

		PlayersMenuFolder.SetActive(false);
		
		PlayersMenuVSFolder.SetActive(false);
		
		PlayersMenuSurvivalFolder.SetActive(false);

		PlayersMenuBallGameFolder.SetActive(false);

		ChallengesMenuFolder.SetActive(false);

		MainMenuFolder.SetActive(true);

		NotInLevelSelect.SetActive(true);
	}

	public void Settings(){
		
		MainMenuFolder.SetActive(false);
		
		LevelSelectFolder.SetActive(false);
		
		InfoFolder.SetActive(false);

		DuelFolder.SetActive(false);

		PlayersMenuFolder.SetActive(false);
		
		PlayersMenuVSFolder.SetActive(false);
		
		PlayersMenuSurvivalFolder.SetActive(false);

		PlayersMenuBallGameFolder.SetActive(false);

		ChallengesMenuFolder.SetActive(false);

		SettingsMenuFolder.SetActive(true);

		NotInLevelSelect.SetActive(true);
	}

	/// <summary>
	/// Shows the campaign level select and is the only opener that hides NotInLevelSelect.
	/// </summary>
	public void MapWorldOne(){

		MainMenuFolder.SetActive(false);

		SettingsMenuFolder.SetActive(false);
		
		InfoFolder.SetActive(false);

		DuelFolder.SetActive(false);

		PlayersMenuFolder.SetActive(false);
		
		PlayersMenuVSFolder.SetActive(false);
		
		PlayersMenuSurvivalFolder.SetActive(false);

		PlayersMenuBallGameFolder.SetActive(false);

		ChallengesMenuFolder.SetActive(false);

		LevelSelectFolder.SetActive(true);

		NotInLevelSelect.SetActive(false);

		// Info and Duel also set this to 1.
		WorldToBeLaunched = 1;
	}

	public void Info(){
		
		MainMenuFolder.SetActive(false);
		
		SettingsMenuFolder.SetActive(false);
		
		LevelSelectFolder.SetActive(false);

		DuelFolder.SetActive(false);

		PlayersMenuFolder.SetActive(false);
		
		PlayersMenuVSFolder.SetActive(false);
		
		PlayersMenuSurvivalFolder.SetActive(false);

		PlayersMenuBallGameFolder.SetActive(false);

		ChallengesMenuFolder.SetActive(false);

		InfoFolder.SetActive(true);

		WorldToBeLaunched = 1;
	}

	/// <summary>
	/// Besides swapping panels, refreshes every duel option label from the fields, because Start
	/// loads the saved values without touching these labels.
	/// </summary>
	public void Duel(){
		
		MainMenuFolder.SetActive(false);
		
		SettingsMenuFolder.SetActive(false);
		
		LevelSelectFolder.SetActive(false);
		
		InfoFolder.SetActive(false);
		
		PlayersMenuFolder.SetActive(false);
		
		PlayersMenuVSFolder.SetActive(false);
		
		PlayersMenuSurvivalFolder.SetActive(false);

		PlayersMenuBallGameFolder.SetActive(false);

		ChallengesMenuFolder.SetActive(false);

		DuelFolder.SetActive(true);

		NotInLevelSelect.SetActive(true);

		WorldToBeLaunched = 1;

		if(RandomizeWeapons){
			RandomizeWeaponsButton.text = "ON";
			RandomizeWeaponsButton.color = SwitchActiveColor1;
			RandomizeWeaponsButton.color2 = SwitchActiveColor2;
		}else{
			RandomizeWeaponsButton.text = "OFF";
			RandomizeWeaponsButton.color = SwitchInactiveColor1;
			RandomizeWeaponsButton.color2 = SwitchInactiveColor2;
		}

		if(CollectableLootOn){
			CollectableLootButton.text = "ON";
			CollectableLootButton.color = SwitchActiveColor1;
			CollectableLootButton.color2 = SwitchActiveColor2;
		}else{
			CollectableLootButton.text = "OFF";
			CollectableLootButton.color = SwitchInactiveColor1;
			CollectableLootButton.color2 = SwitchInactiveColor2;
		}

		if(OneHeadShotKillsOn){
			OneHeadShotKillsButton.text = "ON";
			OneHeadShotKillsButton.color = SwitchActiveColor1;
			OneHeadShotKillsButton.color2 = SwitchActiveColor2;
		}else{
			OneHeadShotKillsButton.text = "OFF";
			OneHeadShotKillsButton.color = SwitchInactiveColor1;
			OneHeadShotKillsButton.color2 = SwitchInactiveColor2;
		}

		// A value of 0 shows a dash in the inactive colours; any other value is shown as its
		// number, for example 10 gives "10".
		if(PointsNeededToWin == 0){
			PointsNeededToWinButton.text = "-";
			PointsNeededToWinButton.color = SwitchInactiveColor1;
			PointsNeededToWinButton.color2 = SwitchInactiveColor2;
		}else{
			PointsNeededToWinButton.text = PointsNeededToWin.ToString();
			PointsNeededToWinButton.color = SwitchActiveColor1;
			PointsNeededToWinButton.color2 = SwitchActiveColor2;
		}
	}

	public void ChallengesMenuOpen(){

		SettingsMenuFolder.SetActive(false);
		
		LevelSelectFolder.SetActive(false);
		
		InfoFolder.SetActive(false);

		DuelFolder.SetActive(false);

		PlayersMenuFolder.SetActive(false);
		
		PlayersMenuVSFolder.SetActive(false);
		
		PlayersMenuSurvivalFolder.SetActive(false);

		PlayersMenuBallGameFolder.SetActive(false);

		MainMenuFolder.SetActive(false);

		// Same object as ChallengesMenuFolder because of the aliasing in Awake.
		ChallengesMenuFolderPC.SetActive(true);

		NotInLevelSelect.SetActive(true);
	}

	public void PlayerTwoSwitch(bool twoPlayers){

		if(!twoPlayers){
			PlayerTwoActivated = false;
		}else{
			PlayerTwoActivated = true;
		}
	}
	
	/// <summary>
	/// Sets the player count and goes straight to campaign level select; StartCampaignLevel later
	/// reads the flag to pick co-op or single player.
	/// </summary>
	public void OnePlayerActive(){
		
		PlayerTwoActivated = false;

		MapWorldOne();
	}
	
	public void TwoPLayersActive(){
		
		PlayerTwoActivated = true;

		MapWorldOne();
	}

	public bool GetPlayerTwoActivated(){
		return PlayerTwoActivated;
	}
	
	/// <summary>
	/// Expects SetMission to have been called first; otherwise the mission fields still hold 0, or
	/// a level left by an earlier random pick, and those are saved.
	/// </summary>
	public void StartCampaignLevel(){
		
		PlayerPrefs.SetInt ("CurrentLevel", ChosenLevel);
		
		PlayerPrefs.SetInt ("CurrentMission", ChosenMission);
		
		PlayerPrefs.SetInt ("MissionType", ChosenMissionType);

		PlayerPrefs.SetInt ("CurrentLevelIndex", CurrentLevelIndex);
		
		PlayerPrefsX.SetBool("MusicOn", MusicOn);
		
		PlayerPrefsX.SetBool("SoundFXOn", SoundFXOn);
		
		PlayerPrefsX.SetBool("UsingTwoButtonControls", TwoButtonControls);
		
		PlayerPrefsX.SetBool("OneHandControlsOn", OneHandControlsOn);
		
		PlayerPrefsX.SetBool("OneHandControlsOnLeft", OneHandControlsOnLeft);

		// Makes the next menu load open on level select, as the MenuStartScreen check in Start
		// shows.
		PlayerPrefs.SetString("MenuStartScreen", "Campaign");

		if(PlayerTwoActivated){
			StartCoopGame();
		}else{
			StartSinglePlayerGame();
		}
	}

	public void OpenFullVersionInAppStore(){

		Application.OpenURL("https://itunes.apple.com/us/app/cloud-knights/id000000000?mt=8");
	}

	public void OpenFaceBookPage(){

		float TimeAtClick = Time.timeSinceLevelLoad;
		
		//Open in FB App
		Application.OpenURL("fb://profile/000000000000000");
		
		//FBpage not installed
		if ((Time.timeSinceLevelLoad - TimeAtClick) <= 1f){
			//Open in browser
			Application.OpenURL("https://www.facebook.com/pages/Cloud-Knights/000000000000000");
		}
	}

	public void OpenTwitterPage(){
		
		float TimeAtClick = Time.timeSinceLevelLoad;
		
		//Open in Twitter App
		Application.OpenURL("twitter://unity3d");
		
		//Twitter app not installed
		if ((Time.timeSinceLevelLoad - TimeAtClick) <= 1f){
			//Open in browser
			Application.OpenURL("https://twitter.com/examplestudio");
		}
	}

	public void OpenTalvalorWebPage(){
		
		Application.OpenURL("http://www.examplestudio.example");
	}

	/// <summary>
	/// The loading screen is activated before the synchronous scene load so it is visible while
	/// that load runs.
	/// </summary>
	void StartLoadingScreen(){		
		LevelLoadingScreen.SetActive(true);
	}
	
	/// <summary>
	/// Writes 1p and clears both mode flags, so the gameplay scene reads a plain campaign game.
	/// </summary>
	void StartSinglePlayerGame(){
		
		PlayerPrefs.SetString("GameMode", "1p");
		
		PlayerPrefsX.SetBool("Survival", false);

		PlayerPrefsX.SetBool("BallGame", false);

		StartLoadingScreen();
		
		Application.LoadLevel("GamePlayLevels");		
	}

	/// <summary>
	/// The four survival and ball game launchers differ only in the GameMode string and which of
	/// the Survival and BallGame flags is true.
	/// </summary>
	public void StartSurvivalGameTwoPlayers(){
		
		PlayerPrefs.SetString("GameMode", "2p");

		// Random.Range with int arguments excludes the upper bound, so with 4 level options the
		// index is 0 to 3; an empty option list gives 0, which is passed to the lookup as it is.
		int RandID = UnityEngine.Random.Range(0, LevelArraysInfo.LAI.GetVSLevelOptions().Length);

		ChosenLevel = LevelArraysInfo.LAI.GetVSLevelOptionsMemberByIndex(RandID);
		
		PlayerPrefs.SetInt ("CurrentLevel", ChosenLevel);

		PlayerPrefsX.SetBool("MusicOn", MusicOn);
		
		PlayerPrefsX.SetBool("SoundFXOn", SoundFXOn);
		
		PlayerPrefsX.SetBool("UsingTwoButtonControls", TwoButtonControls);
		
		PlayerPrefsX.SetBool("OneHandControlsOn", OneHandControlsOn);
		
		PlayerPrefsX.SetBool("OneHandControlsOnLeft", OneHandControlsOnLeft);
		
		// Start has no case for Survival, so the menu opens on the main panel after this mode.
		PlayerPrefs.SetString("MenuStartScreen", "Survival");

		PlayerPrefsX.SetBool("Survival", true);

		PlayerPrefsX.SetBool("BallGame", false);

		StartLoadingScreen();
		
		Application.LoadLevel("GamePlayLevels");	
	}

	public void StartSurvivalGameSinglePlayer(){
		
		PlayerPrefs.SetString("GameMode", "1p");

		int RandID = UnityEngine.Random.Range(0, LevelArraysInfo.LAI.GetVSLevelOptions().Length);

		ChosenLevel = LevelArraysInfo.LAI.GetVSLevelOptionsMemberByIndex(RandID);
		
		PlayerPrefs.SetInt ("CurrentLevel", ChosenLevel);

		PlayerPrefsX.SetBool("MusicOn", MusicOn);
		
		PlayerPrefsX.SetBool("SoundFXOn", SoundFXOn);
		
		PlayerPrefsX.SetBool("UsingTwoButtonControls", TwoButtonControls);
		
		PlayerPrefsX.SetBool("OneHandControlsOn", OneHandControlsOn);
		
		PlayerPrefsX.SetBool("OneHandControlsOnLeft", OneHandControlsOnLeft);
		
		PlayerPrefs.SetString("MenuStartScreen", "Survival");

		PlayerPrefsX.SetBool("Survival", true);

		PlayerPrefsX.SetBool("BallGame", false);

		StartLoadingScreen();
		
		Application.LoadLevel("GamePlayLevels");	
	}

	public void StartBallGameTwoPlayers(){
		
		PlayerPrefs.SetString("GameMode", "2p");
		
		int RandID = UnityEngine.Random.Range(0, LevelArraysInfo.LAI.GetVSLevelOptions().Length);
		
		ChosenLevel = LevelArraysInfo.LAI.GetVSLevelOptionsMemberByIndex(RandID);
		
		PlayerPrefs.SetInt ("CurrentLevel", ChosenLevel);
		
		PlayerPrefsX.SetBool("MusicOn", MusicOn);
		
		PlayerPrefsX.SetBool("SoundFXOn", SoundFXOn);
		
		PlayerPrefsX.SetBool("UsingTwoButtonControls", TwoButtonControls);
		
		PlayerPrefsX.SetBool("OneHandControlsOn", OneHandControlsOn);
		
		PlayerPrefsX.SetBool("OneHandControlsOnLeft", OneHandControlsOnLeft);
		
		PlayerPrefs.SetString("MenuStartScreen", "Survival");
		
		PlayerPrefsX.SetBool("Survival", false);
		
		PlayerPrefsX.SetBool("BallGame", true);
		
		StartLoadingScreen();
		
		Application.LoadLevel("GamePlayLevels");	
	}
	
	public void StartBallGameSinglePlayer(){
		
		PlayerPrefs.SetString("GameMode", "1p");
		
		int RandID = UnityEngine.Random.Range(0, LevelArraysInfo.LAI.GetVSLevelOptions().Length);
		
		ChosenLevel = LevelArraysInfo.LAI.GetVSLevelOptionsMemberByIndex(RandID);
		
		PlayerPrefs.SetInt ("CurrentLevel", ChosenLevel);
		
		PlayerPrefsX.SetBool("MusicOn", MusicOn);
		
		PlayerPrefsX.SetBool("SoundFXOn", SoundFXOn);
		
		PlayerPrefsX.SetBool("UsingTwoButtonControls", TwoButtonControls);
		
		PlayerPrefsX.SetBool("OneHandControlsOn", OneHandControlsOn);
		
		PlayerPrefsX.SetBool("OneHandControlsOnLeft", OneHandControlsOnLeft);
		
		PlayerPrefs.SetString("MenuStartScreen", "Survival");
		
		PlayerPrefsX.SetBool("Survival", false);
		
		PlayerPrefsX.SetBool("BallGame", true);
		
		StartLoadingScreen();
		
		Application.LoadLevel("GamePlayLevels");	
	}

	/// <summary>
	/// The two-player duel launcher; it differs from StartVSGameSinglePlayer only in the Vs1p flag.
	/// </summary>
	public void StartVSGame(){

		int RandID = UnityEngine.Random.Range(0, LevelArraysInfo.LAI.GetVSLevelOptions().Length);

		ChosenLevel = LevelArraysInfo.LAI.GetVSLevelOptionsMemberByIndex(RandID);

		PlayerPrefs.SetInt ("CurrentLevel", ChosenLevel);
		
		PlayerPrefs.SetString("GameMode", "vs");

		PlayerPrefsX.SetBool("MusicOn", MusicOn);
		
		PlayerPrefsX.SetBool("SoundFXOn", SoundFXOn);
		
		PlayerPrefsX.SetBool("UsingTwoButtonControls", TwoButtonControls);
		
		PlayerPrefsX.SetBool("OneHandControlsOn", OneHandControlsOn);
		
		PlayerPrefsX.SetBool("OneHandControlsOnLeft", OneHandControlsOnLeft);
		
		PlayerPrefs.SetString("MenuStartScreen", "Duel");

		PlayerPrefsX.SetBool("Survival", false);
		
		PlayerPrefsX.SetBool("BallGame", false);

		// Saved as 0 or 1 so Start can read the options back the same way next time the menu
		// loads.
		if(RandomizeWeapons) {
			PlayerPrefs.SetInt("RandomizeWeapons", 1);
		}else{
			PlayerPrefs.SetInt("RandomizeWeapons", 0);
		}

		if(CollectableLootOn) {
			PlayerPrefs.SetInt("CollectableLootOn", 1);
		}else{
			PlayerPrefs.SetInt("CollectableLootOn", 0);
		}

		if(OneHeadShotKillsOn) {
			PlayerPrefs.SetInt("OneHeadShotKillsOn", 1);
		}else{
			PlayerPrefs.SetInt("OneHeadShotKillsOn", 0);
		}

		PlayerPrefs.SetInt("PointsNeededToWin", PointsNeededToWin);

		// GameMode is vs for both duel launchers; this flag is what separates the two-player duel
		// from the single-player one.
		PlayerPrefsX.SetBool("Vs1p", false);

		StartLoadingScreen();
		
		Application.LoadLevel("GamePlayLevels");	
	}

	public void StartVSGameSinglePlayer(){
		
		int RandID = UnityEngine.Random.Range(0, LevelArraysInfo.LAI.GetVSLevelOptions().Length);
		
		ChosenLevel = LevelArraysInfo.LAI.GetVSLevelOptionsMemberByIndex(RandID);
		
		PlayerPrefs.SetInt ("CurrentLevel", ChosenLevel);
		
		PlayerPrefs.SetString("GameMode", "vs");
		
		PlayerPrefsX.SetBool("MusicOn", MusicOn);
		
		PlayerPrefsX.SetBool("SoundFXOn", SoundFXOn);
		
		PlayerPrefsX.SetBool("UsingTwoButtonControls", TwoButtonControls);
		
		PlayerPrefsX.SetBool("OneHandControlsOn", OneHandControlsOn);
		
		PlayerPrefsX.SetBool("OneHandControlsOnLeft", OneHandControlsOnLeft);
		
		PlayerPrefs.SetString("MenuStartScreen", "Duel");
		
		PlayerPrefsX.SetBool("Survival", false);
		
		PlayerPrefsX.SetBool("BallGame", false);
		
		if(RandomizeWeapons) {
			PlayerPrefs.SetInt("RandomizeWeapons", 1);
		}else{
			PlayerPrefs.SetInt("RandomizeWeapons", 0);
		}
		
		if(CollectableLootOn) {
			PlayerPrefs.SetInt("CollectableLootOn", 1);
		}else{
			PlayerPrefs.SetInt("CollectableLootOn", 0);
		}
		
		if(OneHeadShotKillsOn) {
			PlayerPrefs.SetInt("OneHeadShotKillsOn", 1);
		}else{
			PlayerPrefs.SetInt("OneHeadShotKillsOn", 0);
		}
		
		PlayerPrefs.SetInt("PointsNeededToWin", PointsNeededToWin);
		
		PlayerPrefsX.SetBool("Vs1p", true);
		
		StartLoadingScreen();
		
		Application.LoadLevel("GamePlayLevels");	
	}
	
	/// <summary>
	/// Writes 2p, which Start reads on the next menu load to turn the two-player flag back on.
	/// </summary>
	void StartCoopGame(){
		
		PlayerPrefs.SetString("GameMode", "2p");
		
		PlayerPrefsX.SetBool("Survival", false);
		
		PlayerPrefsX.SetBool("BallGame", false);
		
		StartLoadingScreen();
		
		Application.LoadLevel("GamePlayLevels");	
	}
	
	/// <summary>
	/// Stores the campaign selection only; nothing is saved until StartCampaignLevel runs.
	/// </summary>
	public void SetMission(int chosenLevel, int chosenMission, int chosenMissionType, int currentLevelIndex){
		
		ChosenLevel = chosenLevel;
		
		ChosenMission = chosenMission;
		
		ChosenMissionType = chosenMissionType;

		CurrentLevelIndex = currentLevelIndex;
	}

	public void UnlockAllAvailableLevels(){
		
		// Saves one more than the number of levels in the order list, for example 13 for 12
		// levels.
		PlayerPrefs.SetInt("LastLevelUnlocked", (LevelArraysInfo.LAI.GetLevelsIndexOrder().Length + 1));
		
		StartLoadingScreen();
		
		// Reloading the current scene runs Awake and Start again, so the menu rebuilds from the
		// updated preferences.
		Application.LoadLevel(Application.loadedLevelName);
	}
	
	public void DeletePlayerPrefsData(){
		
		// The reset completes asynchronously; its callback only logs and does not hold back the
		// deletion or the reload below.
		GameCenterPlatform.ResetAllAchievements(success => {
			
			Debug.Log(success ? "Achievements reset!" : "Achievements NOT reset...");
		});
		
		// Removes every saved key, including settings and progress; the reload then lets Awake and
		// Start write the first-run defaults again.
		PlayerPrefs.DeleteAll();
		
		StartLoadingScreen();
		
		Application.LoadLevel(Application.loadedLevelName);
	}
}
