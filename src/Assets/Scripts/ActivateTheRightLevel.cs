/*
 * Shows only the current level's objects, passes that level's spawn limits to the launchers, and
 * keeps a mission's kill and skull counters. Start reads the limits from the child that Awake
 * selected, so Awake must run first. The Set methods set the totals; each later call counts one up
 * and tells GameMaster.GM when one point or none is left.
 */
using UnityEngine;

public class ActivateTheRightLevel : MonoBehaviour
{
    //On the object "LevelSpecificObjects": one child per level ("Level1", "Level2"...) holding that level's own objects,
    //its spawn limits and its camera limits. Also counts the kills and crushed skulls of the mission.

    public tk2dTextMesh DeathMatchCounterText;
    public tk2dTextMesh SkullsCounterText;

    private GameObject CurrentLevelObjects;

    private int EnemiesDefeated;
    private int EnemiesInMission;
    private int SkullsDestroyed;
    private int SkullsNeeded;

    void Awake()
    {
        // With CurrentLevel 3 only the child named Level3 stays active, and a child with that name
        // must exist for the lookup below.
        string LevelName = "Level" + PlayerPrefs.GetInt("CurrentLevel");

        foreach (Transform Child in transform)
        {
            Child.gameObject.SetActive(Child.name == LevelName);
        }

        CurrentLevelObjects = transform.Find(LevelName).gameObject;
    }

    void Start()
    {
        GameObject SpawnLimitLeft = CurrentLevelObjects.transform.Find("SpawnLimitLeft").gameObject;
        GameObject SpawnLimitRight = CurrentLevelObjects.transform.Find("SpawnLimitRight").gameObject;

        LauncherHandler.LH.SetLevelSpecificObjects(SpawnLimitLeft, SpawnLimitRight);
        FindObjectOfType<EnemiesLauncher>().SetSpawnLimits(SpawnLimitLeft, SpawnLimitRight);
    }

    public void StartGroundPhysics()
    {
        foreach (Rigidbody2D Ground in CurrentLevelObjects.GetComponentsInChildren<Rigidbody2D>())
        {
            Ground.isKinematic = false;
        }
        foreach (HingeJoint2D Joint in CurrentLevelObjects.GetComponentsInChildren<HingeJoint2D>())
        {
            Joint.enabled = true;
        }
    }

    public void SetDeathMatchCounter(LevelSetup levelSetup)
    {
        EnemiesInMission = levelSetup.GetAmountOfEnemiesInMission();
        EnemiesDefeated = 0;
        DeathMatchCounterText.text = EnemiesDefeated + " / " + EnemiesInMission;
    }

    public void SetSkullsAmountCounter(LevelSetup levelSetup)
    {
        // SkullsNeeded changes only in mission type 3. Otherwise it keeps its earlier value, 0 at
        // first, and AddToSkullCounter then does nothing.
        if (GameMaster.GM.GetMissionType() == 3)
        {
            SkullsNeeded = levelSetup.GetAmountOfSkullsInMission(GameMaster.GM.GetCurrentMission());
        }
        SkullsDestroyed = 0;
        SkullsCounterText.text = SkullsDestroyed + " / " + SkullsNeeded;
    }

    // Each enemy killed or fallen off in a campaign mission
    public void AddToDMCounter()
    {
        // Counts only in mission types 1 and 2, and only after SetDeathMatchCounter has set a
        // nonzero total. With 5 enemies the fourth kill reports one point from victory and the
        // fifth reports all defeated. With 1 enemy only the second report can happen.
        if (EnemiesInMission == 0 || (GameMaster.GM.GetMissionType() != 1 && GameMaster.GM.GetMissionType() != 2))
            return;

        EnemiesDefeated++;
        DeathMatchCounterText.text = EnemiesDefeated + " / " + EnemiesInMission;

        if (EnemiesDefeated == EnemiesInMission - 1)
        {
            GameMaster.GM.SetOnlyOnePointFromVictory();
        }
        if (EnemiesDefeated == EnemiesInMission)
        {
            GameMaster.GM.SetAllEnemiesDefeated();
        }
    }

    // Each flaming skull crushed by a hero
    public void AddToSkullCounter()
    {
        if (SkullsNeeded == 0)
            return;

        SkullsDestroyed++;
        SkullsCounterText.text = SkullsDestroyed + " / " + SkullsNeeded;

        if (SkullsDestroyed == SkullsNeeded - 1)
        {
            GameMaster.GM.SetOnlyOnePointFromVictory();
        }
        if (SkullsDestroyed == SkullsNeeded)
        {
            GameMaster.GM.SetEnoughSkullsDestroyed();
        }
    }
}
