/*
 * Runs one mission or duel round as a scene-wide singleton. On Awake it assigns sorting layers,
 * reads mode, level and audio settings from PlayerPrefs, and sets which physics layers collide.
 * Gameplay scripts report events through the public setters, such as deaths, kills, defeated
 * enemies, skulls, and critical and combo hits. Each goal or death setter re-runs
 * CheckIfMissionShouldEnd, which decides victory, failure or a duel round result and unlocks
 * achievements. Coroutines then play out the ending: they wait, enter slow motion, play a result
 * sound, and either ask the in-game menu for the matching screen or reload the scene. Time scale
 * is shared by hit-stop, slow motion and pausing, so Sleep and PauseGame check the pause and
 * slow-motion flags before restoring it.
 */
using UnityEngine;
using System.Collections;

public class GameMaster : MonoBehaviour {
    
    //SCRIPT CONTROLS EVERYTHING FROM COUNTDOWN TO MUSIC TO WEAPON TYPE. Used every mission.

    [Header("Set in Inspector><<<<<<<<<<<<<<<<<<<<<<<<<<<<<")]
    public float StartingFixedDeltaTime = 0.025f;
    /// <summary>
    /// Read from PlayerPrefs in SetStartVars. The code branches on "1p", "2p" and "vs", and this
    /// default only lasts until that read.
    /// </summary>
    private string GameMode = "1p";
    /// <summary>
    /// Stays at 1 in this class, so SetAllSoundFXVolumes puts every source back at full volume.
    /// </summary>
    private float SoundFXVolume = 1f;
    private float MusicVolume = 1f;
    /// <summary>
    /// Always true outside duels. In vs mode SetStartVars takes it from the CollectableLootOn
    /// preference, where 0 means off.
    /// </summary>
    private bool LaunchersEnabled = true;
    /// <summary>
    /// Number of stars a duel player needs. In vs mode it is replaced from PlayerPrefs and compared
    /// with VSScoreP1 and VSScoreP2 in CheckIfMissionShouldEnd.
    /// </summary>
    private int PointsNeededToWin = 3;
    /// <summary>
    /// Scale restored after a hit-stop, after slow motion ends, on unpause and before every scene
    /// reload.
    /// </summary>
    public float NormalTimeScale = 1f;

    /// <summary>
    /// Window in game-time seconds. A kill joins the current chain when it lands within this long
    /// of the previous counted kill.
    /// </summary>
    private float MultiKillWithinSeconds = 1f;

    /// <summary>
    /// Per-weapon count that unlocks an achievement. The counters are compared with ==, so each
    /// unlock fires once per level as its counter passes the value.
    /// </summary>
    private int CriticalHitsNeededForAchievement = 10;
    private int ComboHitsNeededForAchievement = 10;

    [HideInInspector]
    public static GameMaster GM;
    /// <summary>
    /// Registered through SetCamShakeScript. CustomShake and ShakeFXOnHit forward to it, so it must
    /// be registered before they are called.
    /// </summary>
    private CameraShake CamShakeScript;
    private CameraMovement CamMovementScript;
    private InGameMenu InGameMenuScript;
    private StartCounter StartCounterScript;
    /// <summary>
    /// Found by object name in SetStartVars. AddVSScoreP1 and AddVSScoreP2 add stars through it.
    /// </summary>
    private VSUI VSUIScript;

    /// <summary>
    /// Drawn once per scene load in SetStartVars. Random.Range with int bounds excludes the upper
    /// bound, so the value is 0 to 3.
    /// </summary>
    private int RandomizedWeaponIndex;

    // Keeping track of Things

    private int CurrentLevel;
    /// <summary>
    /// CurrentLevel, CurrentMission, MissionType and CurrentLevelIndex come from PlayerPrefs, or
    /// from fixed values when survival mode is on.
    /// </summary>
    private int CurrentMission;
    /// <summary>
    /// Selects the victory rule in CheckIfMissionShouldEnd: 1 all enemies, 2 all enemies with the
    /// pink knight alive, 3 skulls, 4 boss. Survival sets 5, which matches none, so a survival run
    /// ends only through failure.
    /// </summary>
    private int MissionType;
    /// <summary>
    /// Zero-based position in the level order. The unlock, boss and map-star checks work in blocks
    /// of 15 indexes.
    /// </summary>
    private int CurrentLevelIndex;
    /// <summary>
    /// Weapon names written to PlayerPrefs by SavePlayerPrefsVars.
    /// </summary>
    private string LastWeaponUsedByP1;
    private string LastWeaponUsedByP2;

    //MISSION VARS//
    private bool GameStarted;
    /// <summary>
    /// Set by CheckIfMissionShouldEnd or directly by BossLevelVictory. Once true, a later hero
    /// death no longer counts as failure.
    /// </summary>
    private bool VictoryConditionsMet;
    /// <summary>
    /// Once set, the victory tests in CheckIfMissionShouldEnd are skipped for the rest of the
    /// mission.
    /// </summary>
    private bool MissionFailed;

    //MISSION GOALS VARS//

    private bool AllEnemiesDefeated;  //Radar Mission(1)
    private bool PinkKnightIsDead;    //Protect Mission(2)
    private bool EnoughSkullsDestroyed; //Skulls Mission(3)
    private bool PlayerOneIsDead; //Big Enemies Mission(4)
    private bool PlayerTwoIsDead; //Big Enemies Mission(4)
    /// <summary>
    /// Turned on for survival and for level indexes above 29, and can also be set from outside.
    /// </summary>
    private bool FireBallsActivated; // New FireBalls Killer

    /// <summary>
    /// The game flags choose the final duel screen and the music handling. The round flags choose
    /// the round-won banner in WaitAndStartNextRound.
    /// </summary>
    private bool GreenWinsGame;
    private bool PurpleWInsGame;
    private bool GreenWinsRound;
    private bool PurpleWinsRound;

    private bool SlomoActive;
    /// <summary>
    /// Keeps the slow-motion scale so that PauseGame can restore it on unpause.
    /// </summary>
    private float SlomoAmount;

    /// <summary>
    /// Read from the Survival preference at scene start.
    /// </summary>
    private bool SurvivalModeOn;
    private bool BallGameModeOn;

    /// <summary>
    /// Filled by FindObjectsOfType, which returns only active objects present when it runs.
    /// </summary>
    private tk2dSprite[] GlobalSpriteArray;
    private tk2dTextMesh[] GlobalTextMeshArray;

    private Mesh[] SpriteMeshesArray;

    /// <summary>
    /// Captured once in SetStartVars. WaitAndEndLevel mutes every entry that still exists.
    /// </summary>
    private WeaponAudioController[] WeaponAudioControllerArray;

    /// <summary>
    /// Comes from Resources.FindObjectsOfTypeAll, so it also holds UI sound items on inactive
    /// objects.
    /// </summary>
    private tk2dUISoundItem[] AllUISoundItems;

    /// <summary>
    /// Kills since the last save. SavePlayerPrefsVars adds this to TotalKills and then zeroes it,
    /// so each kill is counted only once.
    /// </summary>
    private int KillsDuringLevel;
    /// <summary>
    /// Time.timeSinceLevelLoad at the last save. Only the time played since then is added to the
    /// stored total.
    /// </summary>
    private float TimePlayedSaved;

    /// <summary>
    /// Real time at scene start, or when the iOS resume handler runs.
    /// </summary>
    private float RealTimeGameContinued;

    /// <summary>
    /// Duel rule flags; SetStartVars sets the randomized-weapons and head-shot flags from
    /// preferences in vs mode.
    /// </summary>
    private bool OnlyDieByFallingOff;
    private bool DuelingWeaponsRandomized;
    private bool OneHeadShotKillsActive;
    private bool EndlessDuel;

    private bool VSShouldStartNextRound;

    /// <summary>
    /// Marks an intended pause. Sleep reads it and leaves time frozen when a pause began during a
    /// hit-stop.
    /// </summary>
    private bool GameSupposedToBePaused;

    /// <summary>
    /// When true, the iOS resume handler skips the automatic menu and pause. SetStartVars starts it
    /// as true, and only SetInGameMenuDisabled changes it.
    /// </summary>
    private bool InGameMenuDisabled;

    /// <summary>
    /// Running damage totals per weapon, filled by AddDmg.
    /// </summary>
    private float DmgDoneByScimitar;
    private float DmgDoneByBroadSword;
    private float DmgDoneByAxe;
    private float DmgDoneByTwinBlade;

