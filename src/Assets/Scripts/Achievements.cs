/*
 * Keeps achievements as one-time flags and stats as counters in PlayerPrefs, and passes them on to
 * Steam and Game Center. The public wrapper methods each call Unlock or AddToStat with a fixed
 * name, so they only write locally. Nothing leaves the device until
 * SendStatsAndAchievementInfoToSteam is called; it reads back every listed stat and every flagged
 * achievement and ends with one StoreStats. The survival score goes out separately: Steam gets the
 * stored high score of the mode's board, and Game Center gets the score of the level in progress
 * from ScoreUI.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Steamworks;

public class Achievements : MonoBehaviour
{
    //Each achievement is unlocked once and remembered in PlayerPrefs ("Achievement" + name); the stats are counted there too.
    //They are handed to Steam and Game Center when the game sends them.

    public static Achievements ACH;

    /// <summary>
    /// Each name passed to Unlock below is in this list. A name that was unlocked but missing here
    /// would be stored yet never sent, because the send loop walks this list and not PlayerPrefs.
    /// </summary>
    private string[] AchievementNames = new string[] {
        "All60LevelThreeStars", "CombosAxe", "CombosBroadSword", "CombosDoubleBlade", "CombosScimitar",
        "CriticalHitsAxe", "CriticalHitsBroadSword", "CriticalHitsDoubleBlade", "CriticalHitsScimitar",
        "DestroyContainers", "DieMissingOnePoint", "FailFirstLevel", "FallDownWithFullHealth", "VSLoseARoundWithFullHealth",
        "FinishLevelInCoopMode", "FinishLevelWithFullHealth", "FirstBossDefeated", "SecondBossDefeated", "ThirdBossDefeated",
        "KillAwokenBeast", "MapOneAllStarsCollected", "MapTwoAllStarsCollected", "MapThreeAllStarsCollected",
        "MapFourAllStarsCollected", "MultiKills", "OneMultiKillReached", "PushEnemiesOffACliff", "SurvivedThreeMinutes",
        "SurvivedFiveMinutes", "SurvivedTenMinutes", "VSWin3To0", "VSWinAfterBeingFarBehind", "WinWithOnePlayerDead" };

    /// <summary>
    /// The four Total stats are sent from PlayerPrefs, but no method of this class counts them. The
    /// other six are raised by the Add methods below.
    /// </summary>
    private string[] StatNames = new string[] {
        "TotalKills", "TotalDeaths", "TotalVictories", "TotalDefeats", "BossesDefeated", "MissionsAccomplished",
        "TimesChosenScimitar", "TimesChosenBroadSword", "TimesChosenAxe", "TimesChosenDoubleBlade" };

    void Awake()
    {
        // A second instance removes only this component, not its GameObject, and leaves ACH on the
        // first one.
        if (ACH != null)
            Destroy(this);
        else
            ACH = this;
    }

    void Unlock(string achievementName)
    {
        // The flag check makes repeated calls do nothing, so the log line appears once per
        // achievement, e.g. under the key AchievementCombosAxe.
        if (!PlayerPrefsX.GetBool("Achievement" + achievementName))
        {
            PlayerPrefsX.SetBool("Achievement" + achievementName, true);
            Debug.Log("ACHIEVEMENT UNLOCKED: " + achievementName);
        }
    }

    void AddToStat(string statName)
    {
        // GetInt gives 0 for a missing key, so the first call stores 1.
        PlayerPrefs.SetInt(statName, PlayerPrefs.GetInt(statName) + 1);
    }

    public void AddTimesChosenScimitar() { AddToStat("TimesChosenScimitar"); }
    public void AddTimesChosenBroadSword() { AddToStat("TimesChosenBroadSword"); }
    public void AddTimesChosenAxe() { AddToStat("TimesChosenAxe"); }
    public void AddTimesChosenDoubleBlade() { AddToStat("TimesChosenDoubleBlade"); }
    public void StatsAddBossDefeated() { AddToStat("BossesDefeated"); }
    public void StatsAddMissionAccomplished() { AddToStat("MissionsAccomplished"); }

    public void All60LevelThreeStarsUnlock() { Unlock("All60LevelThreeStars"); }
    public void CombosAxeUnlock() { Unlock("CombosAxe"); }
    public void CombosBroadSwordUnlock() { Unlock("CombosBroadSword"); }
    public void CombosDoubleBladeUnlock() { Unlock("CombosDoubleBlade"); }
    public void CombosScimitarUnlock() { Unlock("CombosScimitar"); }
    public void CriticalHitsAxeUnlock() { Unlock("CriticalHitsAxe"); }
    public void CriticalHitsBroadSwordUnlock() { Unlock("CriticalHitsBroadSword"); }
    public void CriticalHitsDoubleBladeUnlock() { Unlock("CriticalHitsDoubleBlade"); }
    public void CriticalHitsScimitarUnlock() { Unlock("CriticalHitsScimitar"); }
    public void DestroyContainersUnlock() { Unlock("DestroyContainers"); }
    public void DieMissingOnePointUnlock() { Unlock("DieMissingOnePoint"); }
    public void FailFirstLevelUnlock() { Unlock("FailFirstLevel"); }
    public void FallDownWithFullHealthUnlock() { Unlock("FallDownWithFullHealth"); }
    public void VSLoseARoundWithFullHealthUnlock() { Unlock("VSLoseARoundWithFullHealth"); }
    public void FinishLevelInCoopModeUnlock() { Unlock("FinishLevelInCoopMode"); }
    public void FinishLevelWithFullHealthUnlock() { Unlock("FinishLevelWithFullHealth"); }
    public void FirstBossDefeatedUnlock() { Unlock("FirstBossDefeated"); }
    public void SecondBossDefeatedUnlock() { Unlock("SecondBossDefeated"); }
    public void ThirdBossDefeatedUnlock() { Unlock("ThirdBossDefeated"); }
    public void KillAwokenBeastUnlock() { Unlock("KillAwokenBeast"); }
    public void MapOneAllStarsCollectedUnlock() { Unlock("MapOneAllStarsCollected"); }
    public void MapTwoAllStarsCollectedUnlock() { Unlock("MapTwoAllStarsCollected"); }
    public void MapThreeAllStarsCollectedUnlock() { Unlock("MapThreeAllStarsCollected"); }
    public void MapFourAllStarsCollectedUnlock() { Unlock("MapFourAllStarsCollected"); }
    public void MultiKillsUnlock() { Unlock("MultiKills"); }
    public void OneMultiKillReachedUnlock() { Unlock("OneMultiKillReached"); }
    public void PushEnemiesOffACliffUnlock() { Unlock("PushEnemiesOffACliff"); }
    public void SurvivedThreeMinutesUnlock() { Unlock("SurvivedThreeMinutes"); }
    public void SurvivedFiveMinutesUnlock() { Unlock("SurvivedFiveMinutes"); }
    public void SurvivedTenMinutesUnlock() { Unlock("SurvivedTenMinutes"); }
    public void VSWin3To0Unlock() { Unlock("VSWin3To0"); }
    public void VSWinAfterBeingFarBehindUnlock() { Unlock("VSWinAfterBeingFarBehind"); }
    public void WinWithOnePlayerDeadUnlock() { Unlock("WinWithOnePlayerDead"); }

    // Hands the stats and the unlocked achievements to Steam, and the achievements to Game Center
    public void SendStatsAndAchievementInfoToSteam()
    {
        foreach (string StatName in StatNames)
        {
            // Every listed stat is sent whether it was counted or not, so a stat never raised is
            // set to 0.
            SteamUserStats.SetStat(StatName, PlayerPrefs.GetInt(StatName));
        }
        foreach (string AchievementName in AchievementNames)
        {
            // Achievements never unlocked are skipped rather than cleared, so a send only adds to
            // what is already set.
            if (PlayerPrefsX.GetBool("Achievement" + AchievementName))
            {
                SteamUserStats.SetAchievement(AchievementName);
                // Reporting 100 marks the achievement as complete; the result of the report is
                // ignored.
                Social.ReportProgress(AchievementName, 100, result => { });
            }
        }
        // Without StoreStats the values set above are not uploaded.
        SteamUserStats.StoreStats();
    }

    public void ReportScoreToSteam()
    {
        // The value sent is the stored high score, not the score of this run. It is read under the
        // same board name that is used as the stat name.
        SteamUserStats.SetStat(SurvivalBoardName(), PlayerPrefs.GetInt(SurvivalBoardName()));
        SteamUserStats.StoreStats();
    }

    public void ReportScoreToGameCenter()
    {
        Social.ReportScore(ScoreUI.SUI.GetScoreDuringLevel(), SurvivalBoardName(), result => {
            Debug.Log(result ? "Score reported to Game Center" : "Score not reported to Game Center");
        });
    }

    string SurvivalBoardName()
    {
        // Game mode "2p" picks the two-player board; any other mode uses the single-player one.
        return GameMaster.GM.GetGameMode() == "2p" ? "SurvivalHighScore2p" : "SurvivalHighScore";
    }
}
