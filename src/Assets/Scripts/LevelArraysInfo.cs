/*
 * Builds the campaign tables in Awake and answers questions about progress from PlayerPrefs. Three
 * parallel 60-entry arrays, filled from the per-map pattern, give each campaign index its level,
 * mission and mission type, and the getters read them by that index. Stars and map completion come
 * from the per-level high scores stored under HighScoreLevel plus the index. Weapon unlocks and
 * upgrades come from LastLevelUnlocked compared against fixed thresholds. Awake also keeps the
 * high score from when the level started, and that value stays unchanged after
 * SetCurrentLevelScore saves a better one.
 */
using UnityEngine;

public class LevelArraysInfo : MonoBehaviour
{
    //The campaign as data: 60 levels in 4 maps of 15. Each entry has its level (the island), its mission and its mission type.
    //MissionType 1: Defeat all, 2: Protect the Pink Knight, 3: Flaming skulls, 4: Boss (the last level of each map)

    public static LevelArraysInfo LAI;

    private int LevelAmount = 60;
    private int LevelsInMap = 15;

    private int[] MissionTypesInMap = new int[] { 1, 1, 2, 1, 3, 1, 2, 3, 1, 2, 3, 1, 2, 3, 4 };
    private int[] BossMissions = new int[] { 1, 2, 3, 7 }; // BossParent: UNDEAD CHAMPION, UNDEAD GENERAL, NECROMANCER KNIGHT, AWOKEN BEAST

    private int[] LevelsIndexOrder;
    private int[] MissionsIndexOrder;
    private int[] MissionTypesIndexOrder;

