// Drives the game through the example, as a player does: the intro, the menus, keys, clicks and contacts.
using System.Collections.Generic;
using System.Linq;
using CloudKnights.Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CloudKnights.Tests
{
    class Session
    {
        public readonly List<string> Output = new List<string>();
        public readonly Game Game;

        public Session(bool developerAids = false) { Game = new Game(Output.Add, null, developerAids); }

        /// <summary>Plays the intro into the main menu.</summary>
        public Session Menu()
        {
            Game.PlayIntro();
            return this;
        }

        public Session Do(params string[] commands)
        {
            // Each command must be accepted by Game.Run; a rejected one fails the test and names
            // the command.
            foreach (string command in commands) Assert.True(Game.Run(command), command);
            return this;
        }

        public string Screen(string title) { return Game.Screen(title); }

        /// <summary>
        /// GameObject.Find returns null when no active object has that name, so this then throws
        /// instead of returning a default.
        /// </summary>
        public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

        /// <summary>The campaign level of that index (0-59) with the tutorial already seen: from the menu
        /// through the level select, the briefing and the weapon choice of each player, to the start.</summary>
        public Session Mission(int index, bool twoPlayers = false)
        {
            // These prefs are written before the intro plays, so the menu and level select open on
            // that level with the tutorial marked as seen.
            PlayerPrefs.SetInt("LastLevelUnlocked", index + 1);
            PlayerPrefs.SetInt("CurrentLevelIndex", index);
            PlayerPrefsX.SetBool("TutorialSeenOnce", true);
            Menu().Do("Return");
            if (twoPlayers) Do("DownArrow");
            Do("Return", "Return", "Return", "Return");
            // A second player adds one more weapon choice.
            if (twoPlayers) Do("Return");
            return Do("wait 4");
        }

        /// <summary>Hits the first active object of that name with the weapon, the given times.</summary>
        public Session Hit(string weapon, string target, int times = 1)
        {
            for (int i = 0; i < times; i++) Do("contact " + weapon + " " + target, "wait 0.3");
            return this;
        }

        public static int Active<T>() where T : Component
        {
            // By default FindObjectsOfType skips inactive objects, so only active ones are
            // counted.
            return Object.FindObjectsOfType<T>().Length;
        }

        public bool Logged(string text) { return Output.Any(line => line.Contains(text)); }
    }
}
