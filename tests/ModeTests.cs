// Containers and pickups, hazards, survival, the duel and the ball game, through the example.
using System.Linq;
using UnityEngine;
using Xunit;

namespace CloudKnights.Tests
{
    public class ModeTests
    {
        /// <summary>
        /// The object names BreakAContainer looks for.
        /// </summary>
        static string[] Containers = { "Barrel", "Box", "Chest" };

        // Waits for a container to be launched and breaks it with the hero's weapon.
        static void BreakAContainer(Session s)
        {
            // Waits up to 20 × 0.5 = 10 s for any container. If none appears, First throws
            // InvalidOperationException and the test fails.
            for (int i = 0; i < 20 && !Containers.Any(c => GameObject.Find(c)); i++) s.Do("wait 0.5");
            string container = Containers.First(c => GameObject.Find(c));
            // Strikes up to three times, 0.2 s apart, and stops once the container is gone.
            for (int i = 0; i < 3 && GameObject.Find(container); i++) s.Do("contact Hero/Scimitar " + container, "wait 0.2");
        }

        [Fact]
        public void BrokenContainersDropPickupsThatHealAndFillMana()
        {
            var s = new Session().Mission(0);
            Assert.True(GameMaster.GM.GetLaunchersEnabled());
            s.Do("contact Skeleton/" + Object.FindObjectOfType<Enemy>().GetWeaponWieldedByEnemyScript().name + " Hero");
            string hurt = s.Screen("GREEN KNIGHT");
            // Breaks up to eight containers until a heart drops, then collects whichever heart
            // exists. The hero's health must differ from the hurt value afterwards.
            for (int i = 0; i < 8 && !GameObject.Find("HeartBig") && !GameObject.Find("HeartSmall"); i++) BreakAContainer(s);
            s.Do("wait 0.2", "contact " + (GameObject.Find("HeartBig") ? "HeartBig" : "HeartSmall") + "/Trigger Hero");
            Assert.NotEqual(hurt, s.Screen("GREEN KNIGHT"));

            WieldedWeapon weapon = Session.Get<Hero>("Hero").GetWeaponWieldedByHeroScript();
            float damage = weapon.GetRotationForce();
            // Collects gems, breaking a container when none lie around, until the weapon's
            // ElectricityParent turns on or 12 tries have passed.
            for (int i = 0; i < 12 && !weapon.transform.Find("ElectricityParent").gameObject.activeSelf; i++)
            {
                if (!GameObject.Find("GemBig") && !GameObject.Find("GemSmall")) BreakAContainer(s);
                string gem = GameObject.Find("GemBig") ? "GemBig" : GameObject.Find("GemSmall") ? "GemSmall" : null;
                if (gem != null) s.Do("wait 0.2", "contact " + gem + "/Trigger Hero");
            }
            Transform electricity = weapon.transform.Find("ElectricityParent");
            Assert.True(electricity.gameObject.activeSelf);
            // While charged, the weapon's rotation force is raised and the electricity turns.
            Assert.True(weapon.GetRotationForce() > damage);
            Quaternion turn = electricity.rotation;
            s.Do("wait 0.2");
            Assert.NotEqual(turn, electricity.rotation);
            // About 2.2 s after charging, the effect is off and the force is back to its earlier
            // value within three decimals.
            s.Do("wait 2");
            Assert.False(weapon.transform.Find("ElectricityParent").gameObject.activeSelf);
            Assert.Equal(damage, weapon.GetRotationForce(), 3);
        }

        [Fact]
        public void FireballsFromLevel31BlastWhatIsNearby()
        {
            var s = new Session().Mission(30);
            Assert.True(GameMaster.GM.GetFireBallsActivated());
            for (int i = 0; i < 20 && !GameObject.Find("FireBall"); i++) s.Do("wait 0.5");
            // The fireball is moved beside the hero and touches the ground, which opens a blast
            // trigger. The trigger hurts the hero and is gone within a second.
            s.Do("move FireBall -3 0.5", "contact FireBall Ground");
            Assert.True(GameObject.Find("FireBall/FireBallTrigger"));
            s.Do("contact FireBall/FireBallTrigger Hero");
            Assert.NotEqual("HP 100% MANA 0%", s.Screen("GREEN KNIGHT"));
            s.Do("wait 1");
            Assert.False(GameObject.Find("FireBall/FireBallTrigger"));
        }

