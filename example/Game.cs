// The engine's part: registers the four scenes in build order, loads the intro, runs frames, takes the
// player's commands (keys, buttons, clicks, waits and the contacts of the physics that is not simulated)
// and tells what the player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace CloudKnights.Example
{
    public class Game
    {
        public static readonly string[] Buttons = { "Swing Left (Player 1)", "Swing Right (Player 1)", "Swing Left (Player 2)", "Swing Right (Player 2)", "Pause Game" };

        /// <summary>
        /// Receives every printed line, including engine log messages wrapped in parentheses.
        /// </summary>
        readonly Action<string> print;
        /// <summary>
        /// The last view printed; Show compares against it so an unchanged screen is not printed
        /// twice.
        /// </summary>
        string shown = "";

        /// <summary>Starts the player: PlayerPrefs in the given file (none: empty, in memory), the intro loaded.</summary>
        public Game(Action<string> print, string prefsFile = null, bool developerAids = false)
        {
            this.print = print;
            // The engine is reset before prefs and scenes are set up. Registration order gives
            // IntroScene index 0 and CampaignOutro index 3.
            Engine.Reset();
            PlayerPrefs.UseFile(prefsFile);
            GamePlayLevels.DeveloperAids = developerAids;
            Engine.AddScene("IntroScene", MenuScenes.Intro);
            Engine.AddScene("MainMenu", MenuScenes.MainMenu);
            Engine.AddScene("GamePlayLevels", GamePlayLevels.Build);
            Engine.AddScene("CampaignOutro", MenuScenes.CampaignOutro);
            Engine.Logged += message => print("  (" + message + ")");
            Engine.LoadScene(0);
            Show();
        }

        public bool Quit { get { return Engine.QuitRequested; } }

        /// <summary>Lets the intro play until it moves on to the menu.</summary>
        public void PlayIntro()
        {
            // Runs at most 600 frames, stopping once the scene index leaves 0 or a quit is
            // requested. The extra Step lets the newly loaded scene start.
            for (int i = 0; i < 600 && Engine.SceneIndex == 0 && !Quit; i++) Engine.Step();
            Step();
            Show();
        }

        /// <summary>Runs one command; false when it is not understood.</summary>
        public bool Run(string line)
        {
            string command = line.Trim();
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || command.StartsWith("#")) return true;
            string verb = words[0].ToLowerInvariant(), rest = command.Substring(words[0].Length).Trim();

            // The checks run in this order and the first match wins. A command naming a KeyCode is
            // pressed for one frame and released on the next. The digit test is needed because
            // Enum.TryParse also accepts numeric strings such as "5".
            if (Enum.TryParse(command, out KeyCode key) && !char.IsDigit(command[0])) { Input.SetKey(key, true); Step(); Input.SetKey(key, false); Step(); }
            else if (Buttons.Contains(command)) { Input.SetButton(command, true); Step(); Input.SetButton(command, false); Step(); }
            else if ((verb == "hold" || verb == "release") && Enum.TryParse(rest, out KeyCode held)) { Input.SetKey(held, verb == "hold"); Step(); Step(); }
            else if ((verb == "hold" || verb == "release") && Buttons.Contains(rest)) { Input.SetButton(rest, verb == "hold"); Step(); Step(); }
            else if (verb == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Engine.Run(seconds);
            else if (verb == "click" && Find(rest)?.GetComponent<OnScreenButton>() is OnScreenButton button) Click(button.Click);
            else if (verb == "hold" && Find(rest)?.GetComponent<OnScreenButton>() is OnScreenButton pressed) Click(pressed.Click);
            else if (verb == "release" && Find(rest)?.GetComponent<OnScreenButton>() is OnScreenButton released) Click(released.Release);
            else if ((verb == "contact" || verb == "part") && words.Length == 3 && Find(words[1]) is GameObject a && Find(words[2]) is GameObject b)
            {
                // The contact point is the midpoint of the two positions: objects at (0, 0) and
                // (2, 4) touch at (1, 2). part reports them separating instead.
                Engine.Contact(a.GetComponent<Collider2D>(), b.GetComponent<Collider2D>(), (a.transform.position + b.transform.position) / 2, verb == "part");
                Step();
            }
            else if (verb == "move" && words.Length == 4 && Find(words[1]) is GameObject moved && TryNumber(words[2], out float x) && TryNumber(words[3], out float y))
            {
                moved.transform.position = new Vector3(x, y, moved.transform.position.z);
                Step();
            }
            else if (verb == "velocity" && words.Length == 4 && Find(words[1])?.GetComponent<Rigidbody2D>() is Rigidbody2D body && TryNumber(words[2], out float vx) && TryNumber(words[3], out float vy))
            {
                body.velocity = new Vector2(vx, vy);
                Step();
            }
            else if (verb == "drag" && words.Length == 3 && Find(words[1])?.GetComponent<tk2dUIScrollbar>() is tk2dUIScrollbar slider && TryNumber(words[2], out float value))
            {
                slider.Value = value;
                Step();
            }
            else
            {
                print("? " + command + " (not understood, or nothing of that name on screen)");
                return false;
            }
            Show();
            return true;
        }

        static bool TryNumber(string s, out float f) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f); }

        // The first active object of that name; a path such as Hero/Scimitar names a child, Skeleton#2 the second one.
        static GameObject Find(string name)
        {
            string[] parts = name.Split('#');
            // "Skeleton#2" skips one match and takes the second active object with that exact
            // name; a count past the matches gives null.
            if (parts.Length == 2 && int.TryParse(parts[1], out int n))
                return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == parts[0]).Skip(n - 1).FirstOrDefault();
            GameObject go = GameObject.Find(name);
            // Unity's bool test turns a missing object into a plain null, so the ?. and is
            // patterns in Run, which bypass Unity's equality operator, see it as absent.
            return go ? go : null;
        }

        void Click(Action handler)
        {
            try { handler(); }
            catch (TargetInvocationException e) { Engine.Errors.Add(e.InnerException); print("  (Exception: " + e.InnerException.Message + ")"); }
            Step();
            Step();
        }

        // A frame, and one more after a scene load so that the new scene has started.
        static void Step()
        {
            int loads = Engine.SceneLoads;
            Engine.Step();
            // A change in Engine.SceneLoads means this frame loaded a scene.
            if (Engine.SceneLoads != loads) Engine.Step();
        }

        void Show()
        {
            string view = View();
            if (view != shown) print(view);
            shown = view;
        }

        /// <summary>What the player sees: the scene, then each open screen with its texts.</summary>
        public string View()
        {
            var lines = new List<string> { "== " + Engine.SceneName + (Quit ? " (quit)" : "") };
            foreach (ScreenView screen in UnityEngine.Object.FindObjectsOfType<ScreenView>())
            {
                // A screen with a Summary prints that; otherwise its texts are joined by " | ". A
                // screen with empty content is left out.
                string content = screen.Summary != null ? screen.Summary() : string.Join(" | ", Texts(screen.gameObject));
                if (!string.IsNullOrEmpty(content)) lines.Add("[" + screen.Title + "] " + content);
            }
            // Lists the game pieces with name, " dead" for a dead hero or enemy, and the weapon
            // either one wields. Positions have one decimal, so x 2.0 and y -1.46 print as (2,
            // -1.5).
            string field = string.Join(" | ", UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
                .Where(m => m is Hero || m is Enemy || m is PinkKnight || m is Breakable || m is Collectable || m is FireBall || m is Arrow)
                .Select(m => m.name + ((m as Enemy)?.GetIsDead() == true || (m as Hero)?.GetIsDead() == true ? " dead" : "")
                                    + (((m as Enemy)?.GetWeaponWieldedByEnemyScript() ?? (m as Hero)?.GetWeaponWieldedByHeroScript()) is WieldedWeapon w ? " with " + w.name : "") + " (" + m.transform.position.x.ToString("0.#", CultureInfo.InvariantCulture) + ", "
                                          + m.transform.position.y.ToString("0.#", CultureInfo.InvariantCulture) + ")"));
            if (field != "") lines.Add("[FIELD] " + field);
            return string.Join(Environment.NewLine, lines);
        }

        /// <summary>The lines of the open screen with that title, or null when it is not open.</summary>
        public string Screen(string title)
        {
            // Strips the brackets and the following space, title length plus 3 characters:
            // "[STATS] XP: 10" gives "XP: 10".
            return View().Split(Environment.NewLine).Where(l => l.StartsWith("[" + title + "] ")).Select(l => l.Substring(title.Length + 3)).FirstOrDefault();
        }

        static IEnumerable<string> Texts(GameObject screen)
        {
            GameObject selected = Selected(screen);
            var texts = new List<string>();
            Collect(screen, screen, selected, texts);
            return texts;
        }

        static void Collect(GameObject go, GameObject screen, GameObject selected, List<string> texts)
        {
            // Inactive branches are skipped, and so is any nested object with its own ScreenView,
            // since that prints as a screen of its own.
            if (!go.activeInHierarchy || (go != screen && go.GetComponent<ScreenView>() != null)) return;
            tk2dTextMesh mesh = go.GetComponent<tk2dTextMesh>();
            if (mesh != null && mesh.text != "" && go.name != "OptionMarker")
            {
                string text = mesh.text.Replace("\n", " ");
                // A Value object right after its label is joined onto it, so MUSIC and ON print as
                // "MUSIC: ON". The selected option gets a leading "> ".
                if (go.name.EndsWith("Value") && texts.Count > 0) texts[texts.Count - 1] += ": " + text;
                else texts.Add(go == selected ? "> " + text : text);
            }
            foreach (Transform child in go.transform) Collect(child.gameObject, screen, selected, texts);
        }

        // The option that a keyboard menu's marker points at (the scripts' OptionMarker and MenuOptions).
        static GameObject Selected(GameObject screen)
        {
            foreach (MonoBehaviour menu in screen.GetComponentsInChildren<MonoBehaviour>())
            {
                // The first MonoBehaviour found with a public OptionMarker field holding an active
                // object, plus a MenuOptions array, decides.
                if (!(menu.GetType().GetField("OptionMarker")?.GetValue(menu) is GameObject marker) || !marker.activeInHierarchy) continue;
                if (!(menu.GetType().GetField("MenuOptions")?.GetValue(menu) is GameObject[] options)) continue;
                Vector3 m = marker.transform.position;
                // Vertical distance weighs 1000 times more than horizontal, so the marker's row
                // wins. With the marker at (-3, 2), an option at (0, 2) scores 3 and one at (0, 1)
                // scores 1003.
                return options.Where(o => o != null).OrderBy(o => Math.Abs(o.transform.position.y - m.y) * 1000 + Math.Abs(o.transform.position.x - m.x)).FirstOrDefault();
            }
            return null;
        }
    }
}
