/*
 * Sets the mission briefing header at Start and shows the one content group that fits the session.
 * Survival is checked first, then vs, then campaign mission types 1 to 4, with the level number in
 * the header. It also swaps the OK button to its PC variant and lets the Return key dismiss the
 * briefing through player one's weapon-choice button.
 */
using UnityEngine;

public class InGameTutorial : MonoBehaviour {

	private tk2dTextMesh TutorialTextMesh;
	private int Level;

	public GameObject DMContent;
	public GameObject DefContent;
	public GameObject SkullContent;
	public GameObject VSContent;
	public GameObject BossContent;
	public GameObject SurvivalContent;

	public ChooseWeaponButton ChooseWeaponP1;
	public ChooseWeaponButton ChooseWeaponP2;
	public GameObject OKButton;
	public GameObject OKButtonPC;

	// Use this for initialization
	void Start () {
		// The mobile OK button is hidden, then the field is pointed at the PC button.
		OKButton.SetActive(false);
		OKButton = OKButtonPC;

		TutorialTextMesh = GetComponent<tk2dTextMesh>();

		if (GameMaster.GM.GetSurvivalModeOn()) {
			TutorialTextMesh.text = "SURVIVAL:";
			VSContent.SetActive(false);
			DMContent.SetActive(false);
			DefContent.SetActive(false);
			SkullContent.SetActive(false);
			BossContent.SetActive(false);
			SurvivalContent.SetActive(true);
		}
		else if (GameMaster.GM.GetGameMode() == "vs") {
			TutorialTextMesh.text = "TWO KNIGHTS DUEL:";
			VSContent.SetActive(true);
			DMContent.SetActive(false);
			DefContent.SetActive(false);
			SkullContent.SetActive(false);
			BossContent.SetActive(false);
			SurvivalContent.SetActive(false);

			// Once either player has a saved vs score above zero, the briefing is dismissed at
			// once.
			if (PlayerPrefs.GetInt("VSScoreP1") > 0 || PlayerPrefs.GetInt("VSScoreP2") > 0) {
				InactivateTutorial();
			}
		}
		else {

		
			// The stored index is zero-based, so index 0 shows "LEVEL 1:". Mission types outside 1
			// to 4 leave every content group as set in the scene.
			Level = PlayerPrefs.GetInt("CurrentLevelIndex") + 1;
			TutorialTextMesh.text = "LEVEL " + Level + ":";

			if (GameMaster.GM.GetMissionType() == 1) {
				DMContent.SetActive(true);
				DefContent.SetActive(false);
				SkullContent.SetActive(false);
				VSContent.SetActive(false);
				BossContent.SetActive(false);
				SurvivalContent.SetActive(false);
			}
			else if (GameMaster.GM.GetMissionType() == 2) {
				DMContent.SetActive(false);
				DefContent.SetActive(true);
				SkullContent.SetActive(false);
				VSContent.SetActive(false);
				BossContent.SetActive(false);
				SurvivalContent.SetActive(false);
			}
			else if (GameMaster.GM.GetMissionType() == 3) {
				DMContent.SetActive(false);
				DefContent.SetActive(false);
				SkullContent.SetActive(true);
				VSContent.SetActive(false);
				BossContent.SetActive(false);
				SurvivalContent.SetActive(false);
			}
			else if (GameMaster.GM.GetMissionType() == 4) {
				DMContent.SetActive(false);
				DefContent.SetActive(false);
				SkullContent.SetActive(false);
				VSContent.SetActive(false);
				BossContent.SetActive(true);
				SurvivalContent.SetActive(false);
			}
		}
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Return)) {
			InactivateTutorial();
		}
	}

	/// <summary>
	/// Both the Return key and the vs auto-dismiss go through ChooseWeaponP1 only.
	/// </summary>
	public void InactivateTutorial() {
		ChooseWeaponP1.InactivateStartOfMissionBriefing();
	}
}
