/*
 * A level button on the world map: it takes its level number from its GameObject name, shows one
 * star object per accomplished mission, and, while active, passes its level, local position and
 * mission data to WorldMapScript.
 */
using UnityEngine;

public class MenuLevelButton : MonoBehaviour {
    
    int LevelNumber;
    bool IsActive;

    public WorldMap WorldMapScript;

    public GameObject[] MissionStars;

    //Mission types for different missions in the level.
    public int[] MissionTypes = new int[5];
    bool[] MissionsAccomplished = new bool[]{true, true, true, true, true}; //All missions are accomplished "temporarily" 

    private void Awake()
    {
        // The GameObject name must be a plain integer such as "3", or int.Parse throws here.
        LevelNumber = int.Parse(transform.name);
        SetMissionStarVisibility();

        if (LevelNumber == PlayerPrefs.GetInt("ChosenLevel"))
        {
            ChooseThisLevel();
        }
    }

    public int[] GetMissionTypes()
    {
        return MissionTypes;
    }

    public bool[] GetMissionsAccomplished()
    {
        return MissionsAccomplished;
    }

    public void ChooseThisLevel()
    {
        if (IsActive)
        {
            WorldMapScript.ChooseLevel(LevelNumber, transform.localPosition);
            WorldMapScript.SetMissionStars(MissionTypes, MissionsAccomplished);


           
        }
    }

    public void SetActive(bool activated)
    {
        IsActive = activated;
    }

    public void SetMissionStarVisibility()
    {
        // MissionStars must not be longer than MissionsAccomplished (five entries), because both
        // are indexed by i.
        for (int i = 0; i < MissionStars.Length; i++)
        {
            if (MissionsAccomplished[i])
            {
                MissionStars[i].SetActive(true);
            }
            else
            {
                MissionStars[i].SetActive(false);
            }
        }
    }
}