    /// <summary>
    /// Ready flags with public getters and setters. P2Ready starts as true in 1p mode.
    /// </summary>
    private bool P1Ready;
    private bool P2Ready;

    /// <summary>
    /// Assigned in the Inspector. When music is on, their volume is forced back to 1 even after
    /// effects are muted.
    /// </summary>
    public AudioSource MissionFailedSound;
    public AudioSource VictorySound;

    /// <summary>
    /// Set by both end coroutines after their half-second delay. It stops further end checks, stops
    /// menu music ducking, and makes PauseGame freeze only.
    /// </summary>
    private bool MissionEnded;

    /// <summary>
    /// Music source that the end coroutines and the volume ducking write to directly; it is set
    /// through SetMainMusic.
    /// </summary>
    private AudioSource MainMusic;
    private MusicPlayer MusicPlayerScript;

    /// <summary>
    /// Read from PlayerPrefs only when the keys exist; otherwise they keep false.
    /// </summary>
    private bool MusicOn;
    private bool SoundFXOn;

    /// <summary>
    /// Game time of the last counted kill, and the length of the current kill chain.
    /// </summary>
    private float MultiKillLatestTime;
    private float MultiKillCounter;

    /// <summary>
    /// Target of the end-of-level camera zoom, set from outside.
    /// </summary>
    private GameObject LatestCharacterToZoomToInTheEnd;

    //ACHIEVEMENTS
    private bool BossDefeated;

    /// <summary>
    /// Defaults to true on first run, and that default is saved.
    /// </summary>
    private bool UsingTwoButtonControls;
    /// <summary>
    /// Set when the player is one point short. A later failure unlocks the matching achievement.
    /// </summary>
    private bool OnlyOnePointFromVictory;

    /// <summary>
    /// Loaded from PlayerPrefs at scene start, because each duel round reloads the scene. They are
    /// cleared whenever both scores are 0.
    /// </summary>
    private bool VSPlayerOneAlmostLostWithZeroPoints;
    private bool VSPlayerTwoAlmostLostWithZeroPoints;

    /// <summary>
    /// Per-level counters. Each unlocks its achievement when it reaches an exact count.
    /// </summary>
    private int ContainersDestroyedInLevel;
    /// <summary>
    /// Number of double kills this level. The fifth one unlocks an achievement.
    /// </summary>
    private int AmountOfKillCombos;

    private int EnemiesPushedOffACliff;

    /// <summary>
    /// Suffix SC counts Scimitar, BS counts BroadSword, DB counts TwinBlade and Axe counts Axe; the
    /// combo counters below follow the same mapping.
    /// </summary>
    private int CriticalHitsInLevelBS;
    private int CriticalHitsInLevelSC;
    private int CriticalHitsInLevelDB;
    private int CriticalHitsInLevelAxe;

    private int ComboHitsInLevelBS;
    private int ComboHitsInLevelSC;
    private int ComboHitsInLevelDB;
    private int ComboHitsInLevelAxe;

    /// <summary>
    /// Found with Resources.FindObjectsOfTypeAll, so it includes sources on inactive objects, music
    /// and the result sounds.
    /// </summary>
    private AudioSource[] AllAudioSourcesAnywhere; // used to mute sounds

    /// <summary>
    /// When true, SetStartVars uses a longer physics step.
    /// </summary>
    private bool LowPerformanceSettingsOn;

    /// <summary>
    /// RoundAlreadyWon stops a second death in the same duel round from scoring again.
    /// MissionEndStarted does the same for campaign ends, so WaitAndEndLevel starts only once.
    /// </summary>
    private bool RoundAlreadyWon;
    private bool MissionEndStarted;

    void Awake()
    {

        // Only the first instance is stored in GM. Destroy(this) removes this component, not its
        // GameObject.
        if (GM != null)
            Destroy(this);
        else
            GM = this;
        
        // Runs on every Awake, so each scene load sets sorting layers again for the sprites that
        // exist at that moment.
        SetSortingLayers();
        SetStartVars();
    }
    public void SetLatestCharacterToZoomToInTheEnd(GameObject character)
    {
        LatestCharacterToZoomToInTheEnd = character;
    }
    private void SetSortingLayers()
    {
        // Only active sprites present now are found; sprites spawned later keep their own sorting
        // layer.
        GlobalSpriteArray = FindObjectsOfType<tk2dSprite>();

        for (int i = 0; i < GlobalSpriteArray.Length; i++)
        {
            // Maps physics layer to sorting layer: UI to UI, FG to ForeGround and Ground to
            // Default. Sprites on any other layer are left unchanged.
            if (GlobalSpriteArray[i].gameObject.layer == LayerMask.NameToLayer("UI"))
            {
                GlobalSpriteArray[i].GetComponent<Renderer>().sortingLayerName = "UI";
            }
            else if (GlobalSpriteArray[i].gameObject.layer == LayerMask.NameToLayer("FG"))
            {
                GlobalSpriteArray[i].GetComponent<Renderer>().sortingLayerName = "ForeGround";
            }
            else if (GlobalSpriteArray[i].gameObject.layer == LayerMask.NameToLayer("Ground"))
            {
                GlobalSpriteArray[i].GetComponent<Renderer>().sortingLayerName = "Default";
            }
        }

        GlobalTextMeshArray = FindObjectsOfType<tk2dTextMesh>();

        // Text meshes only get a sorting layer when they sit on the UI physics layer.
        for (int i = 0; i < GlobalTextMeshArray.Length; i++)
        {
            if (GlobalTextMeshArray[i].gameObject.layer == LayerMask.NameToLayer("UI"))
            {
                GlobalTextMeshArray[i].GetComponent<Renderer>().sortingLayerName = "UI";
            }
        }
    }
    void OnApplicationPause(bool paused)
    {
        // Saving on every pause keeps kill and time totals in PlayerPrefs while the app is in the
        // background.
        if (paused)
        {
            // Application is Paused. Log data to Player Prefs

            SavePlayerPrefsVars();

        }

        if (paused == false)
        {
            // Application is no longer paused.

            if (Application.platform == RuntimePlatform.IPhonePlayer) // Launch InGameMenu Automatically on iOS.
            {
                if (!InGameMenuDisabled)
                {

                    // The timeScale test means the menu is not toggled when the game is already
                    // frozen, for example when it is already paused.
                    if (!InGameMenuScript.GetInGameMenuActive() && Time.timeScale != 0)
                    {
                        InGameMenuScript.OpenOrCloseInGameMenu();
                    }

                    if (Time.timeScale != 0)
                    {
                        // Setting the pause flag along with timeScale 0 stops Sleep from
                        // restarting time afterwards.
                        Time.timeScale = 0;
                        SetGameSupposedToBePaused(true);
                    }

                    RealTimeGameContinued = Time.realtimeSinceStartup;
                }
            }
        }
    }
    public void SavePlayerPrefsVars()
    {
        // Both weapon keys are rewritten on every save, whether or not the weapon has changed.
        PlayerPrefs.SetString("LastWeaponUsedByP1", LastWeaponUsedByP1);
        PlayerPrefs.SetString("LastWeaponUsedByP2", LastWeaponUsedByP2);

        // Start Adding Kills

        int TotalKillsSoFar = KillsDuringLevel + PlayerPrefs.GetInt("TotalKills");

        // Example: 4 kills this level and 96 stored gives 100. The counter is then zeroed, so the
        // next save adds only new kills.
        PlayerPrefs.SetInt("TotalKills", TotalKillsSoFar);

        KillsDuringLevel = 0;

        // TimePlayed is stored as a string and parsed back. Example: 30 s into the level, a last
        // save at 10 s and 100 stored gives 120.
        float TimePlayedSoFar = Time.timeSinceLevelLoad - TimePlayedSaved + float.Parse(PlayerPrefs.GetString("TimePlayed", "0"));
        PlayerPrefs.SetString("TimePlayed", TimePlayedSoFar.ToString());
        // Moving the mark forward stops the next save from counting the same seconds twice.
        TimePlayedSaved = Time.timeSinceLevelLoad;
    }

