// The scenes around the missions, built in code as the Unity scenes would hold them: the intro, the main menu
// and the campaign outro.
using System.Linq;
using UnityEngine;
using static CloudKnights.Example.Build;

namespace CloudKnights.Example
{
    static class MenuScenes
    {
        static readonly Color ActiveColor = new Color(0.4f, 1f, 0.4f), InactiveColor = new Color(0.5f, 0.5f, 0.5f);

        public static void Intro()
        {
            MainCamera();
            GameObject intro = Obj("Intro");
            intro.Add<IntroScene>();
            Screen(intro, "CLOUD KNIGHTS");
            Text("Studio", intro, "A PHYSICS SWORD FIGHTING GAME");
        }

        static GameObject MainCamera()
        {
            GameObject cam = Obj("Main Camera", tag: "MainCamera");
            // At z -10 it sits in front of the z 0 plane where Obj puts everything.
            cam.transform.localPosition = new Vector3(0, 0, -10);
            cam.Add<Camera>();
            cam.Add<tk2dCamera>();
            return cam;
        }

        // A keyboard menu of the PC build: the script, its sound, its marker and its options, one under the other.
        // Where MainMenu has PC*MarkOption* handlers for the menu, pointing at an option (clicking it) marks it.
        static T Menu<T>(GameObject folder, MainMenu mainMenu, string markHandler, params string[] options) where T : MonoBehaviour, new()
        {
            // Options stack one unit apart downward from y 2, and the marker starts beside the
            // first at (-3, 2). With a markHandler each option is a button calling markHandler
            // plus its index from 0: PLAY calls PCMainMenuMarkOption0 and EXIT calls
            // PCMainMenuMarkOption3. With null the options are plain texts.
            T menu = folder.Add<T>();
            Sound(folder);
            GameObject marker = Text("OptionMarker", folder, ">", -3, 2).gameObject;
            GameObject[] items = options.Select((o, i) => markHandler == null ? Text(o, folder, o, 0, 2 - i).gameObject
                                                                              : Button(o, folder, o, mainMenu, markHandler + i, 0, 2 - i)).ToArray();
            // Reflection is needed because T is generic. OptionMarker and MenuOptions must be
            // public fields of T, while MainMenuScript is set only where T has it. Game.Selected
            // reads the same two fields.
            typeof(T).GetField("OptionMarker").SetValue(menu, marker);
            typeof(T).GetField("MenuOptions").SetValue(menu, items);
            typeof(T).GetField("MainMenuScript")?.SetValue(menu, mainMenu);
            return menu;
        }

