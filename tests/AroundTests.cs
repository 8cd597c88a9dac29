// Camera, music and sound, the level look, the campaign ending, achievements and the developer aids.
using System.Linq;
using UnityEngine;
using Xunit;

namespace CloudKnights.Tests
{
    public class AroundTests
    {
        static tk2dCamera Zoom { get { return Camera.main.GetComponent<tk2dCamera>(); } }

        [Fact]
        public void CameraFollowsTheHeroWithinTheLevelLimits()
        {
            var s = new Session().Mission(0).Do("move Hero 2 1", "wait 3");
            Vector3 cam = Camera.main.transform.position;
            Assert.Equal(2, cam.x, 1);
            Assert.Equal(2.5, cam.y, 1);
            Assert.Equal(0.8, Zoom.ZoomFactor, 2);
            s.Do("move Hero 20 -5", "wait 3");
            Assert.Equal(4, Camera.main.transform.position.x, 1);
            Assert.Equal(-2, Camera.main.transform.position.y, 1);
            Assert.Equal(4.5, GameObject.Find("ScoreUI").transform.position.y, 2);
            Assert.Equal(2 - 5f * 16 / 9, GameObject.Find("BarsP1").transform.position.x, 2);
        }

        [Fact]
        public void CameraFollowsTheMiddleOfTwoKnightsAndZoomsOutAsTheyPart()
        {
            var s = new Session().Mission(0, twoPlayers: true).Do("move Hero2 13 0", "wait 3");
            Assert.Equal(4, Camera.main.transform.position.x, 1);
            Assert.Equal(0.7, Zoom.ZoomFactor, 2);
            s.Do("move Hero2 1 0", "wait 3");
            Assert.Equal(-1, Camera.main.transform.position.x, 1);
            Assert.Equal(0.8, Zoom.ZoomFactor, 2);
        }

        [Fact]
        public void CameraZoomsToTheLastCharacterAtTheEnd()
        {
            var s = new Session().Mission(0).Do("move Hero 0 -11", "wait 4");
            Assert.True(Zoom.ZoomFactor > 1.2);
        }

        [Fact]
        public void CameraShakesAsHardAsTheBlowAndSettlesBack()
        {
            var s = new Session().Mission(14).Do("wait 2");
            Vector3 origin = Camera.main.transform.position;
            s.Do("velocity Boss1/Axe 15 10", "contact Boss1/Axe Hero");
            float shake = 0;
            for (int frame = 0; frame < 20; frame++)
            {
                s.Do("wait 0.01");
                shake = System.Math.Max(shake, (Camera.main.transform.position - origin).magnitude);
            }
            Assert.True(shake > 0.05f);
            Assert.Equal(0, Camera.main.transform.rotation.z);
        }

        [Fact]
        public void MusicPlaysOnAcrossRestartsDipsOnHitsAndStopsAtTheEnd()
        {
            var s = new Session().Mission(0);
            MusicPlayer player = MusicPlayer.Instance;
            AudioSource music = player.GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            s.Do("contact Skeleton/" + Object.FindObjectOfType<Enemy>().GetWeaponWieldedByEnemyScript().name + " Hero");
            Assert.Equal(0.65f, music.volume);
            Assert.Contains(GameObject.Find("Skeleton/WeaponAudio").GetComponents<AudioSource>(), a => a.timesPlayed > 0);
            s.Do("wait 0.6");
            Assert.Equal(1, music.volume);
            s.Do("Pause Game", "DownArrow", "Return");
            Assert.Same(player, MusicPlayer.Instance);
            Assert.Single(Object.FindObjectsOfType<MusicPlayer>());
            s.Do("Return", "Return", "wait 4", "move Hero 0 -11", "wait 1");
            Assert.Equal(0, music.volume);
            s.Do("wait 3", "Escape");
            Assert.Null(MusicPlayer.Instance);
            Assert.True(Camera.main.GetComponent<AudioSource>().isPlaying);
        }

        [Fact]
        public void LevelLookDarkensWithTheLevelIndex()
        {
            var s = new Session().Mission(35);
            FireLevelObjects look = Object.FindObjectOfType<FireLevelObjects>();
            Assert.True(look.SmokeParticles.enableEmission);
            Assert.False(look.FireParticles.enableEmission);
            Assert.False(look.PeacefulParticles.enableEmission);
            Assert.Equal(0.4f, look.OminousSprites[0].color.a, 2);
            Assert.Equal(Vector3.zero, GameObject.Find("GoldFlowSprite").GetComponent<Rigidbody>().velocity);
            s = new Session().Mission(0);
            look = Object.FindObjectOfType<FireLevelObjects>();
            Assert.True(look.PeacefulParticles.enableEmission);
            Assert.Equal(0, look.OminousSprites[0].color.a);
            Transform cloud = GameObject.Find("Cloud").transform;
            Vector3 scale = cloud.localScale, position = cloud.position;
            s.Do("velocity Hero/Scimitar 15 10", "contact Hero/Scimitar Skeleton");
            Assert.NotEqual(scale.y, cloud.localScale.y);
            Assert.NotEqual(position.x, cloud.position.x);
            StarFlow flow = Object.FindObjectOfType<StarFlow>();
            Assert.Contains(flow.StarFlowParticleSystem, p => p.isPlaying && p.startColor == flow.ScoreColor);
        }

