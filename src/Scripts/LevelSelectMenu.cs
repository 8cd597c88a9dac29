/*
 * Drives the level-select screen: it builds the level buttons, marks them locked or unlocked, and
 * snaps a horizontally scrolling four-page grid to whole pages. Start reads the unlock count and
 * the last played index from PlayerPrefs, pulls the level, mission and mission-type order arrays
 * from LevelArraysInfo, and selects that saved level. Update watches mouse press and release, and
 * FindClosestPage or SwitchToCorrectPage set a goal page that Update then eases toward. The arrow
 * methods move the selection by calling SelectThisLevel on a neighbouring button, then re-snap the
 * page. StoreMissionAndStartGame hands the chosen level to MainMenu.
 */
using UnityEngine;

public class LevelSelectMenu : MonoBehaviour {
	/// <summary>
	/// Chosen* hold the level, mission and mission type looked up from the parallel order arrays
	/// for the selected button, and they are what MainMenu receives when the game starts.
	/// </summary>
	private int ChosenLevel = 1, ChosenMission = 1, ChosenMissionType = 1;
	public GameObject LevelButtonsParent;
	private GameObject[] LevelButtons;
	private int LastLevelUnlocked, ChosenLevelIndex;
	public GameObject LevelHighLight;
	public LevelButton[] LevelButtonsArray;
	private GameObject[] Stars;
	public MissionTypeGraphics MissionTypeGraphicsScript;
	public MissionBriefing MissionBriefScript;
	
	// page snap vars
	private float SnappingSpeed = 0.025f, GoalSnapValue;
	private bool FindingClosestSnapValue = false;
	/// <summary>
	/// Normalized scroll positions of the four pages; page N snaps to SnapValues[N], and each page
	/// covers fifteen level indices.
	/// </summary>
	private float[] SnapValues = new float[]{0.0f, 0.33f, 0.66f, 1.0f};
	public tk2dUIScrollableArea Scrollable;
	public GameObject ScrollableContent;
	/// <summary>
	/// Minimum horizontal travel of the scroll content, in world units, between press and release
	/// for the release to count as a flick to the adjacent page.
	/// </summary>
	private float FlickMinAmount = 2.25f;
	private bool TouchStarted = false, MousePressStarted = false;
	private int CurrentPageIndex;
	private float TouchStartValue;
	private int[] LevelsIndexOrder, MissionsIndexOrder, MissionTypesIndexOrder;
	 

	// Use this for initialization
	void Start () {
		// On first run one level is unlocked, so only the first button starts unlocked.
		if(!PlayerPrefs.HasKey("LastLevelUnlocked")){
			PlayerPrefs.SetInt("LastLevelUnlocked", 1);
		}
		LastLevelUnlocked = PlayerPrefs.GetInt ("LastLevelUnlocked");

		LevelsIndexOrder = LevelArraysInfo.LAI.GetLevelsIndexOrder ();
		MissionsIndexOrder = LevelArraysInfo.LAI.GetMissionsIndexOrder ();
		MissionTypesIndexOrder = LevelArraysInfo.LAI.GetMissionTypesIndexOrder ();

		LevelButtons = new GameObject[LevelButtonsParent.transform.childCount];
		// Buttons are stored by their own 1-based level number rather than by child order, so
		// every child needs a distinct number from 1 to the child count.
		foreach(Transform child in LevelButtonsParent.transform){
			//child is your child transform
			LevelButtons[child.GetComponent<LevelButton>().GetLevelNumber()-1] = child.gameObject;
		}

		// set level unlocked or locked
		for(int i = 0; i < LevelButtons.Length; i++){
			LevelButtons[i].GetComponent<LevelButton>().SetMissionTypeGraphics(MissionTypesIndexOrder[i]);

			// Indices below the unlocked count are playable. With LastLevelUnlocked at 3, indices
			// 0, 1 and 2 hide their Lock child, and the rest show it and hide their mission text.
			if(i < LastLevelUnlocked){
				LevelButtons[i].GetComponent<LevelButton>().SetActive(true);
				Transform[] ts = LevelButtons[i].GetComponentsInChildren<Transform>();
				foreach (Transform t in ts){
					if(t.name == "Lock"){
						t.gameObject.SetActive(false);
					}
				}
			} else {
				LevelButtons[i].GetComponent<LevelButton>().SetActive(false);
				Transform[] ts = LevelButtons[i].GetComponentsInChildren<Transform>();
				foreach (Transform t in ts){
					if(t.name == "Lock"){
						t.gameObject.SetActive(true);
					}
					if(t.name == "MissionTextMesh"){
						t.gameObject.SetActive(false);
					}

				}
			}
		}

		if(PlayerPrefs.HasKey("CurrentLevelIndex")){
				ChosenLevelIndex = PlayerPrefs.GetInt ("CurrentLevelIndex");
			} else {
				ChosenLevelIndex = 0;
		}

		// Set correct page position
		if(ChosenLevelIndex < 15){
			Scrollable.Value = SnapValues[0];
			GoalSnapValue = SnapValues[0];
			CurrentPageIndex  = 0;
		} else if(ChosenLevelIndex < 30){
			Scrollable.Value = SnapValues[1];
			GoalSnapValue = SnapValues[1];
			CurrentPageIndex  = 1;
		} else if(ChosenLevelIndex < 45){
			Scrollable.Value = SnapValues[2];
			GoalSnapValue = SnapValues[2];
			CurrentPageIndex  = 2;
		} else if(ChosenLevelIndex < 60){
			Scrollable.Value = SnapValues[3];
			GoalSnapValue = SnapValues[3];
			CurrentPageIndex  = 3;
		}


		
		ChosenLevel = LevelsIndexOrder[ChosenLevelIndex];
		ChosenMission = MissionsIndexOrder[ChosenLevelIndex];
		ChosenMissionType = MissionTypesIndexOrder[ChosenLevelIndex];
		// SelectLevel takes a 1-based button number, hence the +1; it also moves the highlight
		// onto the saved level's button.
		SelectLevel (ChosenLevelIndex+1, LevelButtons[ChosenLevelIndex].transform.position);
		
	}

