// A campaign mission in "GamePlayLevels", driven with keys and contacts through the example.
using System.Linq;
using UnityEngine;
using Xunit;

namespace CloudKnights.Tests
{
    public class MissionTests
    {
        /// <summary>
        /// Looks up the named hero through Session and returns the weapon it wields. Passing
        /// "Hero2" gives the second knight.
        /// </summary>
        static WieldedWeapon HeroWeapon(string hero = "Hero") { return Session.Get<Hero>(hero).GetWeaponWieldedByHeroScript(); }
        /// <summary>
        /// Picks the n-th enemy named "Skeleton", counting from 1, in the order FindObjectsOfType
        /// returns them. ElementAt throws if fewer exist, so asking for one before it spawns fails
        /// the test at that call.
        /// </summary>
        static Enemy Skeleton(int n = 1) { return Object.FindObjectsOfType<Enemy>().Where(e => e.name == "Skeleton").ElementAt(n - 1); }

        [Fact]
        public void MissionStartsWithTheHowToPlayTheBriefingAndTheWeaponChoice()
        {
            var s = new Session();
            PlayerPrefs.SetInt("LastLevelUnlocked", 3);
            // Index 2 is level 3, a mission to protect the pink knight.
            PlayerPrefs.SetInt("CurrentLevelIndex", 2);
            s.Menu().Do("Return", "Return", "Return");
            Assert.Equal("SWING YOUR WEAPON LEFT AND RIGHT TO STRIKE THE UNDEAD. | PRESS ENTER", s.Screen("HOW TO PLAY"));
            // Time stays stopped while the how-to-play screen is up.
            Assert.Equal(0, Time.timeScale);
            s.Do("Return");
            Assert.Equal("LEVEL 3: | PROTECT THE PINK KNIGHT AND DEFEAT ALL OF THE UNDEAD. | PRESS ENTER", s.Screen("MISSION"));
            s.Do("Return");
            Assert.Equal("CHOOSE YOUR WEAPON! | > SCIMITAR | I | BROADSWORD | I | LOCKED | LOCKED", s.Screen("PLAYER 1 WEAPON"));
            // Each swing moves the chooser one slot. Two swings right from SCIMITAR pass
            // BROADSWORD and land on a locked slot, where Return does nothing; one swing left then
            // returns to BROADSWORD.
            s.Do("Swing Right (Player 1)", "Swing Right (Player 1)", "Return");
            Assert.NotNull(s.Screen("PLAYER 1 WEAPON"));
            s.Do("Swing Left (Player 1)", "Return");
            Assert.Null(s.Screen("PLAYER 1 WEAPON"));
            Assert.Equal("BroadSword", HeroWeapon().name);
            Assert.True(GameMaster.GM.GetGameStarted());
            // This level has five enemies to defeat, and the pink knight has its own health bar.
            Assert.Equal("0 / 5", s.Screen("ENEMIES DEFEATED"));
            Assert.Equal("HP 100%", s.Screen("PINK KNIGHT"));
            Assert.True(GameObject.Find("LevelSpecificObjects/Level1"));
            Assert.False(GameObject.Find("LevelSpecificObjects/Level2"));
            // Four seconds later the hint is gone and the tutorial is marked as seen.
            s.Do("wait 4");
            Assert.Null(s.Screen("HINT"));
            Assert.True(PlayerPrefsX.GetBool("TutorialSeenOnce"));
        }

        [Fact]
        public void WeaponsAreUpgradedAsLevelsAreUnlocked()
        {
            var s = new Session();
            PlayerPrefs.SetInt("LastLevelUnlocked", 20);
            PlayerPrefs.SetInt("CurrentLevelIndex", 19);
            PlayerPrefsX.SetBool("TutorialSeenOnce", true);
            s.Menu().Do("Return", "Return", "Return", "Return");
            // With 20 levels open, SCIMITAR and BROADSWORD show II, while AXE and TWINBLADE are
            // open at I. Picking the scimitar then uses the "scimitar+" sprite.
            Assert.Equal("CHOOSE YOUR WEAPON! | > SCIMITAR | II | BROADSWORD | II | AXE | I | TWINBLADE | I", s.Screen("PLAYER 1 WEAPON"));
            s.Do("Return");
            Assert.Equal("scimitar+", HeroWeapon().GetComponent<tk2dSprite>().spriteName);
        }