        [Fact]
        public void ArrowsHurtWhatTheyHitAndBreakOnAWeapon()
        {
            var s = new Session().Mission(0);
            // Waits up to 10 s for two active arrows. One hits the hero and is used up, and the
            // other breaks on the hero's weapon.
            for (int i = 0; i < 20 && Session.Active<Arrow>() < 2; i++) s.Do("wait 0.5");
            s.Do("contact Arrow/ArrowHead Hero");
            Assert.NotEqual("HP 100% MANA 0%", s.Screen("GREEN KNIGHT"));
            Assert.Equal(1, Session.Active<Arrow>());
            s.Do("contact Hero/Scimitar Arrow");
            Assert.Equal(0, Session.Active<Arrow>());
        }

        [Fact]
        public void SurvivalEndsWithTheTimeTheKillsAndTheHighScore()
        {
            var s = new Session();
            PlayerPrefsX.SetBool("TutorialSeenOnce", true);
            s.Menu().Do("DownArrow", "Return", "Return", "Return", "Return", "Return", "wait 4");
            // Survival runs with fireballs on.
            Assert.True(GameMaster.GM.GetFireBallsActivated());
            s.Do("velocity Hero/Scimitar 15 10", "contact Hero/Scimitar Skeleton", "wait 3");
            int score = ScoreUI.SUI.GetScoreDuringLevel();
            Assert.True(score >= 100);
            s.Do("move Hero 0 -11", "wait 4");
            // The run lasts 00:08 with one kill. Its score becomes the high score both in
            // PlayerPrefs and in the Steam stat.
            Assert.Equal("YOU SURVIVED FOR: 00:08 | ENEMIES KILLED: 1 | > RESTART | MAIN MENU", s.Screen("SURVIVAL OVER"));
            Assert.Equal(score, PlayerPrefs.GetInt("SurvivalHighScore"));
            Assert.Equal(score, Steamworks.SteamUserStats.GetStat("SurvivalHighScore", out int stored) ? stored : 0);
            // Restart shows the survival briefing again with that high score, and TotalKills keeps
            // the kill.
            s.Do("Return");
            Assert.Null(s.Screen("SURVIVAL OVER"));
            Assert.Equal("SURVIVAL: | SURVIVE AS LONG AS YOU CAN. | PRESS ENTER", s.Screen("MISSION"));
            Assert.Equal("HIGH SCORE: " + score, GameObject.Find("InGameMenu").GetComponent<InGameMenu>().MissionBriefingHighScoreText.text);
            Assert.Equal(1, PlayerPrefs.GetInt("TotalKills"));
            // The second run ends at once with score 0, and the Steam stat keeps the higher first
            // score.
            s.Do("Return", "Return", "wait 1", "move Hero 0 -11", "wait 4");
            Assert.StartsWith("YOU SURVIVED FOR: 00:0", s.Screen("SURVIVAL OVER"));
            Assert.Equal(0, ScoreUI.SUI.GetScoreDuringLevel());
            Assert.Equal(score, Steamworks.SteamUserStats.GetStat("SurvivalHighScore", out stored) ? stored : 0);
        }

        [Fact]
        public void SurvivalWavesGoOnWhileTheLevelDarkens()
        {
            var s = new Session();
            PlayerPrefsX.SetBool("TutorialSeenOnce", true);
            s.Menu().Do("DownArrow", "Return", "Return", "Return", "Return", "Return", "wait 4");
            FireLevelObjects look = Object.FindObjectOfType<FireLevelObjects>();
            Assert.True(look.PeacefulParticles.enableEmission);
            s.Do("velocity Hero/Scimitar 15 10");
            for (int wave = 0; wave < 5; wave++)
            {
                // Each pass strikes every active skeleton by number, then waits six seconds for
                // the next wave. After five passes, at least six kills are counted and enemies
                // remain.
                for (int i = 0; i < Session.Active<Enemy>(); i++) s.Do("contact Hero/Scimitar Skeleton#" + (i + 1));
                s.Do("wait 6");
            }
            Assert.True(Session.Active<Enemy>() > 0);
            Assert.True(GameMaster.GM.GetKillsDuringLevel() >= 6);
            // Two more minutes switch the level from peaceful particles to smoke.
            s.Do("wait 120");
            Assert.True(look.SmokeParticles.enableEmission);
            Assert.False(look.PeacefulParticles.enableEmission);
        }