        [Fact]
        public void TheLastLevelEndsWithTheCampaignOutro()
        {
            var s = new Session().Mission(59);
            Assert.Equal("AWOKEN BEAST HP 100%", s.Screen("BOSS"));
            s.Do("velocity Hero/Scimitar 15 10").Hit("Hero/Scimitar", "Boss7", 4).Do("wait 4");
            Assert.Equal("MISSION ACCOMPLISHED! | THE FINAL BATTLE IS WON! SEE THE ENDING", s.Screen("VICTORY"));
            s.Do("click CampaignEndingButton", "wait 0.6");
            Assert.Equal("THE UNDEAD LEGION IS DEFEATED AND THE SKY ISLANDS ARE FREE AGAIN.", s.Screen("CAMPAIGN OUTRO"));
            Assert.Null(MusicPlayer.Instance);
            s.Do("Escape");
            Assert.Equal("CampaignOutro", Application.loadedLevelName);
            s.Do("wait 8");
            Assert.EndsWith("PRESS ESC TO RETURN TO THE MENU", s.Screen("CAMPAIGN OUTRO"));
            s.Do("wait 1");
            Assert.EndsWith("THANK YOU FOR PLAYING!", s.Screen("CAMPAIGN OUTRO"));
            s.Do("Escape");
            Assert.NotNull(s.Screen("MAIN MENU"));
            Assert.True(PlayerPrefsX.GetBool("CampaignOutroAlreadySeen"));
        }

        [Fact]
        public void AchievementsAreUnlockedOnceAndSentWithTheTotals()
        {
            var s = new Session().Menu().Do("click STATS", "click GAME CENTER", "click BACK");
            s.Mission(0).Do("move Hero 0 -11", "wait 4", "DownArrow", "Return", "Return", "Return", "wait 4", "move Hero 0 -11", "wait 4");
            Assert.Single(s.Output, line => line.Contains("ACHIEVEMENT UNLOCKED: FallDownWithFullHealth"));
            Assert.Contains("TotalDeaths=1", Steamworks.SteamUserStats.Stored);
            Assert.Contains("TotalDefeats=1", Steamworks.SteamUserStats.Stored);
            Assert.Contains("FallDownWithFullHealth", Steamworks.SteamUserStats.Stored);
            Assert.Equal("- Campaign - Level 1", Everyplay.Metadata["level"]);
            s.Do("Escape", "Escape", "Escape", "click STATS", "click ACHIEVEMENTS");
            Assert.True(s.Logged("FallDownWithFullHealth 100%"));
            Assert.Equal(2, PlayerPrefs.GetInt("TotalDeaths"));
        }

        [Fact]
        public void DeveloperAidsTweakTheWeaponShowTheFramesAndTiltGravity()
        {
            var s = new Session(developerAids: true).Mission(0).Do("drag WeaponRotationSlider 0.5");
            WieldedWeapon weapon = Session.Get<Hero>("Hero").GetWeaponWieldedByHeroScript();
            Assert.NotEqual(500, weapon.GetRotationForce());
            Assert.Contains("FPS: 60.00 FPS", s.Screen("DEVELOPER AIDS"));
            Vector2 gravity = Physics2D.gravity;
            Rigidbody2D rock = Session.Get<Rigidbody2D>("FloatingRock");
            s.Do("UpArrow");
            Assert.NotEqual(gravity, Physics2D.gravity);
            Vector2 velocity = rock.velocity;
            s.Do("wait 0.1");
            Assert.Equal(-Physics2D.gravity.normalized.x, (rock.velocity - velocity).normalized.x, 3);
            s.Do("click TWEAK");
            Assert.True(GameMaster.GM.GetGameSupposedToBePaused());
            Assert.Equal(500, weapon.GetRotationForce());
            Assert.Contains("WEAPON ROTATION FORCE: 500", s.Screen("DEVELOPER AIDS"));
            gravity = Physics2D.gravity;
            s.Do("UpArrow");
            Assert.NotEqual(gravity, Physics2D.gravity);
        }
    }
}