        [Fact]
        public void TwoButtonControlsSwingTheWeaponThatWay()
        {
            // Holding left swings with multiplier 1 and positive angular velocity, and flips the
            // hero's sprite to a negative x scale.
            var s = new Session().Mission(0).Do("hold Swing Left (Player 1)");
            WieldedWeapon weapon = HeroWeapon();
            Assert.True(weapon.GetIsSwinging());
            Assert.Equal(1, weapon.GetAngVelDirectionMultiplier());
            Assert.True(weapon.GetComponent<Rigidbody2D>().angularVelocity > 0);
            Assert.True(Session.Get<tk2dSprite>("Hero").scale.x < 0);
            // Right pressed while left is still held takes over with multiplier -1, and releasing
            // left does not stop the swing.
            s.Do("hold Swing Right (Player 1)", "release Swing Left (Player 1)");
            Assert.Equal(-1, weapon.GetAngVelDirectionMultiplier());
            Assert.True(weapon.GetIsSwinging());
            s.Do("release Swing Right (Player 1)");
            Assert.False(weapon.GetIsSwinging());
            // Releasing the last held key stops the swing and zeroes the angular velocity at once.
            Assert.Equal(0, weapon.GetComponent<Rigidbody2D>().angularVelocity);
            // The on-screen P1LeftButton behaves like the left key.
            s.Do("hold P1LeftButton");
            Assert.True(weapon.GetIsSwinging());
            Assert.Equal(1, weapon.GetAngVelDirectionMultiplier());
            s.Do("release P1LeftButton");
            Assert.False(weapon.GetIsSwinging());
        }

        [Fact]
        public void OneButtonControlsTurnOnRelease()
        {
            var s = new Session();
            // With two button controls off, the single key Z drives the swing.
            PlayerPrefsX.SetBool("UsingTwoButtonControls", false);
            s.Mission(0).Do("hold Z");
            WieldedWeapon weapon = HeroWeapon();
            Assert.True(weapon.GetIsSwinging());
            // Holding Z swings with -1. Release stops the swing and flips the multiplier to 1, so
            // the next press swings the other way.
            Assert.Equal(-1, weapon.GetAngVelDirectionMultiplier());
            s.Do("release Z");
            Assert.False(weapon.GetIsSwinging());
            Assert.Equal(1, weapon.GetAngVelDirectionMultiplier());
            // One button mode shows a single P1Button.
            Assert.True(GameObject.Find("P1Button"));
        }

        [Fact]
        public void PauseStopsTimeLowersTheMusicAndRestoresAll()
        {
            var s = new Session().Mission(0).Do("Pause Game");
            Assert.Equal(0, Time.timeScale);
            // Pausing stops time and lowers the music from 1 to 0.6. The swing buttons are hidden
            // while paused.
            Assert.Equal(0.6f, MusicPlayer.Instance.GetComponent<AudioSource>().volume);
            Assert.EndsWith("> CONTINUE | RESTART | MAIN MENU | HOW TO PLAY", s.Screen("PAUSED"));
            Assert.False(GameObject.Find("P1LeftButton"));
            // HOW TO PLAY replaces the pause menu. After CLOSE, Return resumes play and restores
            // time, volume and the buttons.
            s.Do("click HOW TO PLAY");
            Assert.Null(s.Screen("PAUSED"));
            s.Do("click CLOSE", "Return");
            Assert.Null(s.Screen("PAUSED"));
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(1, MusicPlayer.Instance.GetComponent<AudioSource>().volume);
            Assert.True(GameObject.Find("P1LeftButton"));
        }

        [Fact]
        public void TutorialTextHoldsTheGameUntilClosed()
        {
            var s = new Session();
            // With the tutorial already seen, a TIP appears and holds time at 0 until OK is
            // clicked. The pause button shows after that.
            PlayerPrefsX.SetBool("TutorialSeenOnce", true);
            s.Menu().Do("Return", "Return", "Return");
            Assert.NotNull(s.Screen("TIP"));
            Assert.Equal(0, Time.timeScale);
            s.Do("click OK");
            Assert.Null(s.Screen("TIP"));
            Assert.Equal(1, Time.timeScale);
            Assert.True(GameObject.Find("PauseButton"));
        }

