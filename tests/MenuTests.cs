// The intro and the main menu, driven through the example's scenes.
using UnityEngine;
using Xunit;

namespace CloudKnights.Tests
{
    /// <summary>
    /// Each test starts from a new Session and reads menus back as text. Entries are joined with "
    /// | ", and "&gt; " marks the highlighted entry. Asking for the Screen of a menu that is not
    /// open gives null.
    /// </summary>
    public class MenuTests
    {
        [Fact]
        public void IntroShowsForASecondThenTheMainMenu()
        {
            var s = new Session();
            Assert.Equal("A PHYSICS SWORD FIGHTING GAME", s.Screen("CLOUD KNIGHTS"));
            // The intro is still loaded at 0.9 s and the main menu shows by 1.1 s, so the intro
            // lasts between those two times.
            s.Do("wait 0.9");
            Assert.Equal("IntroScene", Application.loadedLevelName);
            s.Do("wait 0.2");
            Assert.Equal("> PLAY | CHALLENGES | SETTINGS | EXIT | STATS", s.Screen("MAIN MENU"));
            // Reaching the main menu stores "Main" as the start screen. Compare the Campaign test
            // below, where the stored value changes which screen opens first.
            Assert.Equal("Main", PlayerPrefs.GetString("MenuStartScreen"));
        }

        [Fact]
        public void MainMenuByKeyboard()
        {
            // S and DownArrow each move the marker down one entry, taking it from PLAY to
            // SETTINGS. LeftArrow leaves it where it is.
            var s = new Session().Menu().Do("S", "DownArrow", "LeftArrow");
            Assert.Equal("PLAY | CHALLENGES | > SETTINGS | EXIT | STATS", s.Screen("MAIN MENU"));
            // W moves the marker back up to CHALLENGES, and Return opens that menu in place of the
            // main menu.
            s.Do("W", "Return");
            Assert.Equal("> SURVIVAL | DUEL | BACK | BALL GAME", s.Screen("CHALLENGES"));
            Assert.Null(s.Screen("MAIN MENU"));
            // The remaining inputs go back to the main menu and end with the game's Quit flag set.
            s.Do("Escape", "click EXIT", "Return");
            Assert.True(s.Game.Quit);
        }

        [Fact]
        public void MarkerStopsAtTheEndsAndEscapeQuits()
        {
            // UpArrow on PLAY does not wrap around. The fourth DownArrow stays on EXIT, so STATS
            // is not reached this way.
            var s = new Session().Menu().Do("UpArrow", "DownArrow", "DownArrow", "DownArrow", "DownArrow");
            Assert.Equal("PLAY | CHALLENGES | SETTINGS | > EXIT | STATS", s.Screen("MAIN MENU"));
            // Escape on the main menu sets Quit as well.
            s.Do("Escape");
            Assert.True(s.Game.Quit);
        }

        [Fact]
        public void MenuStartScreenCampaignOpensTheLevelSelect()
        {
            var s = new Session();
            Engine.LoadScene(1);
            // A stored start screen of "Campaign" makes the menu open on LEVEL SELECT with no main
            // menu. The campaign test further down writes that value when a level starts.
            PlayerPrefs.SetString("MenuStartScreen", "Campaign");
            s.Do("wait 0.1");
            Assert.StartsWith("LEVEL 1: DEFEAT ALL", s.Screen("LEVEL SELECT"));
            Assert.Null(s.Screen("MAIN MENU"));
        }

