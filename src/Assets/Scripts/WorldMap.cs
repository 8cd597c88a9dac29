using UnityEngine;

public class WorldMap : MonoBehaviour {

    //The world map of the islands (MenuLevelButton, named by level number): those with an unlocked mission can be chosen;
    //the chosen level is marked, its mission stars shown and remembered as "ChosenLevel".

    public GameObject LevelMarker;
    public GameObject[] MissionStars;
    public tk2dTextMesh ChosenLevelText;

    private void Awake()
    {
        int LastLevelUnlocked = PlayerPrefs.GetInt("LastLevelUnlocked", 1);

        foreach (MenuLevelButton LevelButton in FindObjectsOfType<MenuLevelButton>())
        {
            int FirstMissionIndex = System.Array.IndexOf(LevelArraysInfo.LAI.GetLevelsIndexOrder(), int.Parse(LevelButton.name));
            LevelButton.SetActive(FirstMissionIndex < LastLevelUnlocked);
        }
    }

    public void ChooseLevel(int levelNumber, Vector3 buttonLocalPosition)
    {
        PlayerPrefs.SetInt("ChosenLevel", levelNumber);
        LevelMarker.transform.localPosition = buttonLocalPosition;
        ChosenLevelText.text = "LEVEL " + levelNumber;
    }

    public void SetMissionStars(int[] missionTypes, bool[] missionsAccomplished)
    {
        for (int i = 0; i < MissionStars.Length; i++)
        {
            MissionStars[i].SetActive(i < missionTypes.Length && missionTypes[i] > 0 && missionsAccomplished[i]);
        }
    }
}