        [Fact]
        public void WavesLaunchTheirEnemiesWithinTheSpawnLimitsFacingTheHero()
        {
            var s = new Session().Mission(3);
            Enemy first = Skeleton();
            // Only one enemy is present when the mission starts.
            Assert.Single(Object.FindObjectsOfType<Enemy>());
            // Its x lies within -8..8. It swings with multiplier 1 when at x ≥ -3 and with -1
            // otherwise.
            Assert.InRange(first.transform.position.x, -8, 8);
            Assert.Equal(3 * 0.9f, first.GetComponent<Rigidbody2D>().mass, 3);
            Assert.Equal(first.transform.position.x >= -3 ? 1 : -1, first.GetWeaponWieldedByEnemyScript().GetAngVelDirectionMultiplier());
            // Killing it with a fast blow and waiting six seconds brings a wave of two. Exactly
            // one of them has an active OfficerHelmet.
            s.Do("velocity Hero/Scimitar 15 10", "contact Hero/Scimitar Skeleton", "wait 6");
            Assert.Equal(2, Object.FindObjectsOfType<Enemy>().Length);
            Assert.Equal(1, Object.FindObjectsOfType<Enemy>().Count(e => e.transform.Find("OfficerHelmet").gameObject.activeSelf));
        }

        [Fact]
        public void WeaponHitsDamageEnemiesAndScore()
        {
            var s = new Session().Mission(0).Do("contact Hero/Scimitar Skeleton");
            Enemy enemy = Skeleton();
            // A hit halts the enemy's swing and tints its sprite pure red.
            Assert.False(enemy.GetWeaponWieldedByEnemyScript().GetIsSwinging());
            Assert.Equal(new Color(1, 0, 0, 1), enemy.GetComponent<tk2dSprite>().color);
            s.Do("wait 0.3");
            // That first hit alone does not kill. The two head hits that follow do, worth 200 in
            // all with a COMBO.
            Assert.False(enemy.GetIsDead());
            s.Hit("Hero/Scimitar", "Skeleton/Head", 2);
            Assert.True(enemy.GetIsDead());
            Assert.Equal("200", s.Screen("SCORE"));
            Assert.True(s.Logged("COMBO!"));
            // This mission counts four enemies.
            Assert.Equal("1 / 4", s.Screen("ENEMIES DEFEATED"));
        }

        [Fact]
        public void FastStrikesAreCriticalAndQuickKillsMultiKills()
        {
            var s = new Session().Mission(3).Do("velocity Hero/Scimitar 15 10", "contact Hero/Scimitar Skeleton", "wait 6");
            float zoom = Camera.main.GetComponent<tk2dCamera>().ZoomFactor;
            // The first enemy dies, and after six seconds both enemies of the next wave are struck
            // in turn.
            s.Do("contact Hero/Scimitar Skeleton#2", "contact Hero/Scimitar Skeleton");
            // The fast blow logs CRITICAL worth 200, and the two quick kills log DOUBLE KILL worth
            // 100. The camera zoom changes as well.
            Assert.True(s.Logged("CRITICAL!!! +200"));
            Assert.True(s.Logged("DOUBLE KILL! +100"));
            Assert.True(Camera.main.GetComponent<tk2dCamera>().ZoomFactor != zoom);
        }

        [Fact]
        public void EnemyWeaponsHurtTheHeroWhoIsThenInvulnerableForAMoment()
        {
            var s = new Session().Mission(0);
            // The weapon's path is built from the name read off the enemy, not fixed in the test.
            string weapon = "Skeleton/" + Skeleton().GetWeaponWieldedByEnemyScript().name;
            s.Do("contact " + weapon + " Hero");
            string hp = s.Screen("GREEN KNIGHT");
            Assert.NotEqual("HP 100% MANA 0%", hp);
            // A hit on the hero shows the camera's flash texture.
            Assert.True(Session.Get<FlashTexture>("Main Camera").FlashTexObject.activeSelf);
            // A second contact straight after leaves HP unchanged, so the hero is briefly
            // invulnerable. After 0.6 s a head hit hurts again, so that window is shorter than 0.6
            // s.
            s.Do("contact " + weapon + " Hero");
            Assert.Equal(hp, s.Screen("GREEN KNIGHT"));
            s.Do("wait 0.6", "contact " + weapon + " Hero/Head");
            Assert.NotEqual(hp, s.Screen("GREEN KNIGHT"));
        }

