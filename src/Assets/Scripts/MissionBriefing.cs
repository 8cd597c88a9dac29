using UnityEngine;

public class MissionBriefing : MonoBehaviour {

    tk2dTextMesh MissionBriefTextMesh;
    int Level;
    int Mission;

    public BossParent BossParentScript;

    //MissionType = 1 : Defeat All
    //MissionType = 2 : Defeat All (But Protect)
    //MissionType = 3 : Flaming Skulls
    //MissionType = 4 : Battle against Boss

    //Used for showing Mission Briefing texts
    string TextMissionType1 = ":\nDEFEAT ALL OF THE INVADING UNDEAD FORCES.";
    /// <summary>
    /// Mission texts begin with a colon and line break so they follow "LEVEL n", e.g. "LEVEL 3:"
    /// and then the text on its own line. Type 4 ends with a space before the boss name.
    /// </summary>
    string TextMissionType2 = ":\nPROTECT THE PINK KNIGHT & DEFEAT ALL OF THE INVADING UNDEAD FORCES.";
    string TextMissionType3 = ":\nCRUSH THE FLAMING SKULLS WITH YOUR WEAPON TO OBLITERATE THEIR DARK POWERS.";
    string TextMissionType4 = ":\nSLAY THE ";

    /// <summary>
    /// Survival and duel texts are shown on their own, with no level prefix.
    /// </summary>
    string TextMissionType5 = "SURVIVE AND DEFEAT ENEMIES AS LONG AS YOU CAN.";

    string TextVersusDuel = "TWO KNIGHT DUEL:\nDEFEAT YOUR OPPONENT IN DUEL TO GAIN STARS. FIRST TO GET THREE, WINS.";

    // Use this for initialization
    void Start ()
    {
        MissionBriefTextMesh = GetComponent<tk2dTextMesh>();

        // Survival mode wins over versus, and versus wins over the mission type. The level and
        // mission type are read only when neither applies.
        if (GameMaster.GM)
        {
            if (GameMaster.GM.GetSurvivalModeOn())
            {
                MissionBriefTextMesh.text = TextMissionType5;
            }
            else if (GameMaster.GM.GetGameMode() == "vs")
            {
                MissionBriefTextMesh.text = TextVersusDuel;
            }
            else
            {
                // The stored index starts at 0, so 0 shows "LEVEL 1". The fallback below shows
                // CurrentLevel as stored, without adding one.
                Level = PlayerPrefs.GetInt("CurrentLevelIndex") + 1;
                //Mission Briefing during the actual game
                if (GameMaster.GM.GetMissionType() == 1)
                {
                    //Defeat all opponent
                    MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType1;
                }
                else if (GameMaster.GM.GetMissionType() == 2)
                {//Defeat all opponent and protect the one Player CO-OP
                    MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType2;
                }
                else if (GameMaster.GM.GetMissionType() == 3)
                {//Init all flaming skulls and destroy them by crushing with weapon
                    MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType3;
                }
                else if (GameMaster.GM.GetMissionType() == 4)
                {//Kill the boss
                    // Boss missions need BossParentScript assigned in the inspector.
                    MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType4 + BossParentScript.GetBossName();
                }
            }
            
        }
        //If GM is not found, for example when testing the level without actual mission order, a default briefing message is given.
        else if (PlayerPrefs.HasKey("CurrentLevel"))
        {
            Level = PlayerPrefs.GetInt("CurrentLevel");
            Mission = PlayerPrefs.GetInt("CurrentMission");

            int MissionType = PlayerPrefs.GetInt("MissionType");
            //Defeat all opponent
            if (MissionType == 1)
            {
                MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType1;
            }
            //Defeat all opponent and protect the one Player CO-OP
            else if (MissionType == 2)
            {
                MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType2;
            }
            //Init all flaming skulls and destroy them by crushing with weapon
            else if (MissionType == 3)
            {
                MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType3;
            }
            //Kill the boss
            else if (MissionType == 4)
            {
                MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType4 + BossParentScript.GetBossName();
            }
        }
        
    }

    /// <summary>
    /// Must be called after Start, which fetches the text mesh. Mission types outside 1 to 4 leave
    /// the current text in place.
    /// </summary>
    public void SetNewMissionBriefing(int currentLevel, int currentMission, int currentMissionType)
    {
        Level = currentLevel;
        //Defeat all opponent
        if (currentMissionType == 1)
        {
            MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType1;
        }
        //Defeat all opponent and protect the one Player CO-OP
        else if (currentMissionType == 2)
        {
            MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType2;
        }
        //Init all flaming skulls and destroy them by crushing with weapon
        else if (currentMissionType == 3)
        {
            MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType3;
        }
        //Kill the boss
        else if (currentMissionType == 4)
        {
            MissionBriefTextMesh.text = "LEVEL " + Level + TextMissionType4 + BossParentScript.GetBossName();
        }
    }


}