        [Fact]
        public void SettingsAreSavedWhenAGameStartsAndReadBack()
        {
            // Two DownArrows and Return open SETTINGS. Return turns MUSIC off, then DownArrow and
            // Return turn SOUND FX off. The clicks switch two button controls off and set one hand
            // controls to RIGHT.
            var s = new Session().Menu().Do("DownArrow", "DownArrow", "Return", "Return", "DownArrow", "Return",
                                             "click TWO BUTTON CONTROLS", "click ONE HAND CONTROLS");
            Assert.Equal("MUSIC: OFF | > SOUND FX: OFF | BACK | TWO BUTTON CONTROLS: OFF | ONE HAND CONTROLS: RIGHT", s.Screen("SETTINGS"));
            // MusicOn is still true at this point, because the toggles are not written yet: they
            // wait until a game starts.
            Assert.True(PlayerPrefsX.GetBool("MusicOn"));

            // These inputs back out, move up to PLAY and start a game. That is where the toggles
            // reach PlayerPrefs and the audio sources, as the checks below show.
            s.Do("Escape", "UpArrow", "UpArrow", "Return", "Return", "Return");
            Assert.False(PlayerPrefsX.GetBool("MusicOn"));
            Assert.False(PlayerPrefsX.GetBool("SoundFXOn"));
            Assert.True(PlayerPrefsX.GetBool("OneHandControlsOn"));
            Assert.False(GameMaster.GM.GetUsingTwoButtonControls());
            Assert.Equal(0, MusicPlayer.Instance.GetComponent<AudioSource>().volume);
            Assert.Equal(0, GameMaster.GM.MissionFailedSound.volume);

            // After playing, pausing and leaving for the menu, SETTINGS shows the saved values
            // again. Replace removes the marker because its position is not under test here.
            s.Do("Return", "Return", "Return", "wait 4", "Pause Game", "Escape", "Escape", "Escape", "DownArrow", "DownArrow", "Return");
            Assert.Equal("MUSIC: OFF | SOUND FX: OFF | BACK | TWO BUTTON CONTROLS: OFF | ONE HAND CONTROLS: RIGHT", s.Screen("SETTINGS").Replace("> ", ""));
            Assert.Equal(0, Camera.main.GetComponent<AudioSource>().volume);
            // Turning SOUND FX back on changes the label, yet the camera's AudioSource stays at
            // volume 0 in this test.
            s.Do("click SOUND FX", "Return");
            Assert.StartsWith("MUSIC: OFF | SOUND FX: ON", s.Screen("SETTINGS").Replace("> ", ""));
            Assert.Equal(0, Camera.main.GetComponent<AudioSource>().volume);
        }

        [Fact]
        public void OneHandControlsCycleOffRightLeft()
        {
            var s = new Session().Menu().Do("DownArrow", "DownArrow", "Return");
            // One hand controls cycle OFF, RIGHT, LEFT, one step per click. Two clicks from OFF
            // give LEFT, and a third brings it back to OFF.
            s.Do("click ONE HAND CONTROLS", "click ONE HAND CONTROLS");
            Assert.EndsWith("ONE HAND CONTROLS: LEFT", s.Screen("SETTINGS"));
            s.Do("click ONE HAND CONTROLS");
            Assert.EndsWith("ONE HAND CONTROLS: OFF", s.Screen("SETTINGS"));
        }

        [Fact]
        public void CampaignLevelSelectOpensUnlockedLevelsAndStartsTheChosenOne()
        {
            var s = new Session();
            // With three levels unlocked, the select reads "3 OF 60". The total of 60 matches what
            // UNLOCK ALL LEVELS gives further down.
            PlayerPrefs.SetInt("LastLevelUnlocked", 3);
            s.Menu().Do("Return", "Return");
            Assert.Equal("LEVEL 1: DEFEAT ALL | LEVELS OPEN: 3 OF 60", s.Screen("LEVEL SELECT"));
            // The first two inputs move the highlight from level 1 to level 3. The further right,
            // the down and the click on button 10 all leave it on level 3, the last unlocked one.
            s.Do("RightArrow", "D", "RightArrow", "DownArrow", "click LevelButtons/10");
            Assert.StartsWith("LEVEL 3: PROTECT", s.Screen("LEVEL SELECT"));
            s.Do("Escape");
            Assert.Equal("> 1 PLAYER | 2 PLAYERS | BACK | CO-OP", s.Screen("CAMPAIGN"));
            s.Do("Return", "Return");
            Assert.Equal("GamePlayLevels", Application.loadedLevelName);
            // Level 3 is stored as CurrentLevelIndex 2, one less than the level number. The
            // briefing test in MissionTests uses the same offset.
            Assert.Equal(new[] { 1, 3, 2, 2 }, new[] { PlayerPrefs.GetInt("CurrentLevel"), PlayerPrefs.GetInt("CurrentMission"),
                                                        PlayerPrefs.GetInt("MissionType"), PlayerPrefs.GetInt("CurrentLevelIndex") });
            Assert.Equal("1p", PlayerPrefs.GetString("GameMode"));
            // Starting from the campaign sets the start screen to Campaign, so the next return to
            // the menu opens the level select.
            Assert.Equal("Campaign", PlayerPrefs.GetString("MenuStartScreen"));
        }