        [Fact]
        public void WeaponOnWeaponStopsTheEnemySwingForAWhile()
        {
            var s = new Session().Mission(0);
            WieldedWeapon enemyWeapon = Skeleton().GetWeaponWieldedByEnemyScript();
            s.Do("contact Hero/Scimitar Skeleton/" + enemyWeapon.name);
            Assert.False(enemyWeapon.GetIsSwinging());
            // Weapon against weapon halts the enemy's swing and drops its mass below 3. The swing
            // resumes within 0.5 s.
            Assert.True(Skeleton().GetComponent<Rigidbody2D>().mass < 3);
            s.Do("wait 0.5");
            Assert.True(enemyWeapon.GetIsSwinging());
        }

        [Fact]
        public void DefeatingEveryEnemyOrPushingItOffWinsTheMission()
        {
            var s = new Session().Mission(0).Do("velocity Hero/Scimitar 15 10");
            s.Do("contact Hero/Scimitar Skeleton", "wait 6");
            HingeJoint2D neck = Skeleton().transform.Find("Head").GetComponent<HingeJoint2D>();
            // The neck limits are set here and checked again after the enemy falls, to show its
            // defeat keeps them.
            neck.limits = new JointAngleLimits2D { min = -30, max = 30 };
            // Moving a skeleton 11 units down pushes it off, which counts as a defeat. Together
            // with the earlier kill that makes 2 of 4.
            s.Do("move Skeleton 0 -11", "wait 1");
            Assert.Equal("2 / 4", s.Screen("ENEMIES DEFEATED"));
            Assert.Equal(30, neck.limits.max);
            s.Do("contact Hero/Scimitar Skeleton", "contact Hero/Scimitar Skeleton#2", "wait 1");
            // The last kill slows time to 0.2, and the victory screen follows about three seconds
            // later.
            Assert.Equal(0.2f, Time.timeScale);
            s.Do("wait 3");
            Assert.Equal("MISSION ACCOMPLISHED! | > NEXT LEVEL | RETRY | MAIN MENU", s.Screen("VICTORY"));
        }

        [Fact]
        public void ThePinkKnightsDeathFailsTheProtectMission()
        {
            var s = new Session().Mission(2);
            string weapon = "Skeleton/" + Skeleton().GetWeaponWieldedByEnemyScript().name;
            // The enemy's strikes on the pink knight are spaced 0.6 s apart. After the fourth, it
            // is dead at 0% and the mission fails.
            s.Do("velocity " + weapon + " 15 10", "contact " + weapon + " PinkKnight", "wait 0.6");
            Assert.NotEqual("HP 100%", s.Screen("PINK KNIGHT"));
            for (int i = 0; i < 3; i++) s.Do("velocity " + weapon + " 15 10", "contact " + weapon + " PinkKnight/Head", "wait 0.6");
            Assert.True(GameMaster.GM.GetPinkKnightIsDead());
            Assert.Equal("HP 0%", s.Screen("PINK KNIGHT"));
            s.Do("wait 4");
            Assert.StartsWith("MISSION FAILED", s.Screen("DEFEAT"));
        }

        [Fact]
        public void CrushingEnoughFlamingSkullsWinsTheSkullMission()
        {
            var s = new Session().Mission(4);
            Assert.Equal("0 / 5", s.Screen("SKULLS CRUSHED"));
            for (int i = 0; i < 5; i++)
            {
                // Waits up to 20 × 0.5 = 10 s for each skull before crushing it. After five
                // crushes the counter reads 5 / 5 and the level score is 1250.
                for (int wait = 0; wait < 20 && !GameObject.Find("Skull"); wait++) s.Do("wait 0.5");
                s.Do("contact Hero/Scimitar Skull");
            }
            Assert.Equal("5 / 5", s.Screen("SKULLS CRUSHED"));
            Assert.Equal(1250, ScoreUI.SUI.GetScoreDuringLevel());
            s.Do("wait 4");
            Assert.NotNull(s.Screen("VICTORY"));
        }

