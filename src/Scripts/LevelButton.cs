using UnityEngine;

public class LevelButton : MonoBehaviour {
	// a level of the level select; named by its level number (1-60)
	private bool IsUnlocked;
	private string[] MissionTypeNames = new string[]{"DEFEAT ALL", "PROTECT", "SKULLS", "BOSS"};

	public int GetLevelNumber(){
		return int.Parse(name);
	}

	public void SetMissionTypeGraphics(int missionType){
		Transform missionText = transform.Find("MissionTextMesh");
		missionText.GetComponent<tk2dTextMesh>().text = MissionTypeNames[missionType-1];
	}

	public void SetActive(bool unlocked){
		IsUnlocked = unlocked;
	}

	// chosen with the keyboard or clicked: only an unlocked level can be selected
	public void SelectThisLevel(){
		if(IsUnlocked){
			GetComponentInParent<LevelSelectMenu>().SelectLevel(GetLevelNumber(), transform.position);
		}
	}
}