        [Fact]
        public void LevelSelectTurnsThePageWithTheHighlight()
        {
            var s = new Session();
            PlayerPrefs.SetInt("LastLevelUnlocked", 20);
            // Index 14 puts the highlight on level 15, and RightArrow takes it to level 16. A
            // second later the scroll value has gone from 0 to about 0.33 (checked to three
            // decimals), so the page turned with the highlight.
            PlayerPrefs.SetInt("CurrentLevelIndex", 14);
            s.Menu().Do("Return", "Return");
            tk2dUIScrollableArea pages = Object.FindObjectOfType<tk2dUIScrollableArea>();
            Assert.Equal(0, pages.Value);
            s.Do("RightArrow", "wait 1");
            Assert.StartsWith("LEVEL 16: DEFEAT ALL", s.Screen("LEVEL SELECT"));
            Assert.Equal(0.33f, pages.Value, 3);
        }

        [Fact]
        public void TwoPlayersStartACoopCampaign()
        {
            var s = new Session().Menu().Do("Return", "click CO-OP");
            // Choosing CO-OP adds a "PLAYER 2 JOINS" entry, and the game that follows runs in "2p"
            // mode.
            Assert.EndsWith("CO-OP | PLAYER 2 JOINS", s.Screen("CAMPAIGN"));
            s.Do("DownArrow", "Return", "Return");
            Assert.Equal("2p", GameMaster.GM.GetGameMode());
        }

        [Fact]
        public void SurvivalStartsOnARandomDuelLevel()
        {
            var s = new Session();
            PlayerPrefsX.SetBool("TutorialSeenOnce", true);
            s.Menu().Do("DownArrow", "Return", "Return", "Return");
            Assert.True(PlayerPrefsX.GetBool("Survival"));
            Assert.Equal("1p", PlayerPrefs.GetString("GameMode"));
            // Survival picks its level at random, and it must fall within 1..12.
            Assert.InRange(PlayerPrefs.GetInt("CurrentLevel"), 1, 12);
            Assert.True(GameMaster.GM.GetSurvivalModeOn());
            Assert.Equal("SURVIVAL: | SURVIVE AS LONG AS YOU CAN. | PRESS ENTER", s.Screen("MISSION"));
        }

        [Fact]
        public void DuelOptionsAreSavedAndApplied()
        {
            var s = new Session().Menu().Do("DownArrow", "Return", "DownArrow", "Return", "click OPTIONS");
            // Before any change, every switch is OFF and 3 points win the duel.
            Assert.Equal("RANDOMIZE WEAPONS: OFF | COLLECTABLE LOOT: OFF | ONE HEAD SHOT KILLS: OFF | POINTS TO WIN: 3 | START DUEL | START VS COMPUTER | BACK",
                         s.Screen("DUEL OPTIONS"));
            // One click each turns the three switches on and raises the points from 3 to 5.
            s.Do("click RANDOMIZE WEAPONS", "click COLLECTABLE LOOT", "click ONE HEAD SHOT KILLS", "click POINTS TO WIN");
            Assert.StartsWith("RANDOMIZE WEAPONS: ON | COLLECTABLE LOOT: ON | ONE HEAD SHOT KILLS: ON | POINTS TO WIN: 5 |", s.Screen("DUEL OPTIONS"));
            // Three more clicks bring the points back to 5, and the started duel then reports that
            // value.
            s.Do("click POINTS TO WIN", "click POINTS TO WIN", "click POINTS TO WIN");
            MainMenu menu = Object.FindObjectOfType<MainMenu>();
            var levels = new System.Collections.Generic.HashSet<int>();
            // Each StartVSGame call stores a level in CurrentLevel. Over 40 calls the set of
            // levels is expected to include 12, the same top value asserted for survival.
            for (int i = 0; i < 40; i++)
            {
                menu.StartVSGame();
                levels.Add(PlayerPrefs.GetInt("CurrentLevel"));
            }
            Assert.Contains(12, levels);
            s.Do("click START DUEL");
            Assert.Equal("vs", GameMaster.GM.GetGameMode());
            Assert.Equal(5, GameMaster.GM.GetPointsNeededToWin());
            Assert.True(GameMaster.GM.GetOneHeadShotKillsActive());
            Assert.True(GameMaster.GM.GetDuelingWeaponsRandomized());
            // With COLLECTABLE LOOT on, launchers are enabled. Vs1p stays false because START DUEL
            // was clicked, not START VS COMPUTER.
            Assert.True(GameMaster.GM.GetLaunchersEnabled());
            Assert.False(PlayerPrefsX.GetBool("Vs1p"));
        }