        public static void MainMenu()
        {
            Obj("LevelArraysInfo").Add<LevelArraysInfo>();
            GameObject cam = MainCamera();
            Sound(cam);
            // MainMenu and its sound live on the camera, and every folder below is handed to its
            // fields.
            MainMenu main = cam.Add<MainMenu>();
            main.SwitchActiveColor1 = main.SwitchActiveColor2 = ActiveColor;
            main.SwitchInactiveColor1 = main.SwitchInactiveColor2 = InactiveColor;
            Obj("Steam").Add<SteamScript>();

            GameObject mainFolder = Obj("MainMenuFolderPC");
            Screen(mainFolder, "MAIN MENU");
            main.MenuPCMainScript = Menu<MenuPCMain>(mainFolder, main, "PCMainMenuMarkOption", "PLAY", "CHALLENGES", "SETTINGS", "EXIT");
            Button("STATS", mainFolder, "STATS", main, "Info", 6, -3);
            main.MainMenuFolderPC = mainFolder;
            // The iOS Lite and Android folders are empty objects; only the PC folders have
            // content.
            main.MainMenuFolderiOSLite = Obj("MainMenuFolderiOSLite");
            main.MainMenuFolderAndroid = Obj("MainMenuFolderAndroid");

            GameObject settings = Obj("SettingsMenuFolderPC");
            Screen(settings, "SETTINGS");
            main.MenuPCSettingsScript = Menu<MenuPCSettings>(settings, main, "PCSettingsMenuMarkOption", "MUSIC", "SOUND FX", "BACK");
            // Menu names each option object after its text, which is how these value labels find
            // their option.
            main.MusicOnOffButtonPC = Value(settings.transform.Find("MUSIC").gameObject, "ON");
            main.SoundFXOnOffButtonPC = Value(settings.transform.Find("SOUND FX").gameObject, "ON");
            // Button returns the object itself, so the ON or OFF value becomes its child and
            // prints joined to it.
            main.TwoButtonControlsOnOffButton = Value(Button("TWO BUTTON CONTROLS", settings, "TWO BUTTON CONTROLS", main, "SwitchTwoButtonControls", 0, -2), "ON");
            main.OneHandedControlsOffLeftRightPC = Value(Button("ONE HAND CONTROLS", settings, "ONE HAND CONTROLS", main, "SwitchOneHandControls", 0, -3), "OFF");
            main.SettingsMenuFolderPC = settings;

            main.LevelSelectFolderPC = LevelSelect(main);

            GameObject info = Obj("InfoFolder");
            Screen(info, "STATS");
            StatsMenu stats = info.Add<StatsMenu>();
            // The stat values start empty, and Collect skips empty texts, so each stat prints as
            // its bare label until the value is filled.
            stats.XPText = Value(Text("XP", info, "XP", 0, 3).gameObject, "");
            stats.KillsText = Value(Text("KILLS", info, "KILLS", 0, 2).gameObject, "");
            stats.DeathsText = Value(Text("DEATHS", info, "DEATHS", 0, 1).gameObject, "");
            stats.VictoriesText = Value(Text("VICTORIES", info, "VICTORIES", 0, 0).gameObject, "");
            stats.DefeatsText = Value(Text("DEFEATS", info, "DEFEATS", 0, -1).gameObject, "");
            stats.TimePlayedText = Value(Text("TIME PLAYED", info, "TIME PLAYED", 0, -2).gameObject, "");
            // Each pair is a label and the MainMenu method its button calls. The 11 buttons stack
            // at x 10, from y 3 down to -7.
            string[][] links = {
                new[] { "UNLOCK ALL LEVELS", "UnlockAllAvailableLevels" }, new[] { "DELETE SAVED DATA", "DeletePlayerPrefsData" },
                new[] { "GAME CENTER", "ConnectToGameCenter" }, new[] { "ACHIEVEMENTS", "ShowAchievementsOnGameCenter" },
                new[] { "LEADERBOARDS", "ShowLeaderBoardsOnGameCenter" }, new[] { "EVERYPLAY", "ShowEveryplay" },
                new[] { "FACEBOOK", "OpenFaceBookPage" }, new[] { "TWITTER", "OpenTwitterPage" },
                new[] { "WEB PAGE", "OpenTalvalorWebPage" }, new[] { "FULL VERSION", "OpenFullVersionInAppStore" }, new[] { "BACK", "MainOpen" } };
            for (int i = 0; i < links.Length; i++) Button(links[i][0], info, links[i][0], main, links[i][1], 10, 3 - i);
            main.InfoFolder = info;

            GameObject duel = Obj("DuelFolder");
            Screen(duel, "DUEL OPTIONS");
            // The duel settings show their starting values: OFF, OFF, OFF and 3.
            main.RandomizeWeaponsButton = Value(Button("RANDOMIZE WEAPONS", duel, "RANDOMIZE WEAPONS", main, "SwitchRandomizeWeapons", 0, 2), "OFF");
            main.CollectableLootButton = Value(Button("COLLECTABLE LOOT", duel, "COLLECTABLE LOOT", main, "SwitchCollectableLootOn", 0, 1), "OFF");
            main.OneHeadShotKillsButton = Value(Button("ONE HEAD SHOT KILLS", duel, "ONE HEAD SHOT KILLS", main, "SwitchOneHeadShotKillsOn", 0, 0), "OFF");
            main.PointsNeededToWinButton = Value(Button("POINTS TO WIN", duel, "POINTS TO WIN", main, "SwitchPointsNeededToWin", 0, -1), "3");
            Button("START DUEL", duel, "START DUEL", main, "StartVSGame", 0, -2);
            Button("START VS COMPUTER", duel, "START VS COMPUTER", main, "StartVSGameSinglePlayer", 0, -3);
            Button("BACK", duel, "BACK", main, "PlayersMenuVSOpen", 0, -4);
            main.DuelFolder = duel;

            GameObject players = Obj("PlayersMenuFolderPC");
            Screen(players, "CAMPAIGN");
            main.MenuPCPlayersScript = Menu<MenuPCPlayers>(players, main, "PCPlayersMenuMarkOption", "1 PLAYER", "2 PLAYERS", "BACK");
            // The co-op button gets no target at first because its handler is on the
            // TwoPlayerMenuButton added next. The target is set once that exists, and
            // TwoPlayerSwitch is called on it.
            GameObject coop = Button("CO-OP", players, "CO-OP", null, "TwoPlayerSwitch", 6, -2);
            TwoPlayerMenuButton coopSwitch = coop.Add<TwoPlayerMenuButton>();
            coop.GetComponent<OnScreenButton>().Target = coopSwitch;
            coopSwitch.MainMenuScript = main;
            coopSwitch.SecondPlayerEnabledSprite = Text("SecondPlayerEnabled", coop, "PLAYER 2 JOINS", 4, 0).gameObject;
            main.PlayersMenuFolderPC = players;

            GameObject vs = Obj("PlayersMenuVSFolderPC");
            Screen(vs, "DUEL");
            main.MenuPCPlayersVSScript = Menu<MenuPCPlayersVS>(vs, main, "PCPlayersVSMenuMarkOption", "VS COMPUTER", "2 PLAYERS", "BACK");
            Button("OPTIONS", vs, "OPTIONS", main, "Duel", 6, -2);
            main.PlayersMenuVSFolderPC = vs;

            GameObject survival = Obj("PlayersMenuSurvivalFolderPC");
            Screen(survival, "SURVIVAL");
            main.MenuPCPlayersSurvivalScript = Menu<MenuPCPlayersSurvival>(survival, main, "PCPlayersSurvivalMenuMarkOption", "1 PLAYER", "2 PLAYERS", "BACK");
            main.PlayersMenuSurvivalFolderPC = survival;

            GameObject ball = Obj("PlayersMenuBallGameFolderPC");
            Screen(ball, "BALL GAME");
            // The ball game and challenges menus get no mark handler, so only the keyboard reaches
            // their options; the extra buttons beside them can be clicked.
            Menu<MenuPCPlayersBallGame>(ball, main, null, "1 PLAYER", "2 PLAYERS", "BACK");
            main.PlayersMenuBallGameFolderPC = ball;

            GameObject challenges = Obj("ChallengesMenuFolderPC");
            Screen(challenges, "CHALLENGES");
            Menu<MenuPCChallenges>(challenges, main, null, "SURVIVAL", "DUEL", "BACK");
            Button("BALL GAME", challenges, "BALL GAME", main, "PlayersMenuBallGameOpen", 6, -2);
            main.ChallengesMenuFolderPC = challenges;

            // The loading screen starts inactive, so it stays out of the printed view until it is
            // activated.
            GameObject loading = Obj("LevelLoadingScreen", active: false);
            Screen(loading, "LOADING");
            Text("LoadingText", loading, "LOADING...");
            // StartBoneAnimSlide's AnimOneBone gets the Animator on a LoadingKnight child of the
            // loading screen.
            loading.Add<StartBoneAnimSlide>().AnimOneBone = Obj("LoadingKnight", loading).Add<Animator>();
            main.LevelLoadingScreen = loading;
            main.NotInLevelSelect = Obj("NotInLevelSelect");
        }

