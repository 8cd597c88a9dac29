/*
 * Hides every boss object at start; in mission type 4 outside "vs" mode it activates one boss and
 * picks its display name. The weapon lookup uses the same mission-based index.
 */
using UnityEngine;

public class BossParent : MonoBehaviour {

    public GameObject[] BossesInArray;
    private string ChosenBossName;
    private string[] BossNames = new string[] {"UNDEAD CHAMPION", "UNDEAD GENERAL", "NECROMANCER KNIGHT",
        "UNDEAD CHAMPION", "UNDEAD GENERAL", "NECROMANCER KNIGHT", "AWOKEN BEAST" };

    private string[] BossWeapons = new string[] {"Axe", "Scimitar", "BroadSword", "TwinBlade", "Axe", "Scimitar", "Axe" };

    // Use this for initialization
    void Start () {
        for (int i = 0; i < BossesInArray.Length; i++)
        {
            BossesInArray[i].SetActive(false);
        }

        if (GameMaster.GM.GetMissionType() == 4 && GameMaster.GM.GetGameMode() != "vs")
        {
            // Mission numbers start at 1, so mission 3 uses index 2 of the boss, name and weapon
            // arrays.
            BossesInArray[GameMaster.GM.GetCurrentMission() - 1].SetActive(true);
            ChosenBossName = BossNames[GameMaster.GM.GetCurrentMission() - 1];
        }
	}

    public string GetBossName()
    {
        return ChosenBossName;
    }

    public string GetBossWeaponName()
    {
        return BossWeapons[GameMaster.GM.GetCurrentMission() - 1];
    }
}