    /// <summary>
    /// Every call counts a kill. Only callers that pass true join in multi-kill scoring, which uses
    /// the position for the score popup and the message.
    /// </summary>
    public void AddOneToKillCounter(Vector3 killedEnemyPosition, bool addedToMultiKillCount = false)  // Handy for the ACH unlock + Enemy Log
    {
        
        KillsDuringLevel++;

        if (addedToMultiKillCount)
            MultiKillChecker(killedEnemyPosition);
    }
    public int GetKillsDuringLevel()
    {
        return KillsDuringLevel;
    }
    /// <summary>
    /// Kills within MultiKillWithinSeconds of the previous counted kill extend a chain. Example:
    /// kills at 10.0, 10.6 and 11.4 s. The second is within 1 s of the first, so the counter
    /// reaches 2 and gives DOUBLE KILL +100. The third is within 1 s of 10.6, so it reaches 3 and
    /// gives TRIPLE +300. A kill at 13.0 starts over at 1. The window slides because the time is
    /// refreshed on every kill.
    /// </summary>
    void MultiKillChecker(Vector3 killedEnemyPosition)
    {
        // Used with AddOneToKillCounter. If two more kills are cheked in the first time checker, then we obtain a multi-kill, and add points to score
        if (Time.time <= (MultiKillLatestTime + MultiKillWithinSeconds))
        {
            MultiKillCounter++;

            if (MultiKillCounter == 2)
            {
                ScoreUI.SUI.AddScore(100, killedEnemyPosition, true);
                BonusMessageHandler.BMH.SendNewMessage("DOUBLE KILL!\n+100", killedEnemyPosition);

                AmountOfKillCombos++;

                // Tested with ==, so the unlock fires exactly once, at the fifth double kill of
                // the level.
                if (AmountOfKillCombos == 5)
                {
                    Achievements.ACH.OneMultiKillReachedUnlock();
                }
            }
            else if (MultiKillCounter == 3)
            {
                BonusMessageHandler.BMH.SendNewMessage("TRIPLE KILL!\n+300", killedEnemyPosition);
                ScoreUI.SUI.AddScore(300, killedEnemyPosition, true);
            }
            else
            {
                // The fourth and every later kill in one chain each give 500 and call the
                // multi-kill unlock.
                BonusMessageHandler.BMH.SendNewMessage("MULTIKILL!\n+500", killedEnemyPosition);
                ScoreUI.SUI.AddScore(500, killedEnemyPosition, true);
                Achievements.ACH.MultiKillsUnlock();

            }
        }
        else
        {
            MultiKillCounter = 1;
        }
        // Refreshed on every call, including the one that resets the chain.
        MultiKillLatestTime = Time.time;
    }
    public void AddOneToPlayerDeaths() // Used in Hero. Kind of redundant, but takes away from the hero script
    {

        // Written straight to PlayerPrefs, unlike kills, which wait for SavePlayerPrefsVars.
        PlayerPrefs.SetInt("TotalDeaths", (PlayerPrefs.GetInt("TotalDeaths") + 1));

    }
    public void AddEnemiesPushedOffACliff()
    {
        EnemiesPushedOffACliff++;

        // Tested with ==, so the unlock fires once per level. The counter only resets with a new
        // scene instance.
        if (EnemiesPushedOffACliff == 10)
            Achievements.ACH.PushEnemiesOffACliffUnlock();
    }
    public void AddDestroyedContainer()
    {
        ContainersDestroyedInLevel++;

        // Unlocks once, at exactly the fiftieth container in the level.
        if (ContainersDestroyedInLevel == 50)
            Achievements.ACH.DestroyContainersUnlock();
    }


    /// <summary>
    /// The weapon name must match one of the four strings exactly, and any other name is ignored.
    /// TwinBlade feeds the DB counter and the double-blade achievement.
    /// </summary>
    public void AddCriticalHit(string weaponName)
    {

        if (weaponName == "Scimitar")
        {
            CriticalHitsInLevelSC++;
            if (CriticalHitsInLevelSC == CriticalHitsNeededForAchievement)
            {
                Achievements.ACH.CriticalHitsScimitarUnlock();
            }
        }
        else if (weaponName == "BroadSword")
        {
            CriticalHitsInLevelBS++;
            if (CriticalHitsInLevelBS == CriticalHitsNeededForAchievement)
            {
                Achievements.ACH.CriticalHitsBroadSwordUnlock();
            }
        }
        else if (weaponName == "TwinBlade")
        {
            CriticalHitsInLevelDB++;
            if (CriticalHitsInLevelDB == CriticalHitsNeededForAchievement)
            {
                Achievements.ACH.CriticalHitsDoubleBladeUnlock();
            }
        }
        else if (weaponName == "Axe")
        {
            CriticalHitsInLevelAxe++;
            if (CriticalHitsInLevelAxe == CriticalHitsNeededForAchievement)
            {
                Achievements.ACH.CriticalHitsAxeUnlock();
            }

        }


    }
    /// <summary>
    /// Works like AddCriticalHit but uses the combo counters and ComboHitsNeededForAchievement.
    /// </summary>
    public void AddComboHit(string weaponName)
    {

        if (weaponName == "Scimitar")
        {
            ComboHitsInLevelSC++;
            if (ComboHitsInLevelSC == ComboHitsNeededForAchievement)
            {
                Achievements.ACH.CombosScimitarUnlock();
            }
        }
        else if (weaponName == "BroadSword")
        {
            ComboHitsInLevelBS++;
            if (ComboHitsInLevelBS == ComboHitsNeededForAchievement)
            {
                Achievements.ACH.CombosBroadSwordUnlock();
            }
        }
        else if (weaponName == "TwinBlade")
        {
            ComboHitsInLevelDB++;
            if (ComboHitsInLevelDB == ComboHitsNeededForAchievement)
            {
                Achievements.ACH.CombosDoubleBladeUnlock();
            }
        }
        else if (weaponName == "Axe")
        {
            ComboHitsInLevelAxe++;
            if (ComboHitsInLevelAxe == ComboHitsNeededForAchievement)
            {
                Achievements.ACH.CombosAxeUnlock();
            }

        }

    }

    public bool GetSlomoActive()
    {
        return SlomoActive;
    }

    public bool GetFireBallsActivated()
    {
        return FireBallsActivated;
    }
    public void SetFireBallsActivated(bool activated)
    {
        FireBallsActivated = activated;
    }
    /// <summary>
    /// CheckIfMissionShouldEnd reads PlayerPrefs VSScoreP1 and VSScoreP2 right after this call, so
    /// the win test sees whatever those keys hold at that moment.
    /// </summary>
    public void AddVSScoreP1()
    {
        VSUIScript.GainStar(1);
    }
    public void AddVSScoreP2()
    {
        VSUIScript.GainStar(2);
    }
    /// <summary>
    /// The end coroutines, the ducking and the sound-off path in SetStartVars write this source's
    /// volume directly.
    /// </summary>
    public void SetMainMusic(AudioSource musicSource)
    {
        MainMusic = musicSource;
    }
    public void SetInGameMenuDisabled(bool menuDisabled)
    {
        InGameMenuDisabled = menuDisabled;
    }
		
    public void SetWeaponP1(string weaponName)
    {
        LastWeaponUsedByP1 = weaponName;
    }
    public void SetWeaponP2(string weaponName)
    {
        LastWeaponUsedByP2 = weaponName;
    }
    public bool GetOnlyDieByFallingOff()
    {
        return OnlyDieByFallingOff;
    }
    public bool GetDuelingWeaponsRandomized()
    {
        return DuelingWeaponsRandomized;
    }
    public bool GetLaunchersEnabled()
    {
        return LaunchersEnabled;
    }
    public bool GetOneHeadShotKillsActive()
    {
        return OneHeadShotKillsActive;
    }
    public int GetPointsNeededToWin()
    {
        return PointsNeededToWin;
    }
    public bool GetP1Ready()
    {
        return P1Ready;
    }
    public bool GetP2Ready()
    {
        return P2Ready;
    }
    public void SetP1Ready(bool IsReady)
    {
        P1Ready = IsReady;
    }
    public void SetP2Ready(bool IsReady)
    {
        P2Ready = IsReady;
    }
    /// <summary>
    /// Every death report re-runs the end check. In vs mode the first report decides the round.
    /// </summary>
    public void SetPlayerOneIsDead(bool isDead)
    {
        PlayerOneIsDead = isDead;

        CheckIfMissionShouldEnd();
    }
    public void SetPlayerTwoIsDead(bool isDead)
    {
        PlayerTwoIsDead = isDead;

        CheckIfMissionShouldEnd();
    }
    public bool GetPlayerOneIsDead()
    {
        return PlayerOneIsDead;
    }
    public bool GetPlayerTwoIsDead()
    {
        return PlayerTwoIsDead;
    }
    public void SetPinkKnightIsDead(bool isDead)
    {
        PinkKnightIsDead = isDead;

        CheckIfMissionShouldEnd();
    }
    public bool GetPinkKnightIsDead()
    {
        return PinkKnightIsDead;
    }