        [Fact]
        public void StatsShowTheTotalsAndCreateMissingKeys()
        {
            var s = new Session();
            PlayerPrefs.SetInt("TotalKills", 12);
            // TimePlayed is kept as a string of seconds. 90125 splits into 25 h (90000), 2 min
            // (120) and 5 s, and shows as 25:02:05, with hours past 24 not wrapped.
            PlayerPrefs.SetString("TimePlayed", "90125");
            s.Menu().Do("click STATS");
            Assert.StartsWith("XP: 0 | KILLS: 12 | DEATHS: 0 | VICTORIES: 0 | DEFEATS: 0 | TIME PLAYED: 25:02:05", s.Screen("STATS"));
            // Opening STATS writes keys that were absent, such as TotalDefeats.
            Assert.True(PlayerPrefs.HasKey("TotalDefeats"));
        }

        [Fact]
        public void ProgressToolsUnlockAllLevelsAndDeleteTheData()
        {
            // UNLOCK ALL LEVELS on the stats screen opens all 60 levels, as the level select then
            // shows.
            var s = new Session().Menu().Do("click STATS", "click UNLOCK ALL LEVELS", "Return", "Return");
            Assert.EndsWith("LEVELS OPEN: 60 OF 60", s.Screen("LEVEL SELECT"));
            s.Do("Escape", "Escape", "click STATS", "click GAME CENTER", "click DELETE SAVED DATA", "click STATS", "click ACHIEVEMENTS", "click BACK");
            Assert.True(s.Logged("Achievements: none"));
            // DELETE SAVED DATA removes LastLevelUnlocked, and the level select falls back to "1
            // OF 60".
            Assert.False(PlayerPrefs.HasKey("LastLevelUnlocked"));
            s.Do("Return", "Return");
            Assert.EndsWith("LEVELS OPEN: 1 OF 60", s.Screen("LEVEL SELECT"));
        }

        [Fact]
        public void PlatformLinksGoThroughTheStandIns()
        {
            var s = new Session().Menu();
            // Starting the menu logs the user name of the account running the tests, in
            // parentheses.
            Assert.True(s.Logged("(" + System.Environment.UserName + ")"));
            // Each platform button leaves a log line. The web links log "Open URL:" followed by
            // the address.
            s.Do("click STATS", "click ACHIEVEMENTS", "click GAME CENTER", "click LEADERBOARDS", "click EVERYPLAY",
                 "click FACEBOOK", "click TWITTER", "click WEB PAGE", "click FULL VERSION");
            Assert.True(s.Logged("Achievements: none"));
            Assert.True(s.Logged("Authenticated, checking achievements"));
            Assert.True(s.Logged("Successfully reported achievement progress"));
            Assert.True(s.Logged("Leaderboards: none"));
            Assert.True(s.Logged("Everyplay is not supported"));
            Assert.True(s.Logged("Open URL: https://www.facebook.com/pages/Cloud-Knights/000000000000000"));
            Assert.True(s.Logged("Open URL: https://twitter.com/examplestudio"));
            Assert.True(s.Logged("Open URL: http://www.examplestudio.example"));
            Assert.True(s.Logged("Open URL: https://itunes.apple.com/us/app/cloud-knights/id000000000?mt=8"));
        }

        [Fact]
        public void WorldMapChoosesUnlockedIslands()
        {
            var s = new Session();
            PlayerPrefs.SetInt("LastLevelUnlocked", 6);
            PlayerPrefs.SetInt("ChosenLevel", 2);
            s.Menu().Do("Return", "Return");
            // The map opens on the level stored in ChosenLevel.
            Assert.Equal("LEVEL 2 *****", s.Screen("WORLD MAP"));
            s.Do("click WorldMapButtons/3");
            // Button 3 leaves the choice on level 2, even with six levels unlocked. Button 1 moves
            // the choice and writes ChosenLevel.
            Assert.Equal("LEVEL 2 *****", s.Screen("WORLD MAP"));
            s.Do("click WorldMapButtons/1");
            Assert.Equal("LEVEL 1 *****", s.Screen("WORLD MAP"));
            Assert.Equal(1, PlayerPrefs.GetInt("ChosenLevel"));
        }
    }
}