        // The level select: 60 level buttons on 4 pages of 3 rows of 5, and the world map of the 12 islands.
        static GameObject LevelSelect(MainMenu main)
        {
            GameObject folder = Obj("LevelSelectFolderPC");
            LevelSelectMenu menu = folder.Add<LevelSelectMenu>();
            folder.Add<MenuPCLevelSelect>().MainMenuScript = main;
            Sound(folder);
            Button("BACK", folder, "BACK", main, "PlayersMenuOpen", 0, -13);

            GameObject area = Obj("ScrollableArea", folder);
            menu.Scrollable = area.Add<tk2dUIScrollableArea>();
            menu.ScrollableContent = Obj("Content", area);
            menu.LevelButtonsParent = Obj("LevelButtons", menu.ScrollableContent);
            menu.LevelButtonsArray = new LevelButton[60];
            float[] rows = { -4, -7.5f, -11 };
            for (int i = 0; i < 60; i++)
            {
                // Level index i goes on page i / 15 (pages 20 apart), column i % 5 (columns 3
                // apart) and row (i % 15) / 5. Level 1 lands at (-6, -4), level 8 (i 7) at (0,
                // -7.5) and level 23 (i 22) at (20, -7.5).
                GameObject b = Obj((i + 1).ToString(), menu.LevelButtonsParent, (i / 15) * 20 - 6 + (i % 5) * 3, rows[(i % 15) / 5]);
                menu.LevelButtonsArray[i] = b.Add<LevelButton>();
                // Clicking a level calls SelectThisLevel on its LevelButton. The Lock and
                // MissionTextMesh children are looked up by name in the summary.
                OnScreenButton click = b.Add<OnScreenButton>();
                click.Target = menu.LevelButtonsArray[i];
                click.Method = "SelectThisLevel";
                Sprite<tk2dSprite>("Lock", b);
                Text("MissionTextMesh", b, "");
            }
            menu.LevelHighLight = Sprite<tk2dSprite>("LevelHighLight", menu.ScrollableContent).gameObject;
            menu.MissionTypeGraphicsScript = Obj("MissionTypeGraphics", folder).Add<MissionTypeGraphics>();
            Screen(folder, "LEVEL SELECT", () =>
            {
                // The chosen level is the button at the highlight's position. With none, the
                // summary is empty and View leaves the screen out.
                LevelButton chosen = menu.LevelButtonsArray.FirstOrDefault(b => b.transform.position == menu.LevelHighLight.transform.position);
                if (chosen == null) return "";
                // A level counts as open when its Lock child is not active itself.
                int open = menu.LevelButtonsArray.Count(b => !b.transform.Find("Lock").gameObject.activeSelf);
                return "LEVEL " + chosen.name + ": " + chosen.transform.Find("MissionTextMesh").GetComponent<tk2dTextMesh>().text
                    + " | LEVELS OPEN: " + open + " OF 60";
            });

            GameObject map = Obj("WorldMap", folder);
            WorldMap world = map.Add<WorldMap>();
            world.LevelMarker = Sprite<tk2dSprite>("LevelMarker", map).gameObject;
            world.ChosenLevelText = Text("ChosenLevelText", map, "CHOOSE AN ISLAND", 0, 6);
            world.MissionStars = Enumerable.Range(1, 5).Select(i => Obj("MissionStar" + i, map, i, 5, active: false)).ToArray();
            // One * is printed for each active mission star, so three active stars follow the
            // chosen text with ***.
            Screen(map, "WORLD MAP", () => world.ChosenLevelText.text + " " + new string('*', world.MissionStars.Count(s => s.activeSelf)));
            GameObject islands = Obj("WorldMapButtons", folder);
            for (int level = 1; level <= 12; level++)
            {
                // Islands 1 to 12 sit in a row at y 8, from x -11 to 11, two units apart. Each
                // gets the same mission types and five Star children.
                GameObject b = Obj(level.ToString(), islands, level * 2 - 13, 8);
                MenuLevelButton island = b.Add<MenuLevelButton>();
                island.WorldMapScript = world;
                island.MissionTypes = new[] { 1, 1, 2, 1, 3 };
                island.MissionStars = Enumerable.Range(1, 5).Select(i => Obj("Star" + i, b)).ToArray();
                OnScreenButton click = b.Add<OnScreenButton>();
                click.Target = island;
                click.Method = "ChooseThisLevel";
            }
            return folder;
        }

        public static void CampaignOutro()
        {
            MainCamera();
            GameObject outro = Obj("CampaignOutro");
            Screen(outro, "CAMPAIGN OUTRO");
            CampaignOutro script = outro.Add<CampaignOutro>();
            // Only the first two parts' text meshes go to the script; the third and fourth texts
            // are plain children of their parts.
            script.FirstToAppear = Obj("FirstPart", outro);
            script.FirstTextMesh = Text("FirstText", script.FirstToAppear, "THE UNDEAD LEGION IS DEFEATED AND THE SKY ISLANDS ARE FREE AGAIN.");
            script.SecondToAppear = Obj("SecondPart", outro);
            script.SecondTextMesh = Text("SecondText", script.SecondToAppear, "THE KNIGHTS RETURN HOME AS HEROES.");
            script.ThirdToAppear = Obj("ThirdPart", outro);
            Text("ThirdText", script.ThirdToAppear, "PRESS ESC TO RETURN TO THE MENU");
            script.FourthToAppear = Obj("FourthPart", outro);
            Text("FourthText", script.FourthToAppear, "THANK YOU FOR PLAYING!");
        }
    }
}