    /// <summary>
    /// Forwards to the registered StartCounter.
    /// </summary>
    public void StartStartCounter()
    {
        StartCounterScript.StartStartCounter();
    }
    /// <summary>
    /// One-way: this class has no way to clear the flag.
    /// </summary>
    public void SetAllEnemiesDefeated()
    {
        AllEnemiesDefeated = true;

        CheckIfMissionShouldEnd();
    }

    public void SetEnoughSkullsDestroyed()
    {
        EnoughSkullsDestroyed = true;

        CheckIfMissionShouldEnd();
    }
    public void SetOnlyOnePointFromVictory()
    {
        OnlyOnePointFromVictory = true;
    }
    public bool GetMissionFailed()
    {
        return MissionFailed;
    }

    /// <summary>
    /// VictoryConditionsMet is set before the check, so the mission counts as won even if a hero is
    /// already dead, as long as the end has not started. BossDefeated also lets mission type 4 add
    /// boss stats.
    /// </summary>
    public void BossLevelVictory()
    {
        VictoryConditionsMet = true;
        BossDefeated = true;

        CheckIfMissionShouldEnd();
    }
		
    /// <summary>
    /// Re-run after every goal or death change. Duel mode scores the round once, then either ends
    /// the game or starts the next round. Other modes decide failure first, then victory by
    /// MissionType, then apply unlocks and achievements and start WaitAndEndLevel.
    /// </summary>
    void CheckIfMissionShouldEnd()
    {
        // Once an ending coroutine has set MissionEnded, later reports change nothing.
        if (!MissionEnded)
        {
            // Only the first call in a duel round scores it.
            if (GameMode == "vs" && !RoundAlreadyWon)
            {
                RoundAlreadyWon = true;

                // Player one dying gives the round to player two, the purple side. The test order
                // means that if both are flagged, player two scores.
                if (PlayerOneIsDead)
                {
                    PurpleWinsRound = true;
                    AddVSScoreP2();
                }
                else if (PlayerTwoIsDead)
                {
                    GreenWinsRound = true;
                    AddVSScoreP1();
                }

                // A 0–2 deficit is recorded in PlayerPrefs so it survives the reload between
                // rounds. SetStartVars loads it back for the comeback achievement.
                if (PlayerPrefs.GetInt("VSScoreP1") == 0 && PlayerPrefs.GetInt("VSScoreP2") == 2)
                {
                    PlayerPrefsX.SetBool("VSPlayerOneAlmostLostWithZeroPoints", true);
                }
                else if (PlayerPrefs.GetInt("VSScoreP2") == 0 && PlayerPrefs.GetInt("VSScoreP1") == 2)
                {
                    PlayerPrefsX.SetBool("VSPlayerTwoAlmostLostWithZeroPoints", true);
                }
                
                // Example with PointsNeededToWin 3: scores 3 and 0 end the game for green and also
                // unlock the 3–0 win. Scores 2 and 1 reach the last branch and start the next
                // round after 0.2 s.
                if (PlayerPrefs.GetInt("VSScoreP1") >= PointsNeededToWin && PlayerPrefs.GetInt("VSScoreP2") >= PointsNeededToWin)
                {
                }
                else if (PlayerPrefs.GetInt("VSScoreP1") >= PointsNeededToWin)
                {
                    GreenWinsGame = true;
                    StartCoroutine(WaitAndEndLevel(3.0f));

                    if (PlayerPrefs.GetInt("VSScoreP2") == 0)
                        Achievements.ACH.VSWin3To0Unlock();

                    // Uses the value loaded at scene start, that is, a 0–2 deficit recorded in an
                    // earlier round of this match.
                    if (VSPlayerOneAlmostLostWithZeroPoints)
                        Achievements.ACH.VSWinAfterBeingFarBehindUnlock();

                }
                else if (PlayerPrefs.GetInt("VSScoreP2") >= PointsNeededToWin)
                {
                    PurpleWInsGame = true;
                    StartCoroutine(WaitAndEndLevel(3.0f));

                    if (PlayerPrefs.GetInt("VSScoreP1") == 0)
                        Achievements.ACH.VSWin3To0Unlock();

                    if (VSPlayerTwoAlmostLostWithZeroPoints)
                        Achievements.ACH.VSWinAfterBeingFarBehindUnlock();

                }
                else
                {
                    StartCoroutine(WaitAndStartNextRound(0.2f));
                }

            }
            else if (!MissionEndStarted) // Normal Win/Lose Conditions
            {
                // In 1p the single hero dying fails the mission, and in 2p both must die, unless
                // victory is already met.
                if (GameMode == "1p" && PlayerOneIsDead && !VictoryConditionsMet)
                {
                    MissionFailed = true;
                }
                else if (GameMode == "2p" && PlayerOneIsDead && PlayerTwoIsDead && !VictoryConditionsMet)
                {
                    MissionFailed = true;
                }
                // In protect missions the pink knight dying fails the mission even after victory
                // is met.
                if (MissionType == 2 && PinkKnightIsDead)
                {
                    MissionFailed = true;
                }
                // Victory is only tested when the mission has not failed. Type 2 also needs the
                // knight alive.
                if (!MissionFailed)
                {

                    if (MissionType == 1 && AllEnemiesDefeated)
                    {

                        VictoryConditionsMet = true;

                    }
                    else if (MissionType == 2 && !PinkKnightIsDead && AllEnemiesDefeated)
                    {

                        VictoryConditionsMet = true;

                    }
                    else if (MissionType == 3 && EnoughSkullsDestroyed)
                    {

                        VictoryConditionsMet = true;

                    }
                    else if (MissionType == 4 && BossDefeated)
                    {

                        VictoryConditionsMet = true;
                        Achievements.ACH.StatsAddBossDefeated();
                    }
                }

                if (VictoryConditionsMet)
                {
                    // Unlock Next Level

                    Achievements.ACH.StatsAddMissionAccomplished();
                    
                    // The unlock only moves forward when this level is at or past the frontier.
                    // Example: index 4 (level 5) with LastLevelUnlocked 5 passes 5 <= 5, so it
                    // becomes 6 and the new-weapon check runs for 6. Replaying index 2 leaves it
                    // unchanged.
                    if (PlayerPrefs.GetInt("LastLevelUnlocked") <= (CurrentLevelIndex + 1))
                    {
                        PlayerPrefs.SetInt("LastLevelUnlocked", (CurrentLevelIndex + 2));

                        LevelArraysInfo.LAI.CheckForNewWeaponMessageActivation((CurrentLevelIndex + 2));
                    }
                    
                    // The level score is stored before the achievement checks below run.
                    LevelArraysInfo.LAI.SetCurrentLevelScore(ScoreUI.SUI.GetScoreDuringLevel());

                    //COMPLETE COOP IN TWO PLAYER MODE
                    if (GameMode == "2p")
                        Achievements.ACH.FinishLevelInCoopModeUnlock();

                    //TRY COOP WITH ONE PLAYER DEAD
                    if (GameMode == "2p")
                    {
                        // Co-op wins with either hero dead count for this achievement.
                        if (PlayerOneIsDead || PlayerTwoIsDead)
                            Achievements.ACH.WinWithOnePlayerDeadUnlock();
                    }


                    //FINISH GAME WITH FULL HEALTH
                    if (GameObject.FindGameObjectWithTag("Player").GetComponent<Hero>().GetIsInFullHealth())
                    {
                        // In 2p both heroes must be at full health; in 1p only the hero tagged
                        // Player is checked.
                        if (GameMode == "2p" && GameObject.FindGameObjectWithTag("Player2").GetComponent<Hero>().GetIsInFullHealth())
                            Achievements.ACH.FinishLevelWithFullHealthUnlock();
                        else if (GameMode == "1p")
                            Achievements.ACH.FinishLevelWithFullHealthUnlock();
                    }

                    //BOOSS LEVELS
                    if (MissionType == 4)
                    {
                        // Indexes 14, 29, 44 and 59 are the last of each block of 15 that the
                        // map-star checks below use.
                        if (CurrentLevelIndex == 14) //First Boss Victory
                        {
                            Achievements.ACH.FirstBossDefeatedUnlock();
                        }
                        else if (CurrentLevelIndex == 29) //Second Boss Victory
                        {
                            Achievements.ACH.SecondBossDefeatedUnlock();
                        }
                        else if (CurrentLevelIndex == 44) //Third Boss Victory
                        {
                            Achievements.ACH.ThirdBossDefeatedUnlock();
                        }
                        else if (CurrentLevelIndex == 59) //Fourth Boss Victory
                        {
                            Achievements.ACH.KillAwokenBeastUnlock();
                        }
                    }
                    //STAR ACHIEVEMENTS
                    //First Map Stars Achievement
                    if (CurrentLevelIndex < 15 && LevelArraysInfo.LAI.AreAllStarsRevealedOnFirstMap())
                    {
                        Achievements.ACH.MapOneAllStarsCollectedUnlock();
                    }
                    //Second Map Stars Achievement
                    else if (CurrentLevelIndex < 30 && LevelArraysInfo.LAI.AreAllStarsRevealedOnSecondMap())
                    {
                        // Example: index 20 fails the < 15 test, so the second map is checked.
                        Achievements.ACH.MapTwoAllStarsCollectedUnlock();
                    }
                    //Third Map Stars Achievement
                    else if (CurrentLevelIndex < 45 && LevelArraysInfo.LAI.AreAllStarsRevealedOnThirdMap())
                    {
                        Achievements.ACH.MapThreeAllStarsCollectedUnlock();
                    }
                    //Fourth Map Stars Achievement
                    else if (CurrentLevelIndex < 60 && LevelArraysInfo.LAI.AreAllStarsRevealedOnFourthMap())
                    {
                        Achievements.ACH.MapFourAllStarsCollectedUnlock();
                    }


                    // THREE STARS ACROSS ALL OF THE GAME
                    if (LevelArraysInfo.LAI.AreAllStarsRevealedOnAll60Maps())
                    {
                        // Checked on every victory, whatever map the level is on.
                        Achievements.ACH.All60LevelThreeStarsUnlock();
                    }
                }
                else if (MissionFailed)
                {
                    // Survival only ends by failure, so its score is stored and reported here.
                    if (SurvivalModeOn)
                    {
                        LevelArraysInfo.LAI.SetCurrentLevelScore(ScoreUI.SUI.GetScoreDuringLevel());
                        Achievements.ACH.ReportScoreToSteam();
                        Achievements.ACH.ReportScoreToGameCenter();
                    }

                    if (CurrentLevelIndex == 0)
                        Achievements.ACH.FailFirstLevelUnlock();

                    // Set earlier through SetOnlyOnePointFromVictory.
                    if (OnlyOnePointFromVictory)
                        Achievements.ACH.DieMissingOnePointUnlock();

                }
                // MissionEndStarted makes sure the end coroutine starts only once, even if more
                // deaths or goals are reported during its delay.
                if (MissionFailed || VictoryConditionsMet)
                {
                    MissionEndStarted = true;
                    StartCoroutine(WaitAndEndLevel(3.0f));
                }
            }

        }
    }