    private int[] VSLevelOptions = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };

    //Weapons in unlock order, and the LastLevelUnlocked at which each is unlocked, upgraded to level 2 and to level 3
    private string[] WeaponNames = new string[] { "Scimitar", "BroadSword", "Axe", "TwinBlade" };
    private int[] WeaponUnlockedAt = new int[] { 1, 3, 6, 10 };
    private int[] WeaponLevelTwoAt = new int[] { 16, 19, 22, 25 };
    private int[] WeaponLevelThreeAt = new int[] { 31, 35, 39, 43 };

    //Score needed on a level for its first, second and third star
    private int[] ScoreForStars = new int[] { 1, 1500, 3000 };

    private int CurrentLevelHighScoreAtStart;

    void Awake()
    {
        if (LAI != null)
            Destroy(this);
        else
            LAI = this;

        LevelsIndexOrder = new int[LevelAmount];
        MissionsIndexOrder = new int[LevelAmount];
        MissionTypesIndexOrder = new int[LevelAmount];

        for (int i = 0; i < LevelAmount; i++)
        {
            int Map = i / LevelsInMap;
            int IndexInMap = i % LevelsInMap;

            // Each map spans three levels of five missions. For i = 22: Map 1, IndexInMap 7, level
            // 1*3 + 7/5 + 1 = 5, mission 7 % 5 + 1 = 3, type MissionTypesInMap[7] = 3.
            LevelsIndexOrder[i] = Map * 3 + IndexInMap / 5 + 1;
            MissionsIndexOrder[i] = IndexInMap % 5 + 1;
            MissionTypesIndexOrder[i] = MissionTypesInMap[IndexInMap];

            // Only position 14 of each map has type 4, so once per map the mission becomes that
            // map's boss. For i = 14 the computed mission 5 becomes BossMissions[0] = 1.
            if (MissionTypesIndexOrder[i] == 4)
            {
                MissionsIndexOrder[i] = BossMissions[Map];
            }
        }

        CurrentLevelHighScoreAtStart = PlayerPrefs.GetInt(HighScoreKey());
    }

    string HighScoreKey()
    {
        // Survival keys ignore CurrentLevelIndex. Otherwise CurrentLevelIndex 22 gives
        // HighScoreLevel22, the same key GetStarsOnLevel reads.
        if (PlayerPrefsX.GetBool("Survival"))
        {
            if (PlayerPrefs.GetString("GameMode") == "2p")
                return "SurvivalHighScore2p";
            return "SurvivalHighScore";
        }
        return "HighScoreLevel" + PlayerPrefs.GetInt("CurrentLevelIndex");
    }

    public int[] GetLevelsIndexOrder()
    {
        return LevelsIndexOrder;
    }
    public int[] GetMissionsIndexOrder()
    {
        return MissionsIndexOrder;
    }
    public int[] GetMissionTypesIndexOrder()
    {
        return MissionTypesIndexOrder;
    }
    public int GetLevelByIndex(int index)
    {
        return LevelsIndexOrder[index];
    }
    public int GetMissionByIndex(int index)
    {
        return MissionsIndexOrder[index];
    }
    public int GetMissionTypeByIndex(int index)
    {
        return MissionTypesIndexOrder[index];
    }
    public int GetLevelAmount()
    {
        return LevelAmount;
    }

    public int[] GetVSLevelOptions()
    {
        return VSLevelOptions;
    }
    public int GetVSLevelOptionsMemberByIndex(int index)
    {
        return VSLevelOptions[index];
    }

    public int GetCurrentLevelHighScoreAtStart()
    {
        return CurrentLevelHighScoreAtStart;
    }

    // Keeps the score of the level just played as its high score when it is better
    public void SetCurrentLevelScore(int score)
    {
        // Only a strictly higher score is written. With no stored key GetInt gives 0, so any
        // positive score becomes the first high score.
        if (score > PlayerPrefs.GetInt(HighScoreKey()))
        {
            PlayerPrefs.SetInt(HighScoreKey(), score);
        }
    }

    int GetStarsOnLevel(int index)
    {
        // A level never scored has no key and gets 0 stars. A stored score of 0 also gets 0 stars,
        // since the first star needs 1.
        if (!PlayerPrefs.HasKey("HighScoreLevel" + index))
            return 0;

        int Stars = 0;
        // Counts the thresholds met. For example, a high score of 2000 meets 1 and 1500 but not
        // 3000, giving 2 stars.
        for (int i = 0; i < ScoreForStars.Length; i++)
        {
            if (PlayerPrefs.GetInt("HighScoreLevel" + index) >= ScoreForStars[i])
                Stars++;
        }
        return Stars;
    }

    bool AreAllStarsRevealedOnLevels(int firstIndex, int amount)
    {
        for (int i = firstIndex; i < firstIndex + amount; i++)
        {
            // A map counts as complete only when each of its levels has all three stars; the
            // second map checks indices 15 to 29.
            if (GetStarsOnLevel(i) < ScoreForStars.Length)
                return false;
        }
        return true;
    }
    public bool AreAllStarsRevealedOnFirstMap()
    {
        return AreAllStarsRevealedOnLevels(0, LevelsInMap);
    }
    public bool AreAllStarsRevealedOnSecondMap()
    {
        return AreAllStarsRevealedOnLevels(LevelsInMap, LevelsInMap);
    }
    public bool AreAllStarsRevealedOnThirdMap()
    {
        return AreAllStarsRevealedOnLevels(LevelsInMap * 2, LevelsInMap);
    }
    public bool AreAllStarsRevealedOnFourthMap()
    {
        return AreAllStarsRevealedOnLevels(LevelsInMap * 3, LevelsInMap);
    }
    public bool AreAllStarsRevealedOnAll60Maps()
    {
        return AreAllStarsRevealedOnLevels(0, LevelAmount);
    }

    int GetLastLevelUnlocked()
    {
        // With nothing saved, level 1 counts as unlocked, which is enough for the Scimitar only.
        return PlayerPrefs.GetInt("LastLevelUnlocked", 1);
    }

    public bool GetWeaponsUnlockedByWeaponIndex(int weaponIndex)
    {
        return GetLastLevelUnlocked() >= WeaponUnlockedAt[weaponIndex];
    }

    public int GetWeaponUpgradeLevelByName(string weaponName)
    {
        // A name not in WeaponNames gives -1, and the threshold lookups below then throw.
        int i = System.Array.IndexOf(WeaponNames, weaponName);

        // The level-three check comes first so the higher upgrade wins. For example,
        // LastLevelUnlocked 36 for the Axe misses 39, meets 22, and gives 2.
        if (GetLastLevelUnlocked() >= WeaponLevelThreeAt[i])
            return 3;
        if (GetLastLevelUnlocked() >= WeaponLevelTwoAt[i])
            return 2;
        return 1;
    }

    // The weapon unlocked or upgraded most recently
    public string GetNameOfWeaponWithLatestUpgrade()
    {
        // Scimitar is the fallback when no threshold is reached, i.e. when LastLevelUnlocked is
        // below 1.
        string Latest = WeaponNames[0];
        int LatestAt = 0;

        for (int i = 0; i < WeaponNames.Length; i++)
        {
            foreach (int At in new int[] { WeaponUnlockedAt[i], WeaponLevelTwoAt[i], WeaponLevelThreeAt[i] })
            {
                // Keeps the highest threshold not above LastLevelUnlocked. At 20 the reached
                // thresholds are 1, 3, 6, 10, 16 and 19, and 19 belongs to BroadSword.
                if (At <= GetLastLevelUnlocked() && At > LatestAt)
                {
                    Latest = WeaponNames[i];
                    LatestAt = At;
                }
            }
        }
        return Latest;
    }

    // Called with the new LastLevelUnlocked: a weapon unlocked or upgraded there shows the NEW label at the next weapon choice
    public void CheckForNewWeaponMessageActivation(int lastLevelUnlocked)
    {
        for (int i = 0; i < WeaponNames.Length; i++)
        {
            // Only an exact match sets the flag, e.g. 22, the Axe's level-two threshold; nothing
            // here sets it back to false.
            if (WeaponUnlockedAt[i] == lastLevelUnlocked || WeaponLevelTwoAt[i] == lastLevelUnlocked || WeaponLevelThreeAt[i] == lastLevelUnlocked)
            {
                PlayerPrefsX.SetBool("NewWeaponMessageVisible", true);
            }
        }
    }
}