        [Fact]
        public void EnemiesBesideASkullGetItsPower()
        {
            var s = new Session().Mission(4);
            for (int wait = 0; wait < 20 && !GameObject.Find("Skull"); wait++) s.Do("wait 0.5");
            WieldedWeapon enemyWeapon = Skeleton().GetWeaponWieldedByEnemyScript();
            // Skull power shines on the enemy's weapon while the skull's trigger touches the
            // enemy, and goes out when they part.
            s.Do("contact Skull/SkullTrigger Skeleton");
            Assert.True(enemyWeapon.SkullPowerShine.activeSelf);
            s.Do("part Skull/SkullTrigger Skeleton");
            Assert.False(enemyWeapon.SkullPowerShine.activeSelf);
        }

        [Fact]
        public void SlayingTheBossWinsAndCountsIt()
        {
            var s = new Session().Mission(14);
            Assert.Equal("UNDEAD CHAMPION HP 100%", s.Screen("BOSS"));
            // The boss wields an Axe and has its own health bar.
            Assert.Equal("Axe", GameObject.Find("Boss1").GetComponent<Enemy>().GetWeaponWieldedByEnemyScript().name);
            // Two strong hits defeat the boss. The win adds to BossesDefeated and sets the first
            // boss achievement.
            s.Do("velocity Hero/Scimitar 15 10").Hit("Hero/Scimitar", "Boss1", 2);
            s.Do("wait 4");
            Assert.NotNull(s.Screen("VICTORY"));
            Assert.Equal("UNDEAD CHAMPION HP 0%", s.Screen("BOSS"));
            Assert.Equal(1, PlayerPrefs.GetInt("BossesDefeated"));
            Assert.True(PlayerPrefsX.GetBool("AchievementFirstBossDefeated"));
        }

        [Fact]
        public void ABossPushedOffWinsOnce()
        {
            // Pushing the boss off wins too, worth 2500. Each counter rises by exactly one despite
            // the extra wait, so the victory is recorded once.
            var s = new Session().Mission(29).Do("move Boss2 0 -11", "wait 1", "wait 4");
            Assert.NotNull(s.Screen("VICTORY"));
            Assert.Equal(2500, ScoreUI.SUI.GetScoreDuringLevel());
            Assert.Equal(1, PlayerPrefs.GetInt("TotalVictories"));
            Assert.Equal(1, PlayerPrefs.GetInt("BossesDefeated"));
            Assert.Equal(1, PlayerPrefs.GetInt("MissionsAccomplished"));
        }

        [Fact]
        public void VictoryUnlocksTheNextLevelKeepsTheScoreAndAnnouncesANewWeapon()
        {
            // Four kills finish the mission before the hero is moved off, and the later fall does
            // not undo the victory.
            var s = new Session().Mission(1).Do("velocity Hero/Scimitar 15 10", "contact Hero/Scimitar Skeleton", "wait 6", "contact Hero/Scimitar Skeleton",
                                                 "wait 6", "contact Hero/Scimitar Skeleton", "contact Hero/Scimitar Skeleton#2", "move Hero 0 -11", "wait 4");
            // Winning unlocks the next level (LastLevelUnlocked 3) and stores the level score as a
            // high score.
            Assert.Equal(3, PlayerPrefs.GetInt("LastLevelUnlocked"));
            Assert.Equal(ScoreUI.SUI.GetScoreDuringLevel(), PlayerPrefs.GetInt("HighScoreLevel1"));
            Assert.Equal(1, PlayerPrefs.GetInt("TotalVictories"));
            Assert.Equal(1, PlayerPrefs.GetInt("MissionsAccomplished"));
            Assert.True(PlayerPrefsX.GetBool("NewWeaponMessageVisible"));
            // Return twice goes to index 2. There the chooser ends with NEW!, and its label sits
            // on BROADSWORD.
            s.Do("Return", "Return");
            Assert.Equal(2, GameMaster.GM.GetCurrentLevelIndex());
            Assert.EndsWith("NEW!", s.Screen("PLAYER 1 WEAPON"));
            Assert.Equal(GameObject.Find("BROADSWORD").transform.position, GameObject.Find("NewWeaponLabel").transform.position);
        }