    void TriggerMissionVictory()
    {
        InGameMenuScript.TriggerVictoryScreen();
    }

    void TriggerMissionDefeat()
    {
        MainMusic.volume = 0;
    }

    /// <summary>
    /// Lowers the music for timeInSeconds of game time, then restores it. While the mission runs it
    /// goes back to full. Once the mission has ended it goes silent, except after a duel round that
    /// did not end the game, where it goes back to full. It stops early when the mission ends and
    /// only runs when both music and effects are on.
    /// </summary>
    public IEnumerator LowerVolumeForAMoment(float timeInSeconds = 0.5f, float targetMusinVolume = 0.65f)
    {
        if (MusicOn && SoundFXOn)
        {

            float StartTime = Time.time;

            MainMusic.volume = targetMusinVolume;

            // Waits on Time.time, so slow motion stretches the dip and a pause holds it.
            while (Time.time < StartTime + timeInSeconds )
            {
                if (MissionEnded)
                    break;

                yield return null;
            }

            if (MusicOn)
            {

                if (!MissionEnded)
                {
                    MainMusic.volume = 1;
                }
                else if (GameMode != "vs")
                {
                    MainMusic.volume = 0;
                }
                else if (GameMode == "vs")
                {
                    if (PurpleWInsGame || GreenWinsGame)
                    {
                        MainMusic.volume = 0;
                    }
                    else
                    {
                        MainMusic.volume = 1;
                    }
                }

            }
        }

    }
    
    void RandomizeLevel()
    {
        // Random.Range with int bounds excludes the length, so every VS level option is equally
        // likely.
        int RandIndex = Random.Range(0, LevelArraysInfo.LAI.GetVSLevelOptions().Length);

        CurrentLevel = LevelArraysInfo.LAI.GetVSLevelOptionsMemberByIndex(RandIndex);
        
        // Stored so that SetStartVars reads it on the next scene load.
        PlayerPrefs.SetInt("CurrentLevel", CurrentLevel);
    }

    /// <summary>
    /// Unknown weapon names add nothing.
    /// </summary>
    public void AddDmg(string WeaponName, float dmg)
    {
        if (WeaponName == "Scimitar")
        {
            DmgDoneByScimitar += dmg;
        }
        else if (WeaponName == "BroadSword")
        {
            DmgDoneByBroadSword += dmg;
        }
        else if (WeaponName == "Axe")
        {
            DmgDoneByAxe += dmg;
        }
        else if (WeaponName == "TwinBlade")
        {
            DmgDoneByTwinBlade += dmg;
        }
    }
    public void SetGameStarted(bool GameIsStarted)
    {
        GameStarted = GameIsStarted;
    }
    public bool GetGameStarted()
    {
        return GameStarted;
    }
    public bool GetMissionEnded()
    {
        return MissionEnded;
    }

    public void SetInGameMenuScript(InGameMenu inGameMenuScript)
    {
        InGameMenuScript = inGameMenuScript;
    }

    public InGameMenu GetInGameMenuScript()
    {
        return InGameMenuScript;
    }

    public void SetMissionStartCounter(StartCounter startCounterScript)
    {
        StartCounterScript = startCounterScript;
    }

    public void SetCamShakeScript(CameraShake cs)
    {
        CamShakeScript = cs;
    }
    public void SetCamMovementScript(CameraMovement cm)
    {
        CamMovementScript = cm;
    }

    public void CustomShake(float shakeIntensity, float shakeDecay, float zoomAmount)
    {
        CamShakeScript.CustomShake(shakeIntensity, shakeDecay, zoomAmount);
    }
    /// <summary>
    /// Each hit shakes the camera. Unless slow motion is on, it also freezes time for 0.012 s of
    /// real time as a hit-stop.
    /// </summary>
    public void ShakeFXOnHit(float ShakeMultiplier = 1f)
    {
        CamShakeScript.Shake(ShakeMultiplier);

        if (!SlomoActive)
        {
            StartCoroutine(Sleep(0.012f));
        }
    }
    /// <summary>
    /// Freezes time and waits on realtimeSinceStartup, which keeps moving at timeScale 0.
    /// Afterwards it restores NormalTimeScale only if no pause or slow motion began during the
    /// freeze, so a menu opened then stays paused.
    /// </summary>
    public IEnumerator Sleep(float SecondsSlept)
    {
        float StartTime = Time.realtimeSinceStartup;

        Time.timeScale = 0;

        while (Time.realtimeSinceStartup < StartTime + SecondsSlept)
        {
            yield return null;
        }

        if (!GameSupposedToBePaused && !SlomoActive)
            Time.timeScale = NormalTimeScale;
    }