	void Update () {
		if(Input.GetMouseButtonDown(0) && !MousePressStarted){
			MousePressStarted = true;
			// The content's x position at press is kept so the release can measure how far the
			// drag moved.
			TouchStartValue = ScrollableContent.transform.position.x;
		} else if(Input.GetMouseButtonUp(0) && MousePressStarted){
			MousePressStarted = false;
			FindClosestPage();
		} 

		// if in between find the page which closer
		if(FindingClosestSnapValue){
			// If the value is more than one unit outside the snap range, snapping is dropped
			// instead of stepped.
			if(Scrollable.Value <= SnapValues[0]-1 || Scrollable.Value >= SnapValues[SnapValues.Length-1]+1){
				FindingClosestSnapValue = false;
			} else {
				// The value moves a fixed 0.025 per frame toward the goal and is set exactly once
				// it is within one step; going from 0.1 to 0.33 takes ten steps before that final
				// set.
				if(Scrollable.Value < GoalSnapValue-SnappingSpeed){
					Scrollable.Value += SnappingSpeed;
				} else if(Scrollable.Value > GoalSnapValue+SnappingSpeed){
					Scrollable.Value -= SnappingSpeed;
				} else {
					Scrollable.Value = GoalSnapValue;
					FindingClosestSnapValue = false;
				}
			}
		}
	}

	public void FindClosestPage(){
		// smaller means going forward
		if(Mathf.Abs(TouchStartValue-ScrollableContent.transform.position.x) > FlickMinAmount){
			if(TouchStartValue > ScrollableContent.transform.position.x && CurrentPageIndex < SnapValues.Length-1){
				CurrentPageIndex ++;
				GoalSnapValue = SnapValues[CurrentPageIndex];
			} else if(TouchStartValue < ScrollableContent.transform.position.x && CurrentPageIndex > 0){
				CurrentPageIndex --;
				GoalSnapValue = SnapValues[CurrentPageIndex];
			}
		}
		// we start snapping to the closest position
		FindingClosestSnapValue = true;
    }

	/// <summary>
	/// Recomputes the page from the selected index with the same fifteen-per-page split as Start,
	/// but animates to it instead of jumping.
	/// </summary>
	private void SwitchToCorrectPage(){
		if(ChosenLevelIndex < 15){
			CurrentPageIndex  = 0;
		} else if(ChosenLevelIndex < 30){
			CurrentPageIndex  = 1;
		} else if(ChosenLevelIndex < 45){
			CurrentPageIndex  = 2;
		} else if(ChosenLevelIndex < 60){
			CurrentPageIndex  = 3;
		}
		GoalSnapValue = SnapValues[CurrentPageIndex];
		// we start snapping to the closest position
		FindingClosestSnapValue = true;
	}
	

	public void SelectLevel(int LevelButtonNumber, Vector3 highLightedPos){

		ChosenLevel = LevelsIndexOrder[LevelButtonNumber-1];
		ChosenMission = MissionsIndexOrder[LevelButtonNumber-1];
		ChosenMissionType = MissionTypesIndexOrder[LevelButtonNumber-1];
		ChosenLevelIndex = LevelButtonNumber-1;

		LevelHighLight.transform.position = highLightedPos;
	}

	public void StoreMissionAndStartGame(){
		// The MainMenu component on the main camera receives the choice and then starts the
		// campaign level.
		MainMenu mainMenuScript = Camera.main.GetComponent<MainMenu> ();
		mainMenuScript.SetMission (ChosenLevel, ChosenMission, ChosenMissionType, ChosenLevelIndex);
		mainMenuScript.StartCampaignLevel ();
	}
	
	public void NextLevelLeft(){
		if(ChosenLevelIndex > 0){
			LevelButtonsArray[ChosenLevelIndex-1].SelectThisLevel();
			SwitchToCorrectPage();
		}
	}

	public void NextLevelRight(){
		// 59 is the last index across the four fifteen-level pages.
		if(ChosenLevelIndex  < 59){
			LevelButtonsArray[ChosenLevelIndex+1].SelectThisLevel();
			SwitchToCorrectPage();
		}
	}

	public void NextLevelUp(){
		// Up and down step five indices, and they are gated on the highlight's local y rather than
		// on the index itself.
		if(LevelHighLight.transform.localPosition.y < -5){
			LevelButtonsArray[ChosenLevelIndex-5].SelectThisLevel();
			SwitchToCorrectPage();
		}
	}
	
	public void NextLevelDown(){
		if(LevelHighLight.transform.localPosition.y > -10){
			LevelButtonsArray[ChosenLevelIndex+5].SelectThisLevel();
			SwitchToCorrectPage();
		}
	}
}