        // The duel against a friend: one hit with head shots on, the round goes to green, three rounds win the duel.
        [Fact]
        public void DuelRoundsGiveStarsUntilAKnightWins()
        {
            var s = new Session();
            PlayerPrefsX.SetBool("TutorialSeenOnce", true);
            s.Menu().Do("DownArrow", "Return", "DownArrow", "Return", "click OPTIONS", "click ONE HEAD SHOT KILLS",
                                             "click START DUEL", "Return", "click ReadyButtonP1", "click ReadyButtonP2");
            Assert.True(GameMaster.GM.GetGameStarted());
            WieldedWeapon green = Session.Get<Hero>("Hero").GetWeaponWieldedByHeroScript(), purple = Session.Get<Hero>("Hero2").GetWeaponWieldedByHeroScript();
            // A blow on purple's weapon stops its spin.
            s.Do("contact Hero/" + green.name + " Hero2/" + purple.name);
            Assert.Equal(0, purple.GetComponent<Rigidbody2D>().angularVelocity);
            for (int round = 1; round <= 3; round++)
            {
                if (round > 1) s.Do("click ReadyButtonP1", "click ReadyButtonP2");
                // The name of green's weapon is read again at the start of each round.
                string weapon = "Hero/" + Session.Get<Hero>("Hero").GetWeaponWieldedByHeroScript().name;
                s.Do("contact " + weapon + " Hero2/Head", "wait 2");
                // VSScoreP1 counts green's rounds, from 1 up to 3. The 3-0 result ends the duel
                // and sets AchievementVSWin3To0.
                Assert.Equal(round, PlayerPrefs.GetInt("VSScoreP1"));
            }
            s.Do("wait 4");
            Assert.Equal("GREEN KNIGHT WINS THE DUEL! | > RESTART | MAIN MENU", s.Screen("DUEL OVER"));
            Assert.True(PlayerPrefsX.GetBool("AchievementVSWin3To0"));
        }

        [Fact]
        public void TheComputerSwingsTowardPlayerOne()
        {
            var s = new Session();
            PlayerPrefsX.SetBool("TutorialSeenOnce", true);
            // START VS COMPUTER is reached with keys, and only player one's ready button is
            // clicked.
            s.Menu().Do("DownArrow", "Return", "DownArrow", "Return", "Return", "Return", "click ReadyButtonP1");
            Assert.True(GameMaster.GM.GetGameStarted());
            WieldedWeapon cpu = Session.Get<Hero>("Hero2").GetWeaponWieldedByHeroScript();
            Assert.True(cpu.GetIsSwinging());
            // The computer swings with multiplier 1 toward player one. Once the hero moves 6 units
            // right, the multiplier turns to -1.
            Assert.Equal(1, cpu.GetAngVelDirectionMultiplier());
            s.Do("move Hero 6 0", "wait 0.1");
            Assert.Equal(-1, cpu.GetAngVelDirectionMultiplier());
        }

        [Fact]
        public void BallGameLaunchesTheBallAndScoresASide()
        {
            var s = new Session();
            PlayerPrefsX.SetBool("TutorialSeenOnce", true);
            s.Menu().Do("DownArrow", "Return", "click BALL GAME", "DownArrow", "Return");
            // The ball game runs in "2p" mode with a bare briefing.
            Assert.Equal("2p", PlayerPrefs.GetString("GameMode"));
            Assert.True(GameMaster.GM.GetBallGameModeOn());
            Assert.Equal("LEVEL 1: | PRESS ENTER", s.Screen("MISSION"));
            s.Do("Return", "Return", "Return", "wait 5");
            // The camera zooms to about 0.75 and no enemies spawn. Moving the ball 4 right and 3
            // down scores for green, and no engine errors are logged.
            Assert.Equal(0.75f, Camera.main.GetComponent<tk2dCamera>().ZoomFactor, 1);
            Assert.Equal(0, Session.Active<Enemy>());
            s.Do("move Ball 4 -3");
            Assert.True(s.Logged("GREEN SCORES!"));
            Assert.Empty(UnityEngine.Engine.Errors);
        }
    }
}