    /// <summary>
    /// Runs physics for one real second at scale 1 with gravity set to zero, then restores gravity
    /// and leaves the game frozen at timeScale 0.
    /// </summary>
    public IEnumerator StartWithTimeScale1()
    {
        float StartTime = Time.realtimeSinceStartup;

        Time.timeScale = 1;

        StartTime += 1f;

        Vector2 OriginalGravity = Physics2D.gravity;

        Physics2D.gravity = Vector2.zero;

        while (Time.realtimeSinceStartup < StartTime)
        {

            // The scale is applied again every frame, so anything else that changes it during that
            // second is overridden.
            Time.timeScale = 1f;
            yield return null;
        }

        Physics2D.gravity = OriginalGravity;

        Time.timeScale = 0f;
    }
    /// <summary>
    /// Lowers the volume by speed once per frame, not per second. At speed 0.1 a source at 1 goes
    /// silent in about 10 frames, and the last assignment makes it exactly 0.
    /// </summary>
    public IEnumerator SoundFadeOut(AudioSource soundSource, float speed = 0.1f)
    {
        float volNum = soundSource.volume;

        while (volNum > 0)
        {

            soundSource.volume = (volNum);

            yield return null;
            volNum -= speed;
        }

        soundSource.volume = 0;
    }
    /// <summary>
    /// Steps up from 0 once per frame and finishes by setting targetVolume exactly. Example: target
    /// 0.65 at speed 0.1 gives 0, 0.1, ... 0.6, then 0.65.
    /// </summary>
    public IEnumerator SoundFadeIn(AudioSource soundSource, float targetVolume, float speed = 0.1f)
    {
        float volNum = 0;

        while (volNum <= targetVolume)
        {

            soundSource.volume = volNum;

            yield return null;
            volNum += speed;
        }

        soundSource.volume = targetVolume;
    }
    /// <summary>
    /// Ends the mission in stages. After half a second of game time it enters slow motion at 0.2,
    /// sets MissionEnded, mutes the music, zooms the camera and plays a result sound chosen by
    /// mode. After a further wait it mutes weapon audio and asks the menu for the mode's ending
    /// screen.
    /// </summary>
    public IEnumerator WaitAndEndLevel(float SecondsBeforeEnd)
    {
        float StartTime = Time.time;

        // Waits on Time.time at the current scale, so a pause holds this first wait.
        while (Time.time < StartTime + 0.5f)
        {
            yield return null;
        }
        
        StartTime = Time.time;

        // SlomoActivate does nothing if slow motion is already on, so any earlier scale is kept.
        SlomoActivate(0.2f);
        
        MissionEnded = true;

        MainMusic.volume = 0;

        CamMovementScript.StartEndOfLevelZoom(LatestCharacterToZoomToInTheEnd);


        // Survival compares the level score with the stored high score for the player count.
        // Matching or beating it plays the victory sound.
        if (SurvivalModeOn)
        {

            if (MusicOn)
            {
                MainMusic.volume = 0;

                if (GameMode == "1p")
                {
                    if (ScoreUI.SUI.GetScoreDuringLevel() >= PlayerPrefs.GetInt("SurvivalHighScore"))
                        VictorySound.Play();
                    else
                        MissionFailedSound.Play();
                }
                if (GameMode == "2p")
                {
                    if (ScoreUI.SUI.GetScoreDuringLevel() >= PlayerPrefs.GetInt("SurvivalHighScore2p"))
                        VictorySound.Play();
                    else
                        MissionFailedSound.Play();
                }


            }

            string EveryPlayLevelString = "- Survival";

            Everyplay.SetMetadata("level", EveryPlayLevelString);

        }
        else if (GameMode == "vs")
        {
            if (MusicOn)
            {
                MainMusic.volume = 0;

                // With the Vs1p preference set, a purple game win plays the failure sound. Every
                // other duel ending plays the victory sound.
                if (PlayerPrefsX.GetBool("Vs1p") && PurpleWInsGame)
                    MissionFailedSound.Play();
                else
                    VictorySound.Play();
            }

            string EveryPlayLevelString = "- Duel";
            Everyplay.SetMetadata("level", EveryPlayLevelString);

        }

        else if (VictoryConditionsMet)
        {
            if (MusicOn)
                VictorySound.Play();

            // On victory every object tagged Enemy is killed at once with a random value from 500
            // to 2000. Each such object needs an Enemy component.
            foreach (GameObject munchkinGameObj in GameObject.FindGameObjectsWithTag("Enemy"))
            {
                Enemy EnemyScript = munchkinGameObj.GetComponent<Enemy>();
                EnemyScript.InstantDeath(Random.Range(500f, 2000f));
            }

            PlayerPrefs.SetInt("TotalVictories", (PlayerPrefs.GetInt("TotalVictories") + 1));

            // Uses the one-based level number, so index 0 is reported as Level 1.
            string EveryPlayLevelString = "- Campaign - Level "+(CurrentLevelIndex+1);
            Everyplay.SetMetadata("level", EveryPlayLevelString);
        }
        else
        {
            if (MusicOn)
                MissionFailedSound.Play();

            PlayerPrefs.SetInt("TotalDefeats", (PlayerPrefs.GetInt("TotalDefeats") + 1));

            string EveryPlayLevelString = "- Campaign - Level " + (CurrentLevelIndex + 1);
            Everyplay.SetMetadata("level", EveryPlayLevelString);
        }
        
        // Time.time advances at timeScale, so the deadline is scaled. At 0.2 slow motion, 3 s
        // becomes 0.6 s of game time, which is 3 s of real time.
        while (Time.time < StartTime + (SecondsBeforeEnd * Time.timeScale))
        {

            // A pause breaks out at once, so the ending screen still appears.
            if(Time.timeScale == 0)
            {
                break;
            }

            yield return null;
        }

        int i = 0;
        // Entries destroyed since scene start are skipped by the null check.
        while (i < WeaponAudioControllerArray.Length)
        {
            if (WeaponAudioControllerArray[i] != null)
            {
                WeaponAudioControllerArray[i].SetSoundFXVolume(0);
            }

            i++;
        }

        // The screen choice follows the same order as the sound choice: survival, then duel, then
        // campaign victory, then failure.
        if (SurvivalModeOn)
        {
            InGameMenuScript.TriggerSurvivalEndingScreen();
            ScoreUI.SUI.UnloadStarsAtLevelEnd();
        }
        //-------------//
        else if (GameMode == "vs")
        {
            if (GreenWinsGame)
            {
                MainMusic.volume = 0;
                InGameMenuScript.TriggerGreenWinsScreen();
            }
            else if(PurpleWInsGame)
            {
                MainMusic.volume = 0;
                InGameMenuScript.TriggerPurpleWinsScreen();
            }
        }
        //------------//
        else if (VictoryConditionsMet)
        {
            InGameMenuScript.TriggerVictoryScreen();
            ScoreUI.SUI.UnloadStarsAtLevelEnd();
        }
        else if (MissionFailed)
        {
            InGameMenuScript.TriggerDefeatScreen();
        }
    }
    /// <summary>
    /// Used between duel rounds. It stops play, zooms to the last character and shows the round
    /// winner's banner, then waits 0.5 s. It then enters slow motion, marks the round ended, and
    /// waits SecondsBeforeEnd of game time; the 0.2 passed by CheckIfMissionShouldEnd is one real
    /// second at scale 0.2. Finally it draws a new level and reloads the scene.
    /// </summary>
    public IEnumerator WaitAndStartNextRound(float SecondsBeforeEnd)
    {
        SetGameStarted(false);

        CamMovementScript.StartEndOfLevelZoom(LatestCharacterToZoomToInTheEnd);


        if (GreenWinsRound)
        {
            InGameMenuScript.ShowRoundWonByGreen();
        }
        else if (PurpleWinsRound)
        {
            InGameMenuScript.ShowRoundWonByPurple();
        }
        //-------------//
        float StartTime = Time.time;

        while (Time.time < StartTime + 0.5f)
        {
            yield return null;
        }

        StartTime = Time.time;

        SlomoActivate(0.2f);

        MissionEnded = true;

        while (Time.time < StartTime + SecondsBeforeEnd)
        {
            yield return null;
        }

        //-------------//

        RandomizeLevel();
        
        StartNextRound();
        
    }
    public void SetGameSupposedToBePaused(bool Paused)
    {
        GameSupposedToBePaused = Paused;
    }
    public bool GetGameSupposedToBePaused()
    {
        return GameSupposedToBePaused;
    }

    public float GetSoundFXVolume()
    {
        return SoundFXVolume;
    }
    /// <summary>
    /// Takes no argument; it applies the stored SoundFXVolume to every audio source again.
    /// </summary>
    public void SetSoundFXVolume()
    {
        SetAllSoundFXVolumes();
    }
    public float GetMusicVolume()
    {
        return MusicVolume;
    }
    public void SetMusicVolume(float newVol)
    {
        MusicVolume = newVol;
    }
    public int GetCurrentLevelIndex()
    {
        return CurrentLevelIndex;
    }
    /// <summary>
    /// Example: in survival, CurrentLevel 15 returns 14.
    /// </summary>
    public int GetCurrentLevelMinusOne()
    {
        return (CurrentLevel - 1);
    }
    public int GetCurrentMission()
    {
        return CurrentMission;
    }
    public int GetMissionType()
    {
        return MissionType;
    }