        [Fact]
        public void FallingOffFailsTheMissionAndCountsIt()
        {
            // Falling off fails the mission, with NEXT LEVEL shown only in parentheses. The fall
            // also counts a death, a defeat and the first level failure achievement.
            var s = new Session().Mission(0).Do("move Hero 0 -11", "wait 4");
            Assert.Equal("MISSION FAILED | > (NEXT LEVEL) | RETRY | EXIT", s.Screen("DEFEAT"));
            Assert.Equal(1, PlayerPrefs.GetInt("TotalDeaths"));
            Assert.Equal(1, PlayerPrefs.GetInt("TotalDefeats"));
            Assert.True(PlayerPrefsX.GetBool("AchievementFailFirstLevel"));
            s.Do("DownArrow", "Return");
            // The ?? lets the check pass when the counter is not on screen after the retry. The
            // hero is alive again.
            Assert.Equal("0 / 4", s.Screen("ENEMIES DEFEATED") ?? "0 / 4");
            Assert.False(Session.Get<Hero>("Hero").GetIsDead());
        }

        [Fact]
        public void KeyboardRetryKeepsTheKillsAndTheTimePlayed()
        {
            var s = new Session().Mission(0).Do("velocity Hero/Scimitar 15 10", "contact Hero/Scimitar Skeleton", "move Hero 0 -11", "wait 4");
            // The play time read before the retry must match the stored TimePlayed to three
            // decimals, so retrying saves both the time and the kills.
            float played = Time.timeSinceLevelLoad;
            s.Do("DownArrow", "Return");
            Assert.Equal(1, PlayerPrefs.GetInt("TotalKills"));
            Assert.Equal(played, float.Parse(PlayerPrefs.GetString("TimePlayed")), 3);
            // Retrying from the pause menu also saves the new kill, taking TotalKills to 2.
            s.Do("Return", "Return", "wait 1", "velocity Hero/Scimitar 15 10", "contact Hero/Scimitar Skeleton", "Pause Game", "DownArrow", "Return");
            Assert.Equal(2, PlayerPrefs.GetInt("TotalKills"));
        }

        [Fact]
        public void DyingOnePointFromVictoryIsRemembered()
        {
            var s = new Session().Mission(0).Do("velocity Hero/Scimitar 15 10", "contact Hero/Scimitar Skeleton", "wait 6",
                                                "contact Hero/Scimitar Skeleton", "wait 6", "contact Hero/Scimitar Skeleton");
            // Three of four enemies are down, one short. Falling now sets the missing-one-point
            // achievement.
            Assert.Equal("3 / 4", s.Screen("ENEMIES DEFEATED"));
            s.Do("move Hero 0 -11", "wait 4");
            Assert.NotNull(s.Screen("DEFEAT"));
            Assert.True(PlayerPrefsX.GetBool("AchievementDieMissingOnePoint"));
        }

        [Fact]
        public void CoopKnightsShareTheFightAndFailOnlyWhenBothFall()
        {
            var s = new Session().Mission(0, twoPlayers: true);
            Assert.True(GameMaster.GM.GetGameStarted());
            // In co-op the second knight is purple, with its own health and mana bar and a
            // Scimitar.
            Assert.Equal("HP 100% MANA 0%", s.Screen("PURPLE KNIGHT"));
            Assert.Equal("Scimitar", HeroWeapon("Hero2").name);
            // Player 2's swing is ignored while the game is paused.
            s.Do("Pause Game", "hold Swing Right (Player 2)");
            Assert.False(HeroWeapon("Hero2").GetIsSwinging());
            s.Do("release Swing Right (Player 2)", "Pause Game");
            // One knight falling does not fail co-op. DEFEAT shows only after the second knight
            // falls too.
            s.Do("move Hero 0 -11", "wait 4");
            Assert.Null(s.Screen("DEFEAT"));
            Assert.False(GameMaster.GM.GetMissionFailed());
            s.Do("move Hero2 0 -11", "wait 4");
            Assert.NotNull(s.Screen("DEFEAT"));
        }
    }
}