    /// <summary>
    /// Tints only sprites on objects named Cloud or Mountain, keeping each sprite's alpha.
    /// </summary>
    void SetColorTheme()
    {
        GlobalSpriteArray = FindObjectsOfType<tk2dSprite>();
        SpriteMeshesArray = new Mesh[GlobalSpriteArray.Length];

        for (int i = 0; i < GlobalSpriteArray.Length; i++)
        {
            if (GlobalSpriteArray[i].gameObject.name == "Cloud" || GlobalSpriteArray[i].gameObject.name == "Mountain")
            {
                GlobalSpriteArray[i].color = new Color(1.0f, 0.8f, 0.6f, GlobalSpriteArray[i].color.a);
            }

        }
    }
    /// <summary>
    /// Goes through MusicPlayer rather than MainMusic. It has no effect with music off or after the
    /// mission has ended.
    /// </summary>
    public void LowerMusicVolumeForMenu(bool LowVolumeOn) // Called when menu activates, can turn it off after
    {
        if (MusicOn && !MissionEnded)
        {
            if (LowVolumeOn)
            {
                MusicPlayerScript.SetMusicVolume(0.6f);
            }
            else
            {
                MusicPlayerScript.SetMusicVolume(1);
            }
        }
    }
    public bool GetLowPerformanceSettingsOn()
    {
        return LowPerformanceSettingsOn;
    }
    /// <summary>
    /// Runs once per scene load from Awake. It reads saved settings, sets the physics step, caches
    /// audio objects, loads level data, resets duel bookkeeping and sets collisions for the game
    /// mode. The audio arrays are found before TurnOffSoundFX uses them, and GameMode is read
    /// before the mode-specific collision setup.
    /// </summary>
    private void SetStartVars()
    {
        if (PlayerPrefsX.GetBool("Survival"))
        {
            SurvivalModeOn = true;
            FireBallsActivated = true;
        }
        BallGameModeOn = PlayerPrefsX.GetBool("BallGame");


        if (LowPerformanceSettingsOn)
        {
            // A step of 0.028 instead of 0.025 means about 36 physics updates per second instead
            // of 40.
            StartingFixedDeltaTime = 0.028f;
        }
        
        RandomizedWeaponIndex = Random.Range(0, 4);
        // SlomoDeactivate restores this value when slow motion ends.
        Time.fixedDeltaTime = StartingFixedDeltaTime;
        
        RealTimeGameContinued = Time.realtimeSinceStartup;

        WeaponAudioControllerArray = FindObjectsOfType<WeaponAudioController>();

        AllUISoundItems = Resources.FindObjectsOfTypeAll(typeof(tk2dUISoundItem)) as tk2dUISoundItem[];

        AllAudioSourcesAnywhere = Resources.FindObjectsOfTypeAll(typeof(AudioSource)) as AudioSource[];


        // Needs an object tagged MusicPlayer that carries a MusicPlayer component.
        MusicPlayerScript = GameObject.FindWithTag("MusicPlayer").GetComponent<MusicPlayer>();
        MusicPlayerScript.SetUpOnRestart();

        // Without saved keys both flags stay false, so every source is muted below.
        if (PlayerPrefs.HasKey("MusicOn"))
        {
            MusicOn = PlayerPrefsX.GetBool("MusicOn");
        }
        if (PlayerPrefs.HasKey("SoundFXOn"))
        {
            SoundFXOn = PlayerPrefsX.GetBool("SoundFXOn");
        }

        if (!SoundFXOn)
        {
            TurnOffSoundFX();

            // TurnOffSoundFX zeroed every AudioSource it found, so the music volume is set back
            // here.
            if (MusicOn) MainMusic.volume = 1;
        }
        else
        {
            for (int i = 0; i < AllUISoundItems.Length; i++)
            {
                if (AllUISoundItems[i] != null)
                {
                    AllUISoundItems[i].enabled = true;
                }

            }
        }

        InGameMenuDisabled = true; // Hacky way to avoid IOSCrash
        
        // Survival uses fixed level data: level 15, index 14 and MissionType 5.
        if (SurvivalModeOn)
        {
            CurrentLevel = 15;
            CurrentMission = 1;
            MissionType = 5;
            CurrentLevelIndex = 14;
        }
        else
        {
            CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");
            CurrentMission = PlayerPrefs.GetInt("CurrentMission");
            MissionType = PlayerPrefs.GetInt("MissionType");
            CurrentLevelIndex = PlayerPrefs.GetInt("CurrentLevelIndex");
        }

        //setting win vars, if nonexistent.
        if (!PlayerPrefs.HasKey("VSScoreP1"))
        {
            // Missing duel keys get 0 so the score reads start from a known value.
            PlayerPrefs.SetInt("VSScoreP1", 0);
        }
        if (!PlayerPrefs.HasKey("VSScoreP2"))
        {
            PlayerPrefs.SetInt("VSScoreP2", 0);
        }
        if (!PlayerPrefs.HasKey("VSRoundsPlayed"))
        {
            PlayerPrefs.SetInt("VSRoundsPlayed", 0);
        }

        // Both scores at 0 means a fresh duel, so comeback flags from an earlier match are cleared
        // before they are loaded.
        if (PlayerPrefs.GetInt("VSScoreP1") == 0 && PlayerPrefs.GetInt("VSScoreP2") == 0)
        {
            PlayerPrefsX.SetBool("VSPlayerOneAlmostLostWithZeroPoints", false);
            PlayerPrefsX.SetBool("VSPlayerTwoAlmostLostWithZeroPoints", false);
        }

        VSPlayerOneAlmostLostWithZeroPoints = PlayerPrefsX.GetBool("VSPlayerOneAlmostLostWithZeroPoints");
        VSPlayerTwoAlmostLostWithZeroPoints = PlayerPrefsX.GetBool("VSPlayerTwoAlmostLostWithZeroPoints");


        if (PlayerPrefs.HasKey("UsingTwoButtonControls"))
        {
            UsingTwoButtonControls = PlayerPrefsX.GetBool("UsingTwoButtonControls");
        }
        else
        {
            UsingTwoButtonControls = true;
            PlayerPrefsX.SetBool("UsingTwoButtonControls", true);
        }

        // From index 30 onward fireballs are on.
        if (CurrentLevelIndex > 29)
        {
            FireBallsActivated = true;
        }

        // These pairs never collide in any mode: the pink knight with heroes and their weapons,
        // and each side with its own members and weapons.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PinkKnight"), LayerMask.NameToLayer("PinkKnight"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PinkKnight"), LayerMask.NameToLayer("HeroWeapon"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PinkKnight"), LayerMask.NameToLayer("Hero2Weapon"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PinkKnight"), LayerMask.NameToLayer("Hero"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("PinkKnight"), LayerMask.NameToLayer("Hero2"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Enemy"), LayerMask.NameToLayer("Enemy"));

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("Hero"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2"), LayerMask.NameToLayer("Hero2"));

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("HeroWeapon"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2"), LayerMask.NameToLayer("Hero2Weapon"));

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Enemy"), LayerMask.NameToLayer("EnemyWeapon"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("EnemyWeapon"), LayerMask.NameToLayer("EnemyWeapon"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Ground"), LayerMask.NameToLayer("Ground"));

        GameMode = PlayerPrefs.GetString("GameMode");

        if (GameMode == "1p")
        {
            // In 1p mode player two is marked ready at once.
            P2Ready = true;
        }
        else if (GameMode == "2p")
        {

            // Co-op turns off all hero-versus-hero contact, including the two weapon layers
            // hitting each other.
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("Hero2Weapon"));
            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2"), LayerMask.NameToLayer("HeroWeapon"));

            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("Hero2"));

            Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2Weapon"), LayerMask.NameToLayer("HeroWeapon"));

        }
        else if (GameMode == "vs")
        {

            // Set Up For VS MODE

            if (PlayerPrefs.GetInt("RandomizeWeapons") == 0)
            {
                DuelingWeaponsRandomized = false;
            }
            else
            {
                DuelingWeaponsRandomized = true;
            }

            if (PlayerPrefs.GetInt("CollectableLootOn") == 0)
            {
                LaunchersEnabled = false;
            }
            else
            {
                LaunchersEnabled = true;
            }

            if (PlayerPrefs.GetInt("OneHeadShotKillsOn") == 0)
            {
                OneHeadShotKillsActive = false;
            }
            else
            {
                OneHeadShotKillsActive = true;
            }

            PointsNeededToWin = PlayerPrefs.GetInt("PointsNeededToWin");

            // Hero1 and Hero2 Collisions Enabled
            if (!BallGameModeOn)
            {
                // In duels the heroes and their weapons collide, unless the ball game mode is on,
                // and a random level is chosen.
                Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("Hero2Weapon"), false);
                Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2"), LayerMask.NameToLayer("HeroWeapon"), false);

                Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero"), LayerMask.NameToLayer("Hero2"), false);

                Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Hero2Weapon"), LayerMask.NameToLayer("HeroWeapon"), false);

                RandomizeLevel();
            }


        }


        // Collectables ignore everything listed here: each other, breakables, enemies, both
        // heroes, all weapons and the pink knight.
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("Collectables"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("Breakable"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("Enemy"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("EnemyWeapon"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("HeroWeapon"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("Hero2Weapon"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("Hero"));
        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("Hero2"));

        Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer("Collectables"), LayerMask.NameToLayer("PinkKnight"));

        // Needs an object named VSUI with a VSUI component in every scene.
        VSUIScript = GameObject.Find("VSUI").GetComponent<VSUI>();

        // A reload may come during slow motion or a pause, so the scale is reset when the scene
        // starts.
        Time.timeScale = NormalTimeScale;


        // EveryPlay
        if (Everyplay.IsSupported () && !Everyplay.IsRecording ()) {
            Everyplay.StartRecording ();
        }
    }

    public int GetRandomizedWeaponIndex()
    {
        return RandomizedWeaponIndex;
    }


    /// <summary>
    /// Sets every source, including music and the result sounds, to SoundFXVolume. When music is on
    /// it then sets the result sounds to 1.
    /// </summary>
    void SetAllSoundFXVolumes()
    {
        for(int i = 0; i < AllAudioSourcesAnywhere.Length; i++)
        {
            if (AllAudioSourcesAnywhere[i] != null)
            {
                AllAudioSourcesAnywhere[i].volume = SoundFXVolume;
            }
        }
        if (MusicOn)
        {
            VictorySound.volume = 1;
            MissionFailedSound.volume = 1;
        }
    }
    public bool GetSurvivalModeOn()
    {
        return SurvivalModeOn;
    }
    public bool GetBallGameModeOn()
    {
        return BallGameModeOn;
    }
    
    public bool GetUsingTwoButtonControls()
    {
        return UsingTwoButtonControls;
    }

    /// <summary>
    /// Disables every UI sound item and sets every AudioSource to 0. When music is on, the two
    /// result sounds go back to 1 so victory and failure stay audible.
    /// </summary>
    void TurnOffSoundFX()
    {

        for (int i = 0; i < AllUISoundItems.Length; i++)
        {
            if (AllUISoundItems[i] != null)
            {
                AllUISoundItems[i].enabled = false;
            }

        }

        for (int i = 0; i < AllAudioSourcesAnywhere.Length; i++)
        {
            if (AllAudioSourcesAnywhere[i] != null)
            {
                AllAudioSourcesAnywhere[i].volume = 0;
            }

        }
        if (MusicOn)
        {
            VictorySound.volume = 1;
            MissionFailedSound.volume = 1;
        }


        
    }

    /// <summary>
    /// Toggles the pause. When a pause is flagged and the mission is still running, it resumes at
    /// the slow-motion scale and step if slow motion is on, or at NormalTimeScale otherwise. In
    /// every other case it freezes, so once the mission has ended every call freezes.
    /// </summary>
    public void PauseGame()
    {
        if (GameSupposedToBePaused && !MissionEnded)
        {
            // Unpause it
            
            if (SlomoActive)
            {
                Time.timeScale = SlomoAmount;
                // The physics step scales with time: at 0.2 the step is 0.002 s.
                Time.fixedDeltaTime = (SlomoAmount * 0.01f);
            }
            else
            {
                Time.timeScale = NormalTimeScale;             // Normal Time Scale
            }
            GameSupposedToBePaused = false;
            
        }
        else
        {
            Time.timeScale = 0;
            GameSupposedToBePaused = true;

        }
    }

    /// <summary>
    /// Works with raw layer numbers. Every mode ignores 9–9 and 8–8. 2p also ignores 10–10 and
    /// 8–10, while vs ignores 10–10 but turns 8–10 back on.
    /// </summary>
    public void SetGameMode(string GameModeString)
    {
        GameMode = GameModeString;

        if (GameMode == "1p")
        {

            Physics2D.IgnoreLayerCollision(9, 9);
            Physics2D.IgnoreLayerCollision(8, 8);

        }
        else if (GameMode == "2p")
        {

            Physics2D.IgnoreLayerCollision(9, 9);
            Physics2D.IgnoreLayerCollision(8, 8);
            Physics2D.IgnoreLayerCollision(10, 10);

            Physics2D.IgnoreLayerCollision(8, 10);

        }
        else if (GameMode == "vs")
        {

            Physics2D.IgnoreLayerCollision(9, 9);
            Physics2D.IgnoreLayerCollision(8, 8);
            Physics2D.IgnoreLayerCollision(10, 10);

            Physics2D.IgnoreLayerCollision(8, 10, false); // Collisions ENABLED

        }
    }
    public string GetGameMode()
    {
        return GameMode;
    }
    /// <summary>
    /// Moves to the next entry of the level order and saves its level, mission and type for the
    /// next load. It then saves stats and reloads.
    /// </summary>
    public void StartNextMission()
    {

        if(Everyplay.IsRecording())
        {
            Everyplay.StopRecording();
        }

        // Example: with 60 entries, index 58 advances to 59. At 59 the test 59 < 59 fails, so the
        // same level is replayed.
        if (CurrentLevelIndex < LevelArraysInfo.LAI.GetLevelsIndexOrder().Length - 1)
        {
            CurrentLevelIndex++;

            PlayerPrefs.SetInt("CurrentLevelIndex", CurrentLevelIndex);

            PlayerPrefs.SetInt("CurrentLevel", LevelArraysInfo.LAI.GetLevelByIndex(CurrentLevelIndex));
            PlayerPrefs.SetInt("CurrentMission", LevelArraysInfo.LAI.GetMissionByIndex(CurrentLevelIndex));
            PlayerPrefs.SetInt("MissionType", LevelArraysInfo.LAI.GetMissionTypeByIndex(CurrentLevelIndex));

        }
        SavePlayerPrefsVars();

        RestartCurrentLevel();
    }

    /// <summary>
    /// Reloads the current scene without touching the duel scores, so the next round keeps the
    /// tally.
    /// </summary>
    public void StartNextRound()
    {
        Time.timeScale = NormalTimeScale;

        Achievements.ACH.SendStatsAndAchievementInfoToSteam();

        Application.LoadLevel(Application.loadedLevel);
    }
    public void RestartCurrentLevel()
    {
        Achievements.ACH.SendStatsAndAchievementInfoToSteam();

        if (Everyplay.IsRecording())
        {
            Everyplay.StopRecording();
        }

        Time.timeScale = NormalTimeScale;

        if (PlayerPrefsX.GetBool("MusicOn"))
        {
        }

        // In VS MODE
        if(GameMode == "vs")
        {
            // In duels a restart sets both scores to 0 and draws a new level, so a fresh match
            // begins.
            PlayerPrefs.SetInt("VSScoreP1", 0);
            PlayerPrefs.SetInt("VSScoreP2", 0);

            RandomizeLevel();
        }

        // Lite builds on iOS may show an ad, but only after more than 60 s in the level, and then
        // with a 50% chance.
        if (PlayerPrefs.HasKey("IsLite") && PlayerPrefsX.GetBool("IsLite") && Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Time.timeSinceLevelLoad > 60 && Random.Range(0f, 100f) < 50f) // Time is in seconds
            {
                AdsByUnity.ABU.ShowAd(Application.loadedLevelName);
            }
        }

        Application.LoadLevel(Application.loadedLevel);
    }


    /// <summary>
    /// Scales time and the physics step together. For example, 0.2 gives timeScale 0.2 and
    /// fixedDeltaTime 0.002. A second call while slow motion is on is ignored.
    /// </summary>
    public void SlomoActivate(float AmountRelativeToOne) // Usually Slomo is 0.2f when activated.
    {
        if (!SlomoActive)
        {
            Time.timeScale = AmountRelativeToOne;
            Time.fixedDeltaTime = (AmountRelativeToOne * 0.01f);
            SlomoActive = true;
            SlomoAmount = AmountRelativeToOne;

        }
    }
    /// <summary>
    /// Restores both the normal scale and the starting physics step. A call while slow motion is
    /// off does nothing.
    /// </summary>
    public void SlomoDeactivate()
    {
        if (SlomoActive)
        {
            Time.timeScale = NormalTimeScale;
            Time.fixedDeltaTime = StartingFixedDeltaTime; // This is the key to solving slomo issues;
            SlomoActive = false;
        }
    }
}
