// The mission scene "GamePlayLevels", built in code as the Unity scene would hold it: the game's managers, the
// heroes with their four weapons, the pooled enemies and level objects, the waves, the bosses, the Pink Knight,
// the levels with their limits, the HUD and the in-game screens.
using System.Linq;
using UnityEngine;
using static CloudKnights.Example.Build;

namespace CloudKnights.Example
{
    /// <summary>
    /// Assembles the gameplay scene as a tree of GameObjects in code and wires their components to
    /// one another, using the Obj, Sprite, Text, Button, Sound, Particles, Body, Collider and
    /// Screen helpers that the static using brings in. Build is the single entry point: it creates
    /// the managers and cameras, then calls the private builders in a fixed order. That order
    /// matters because later builders find earlier objects by name through GameObject.Find, by type
    /// through FindObjectOfType, or receive them as arguments. Pools are fixed counts of child
    /// objects under a launcher. The HUD and menu builders read back the bars, stars and buttons
    /// that the hero, boss and control builders return.
    /// </summary>
    static class GamePlayLevels
    {
        /// <summary>
        /// The four weapon names, in the order the weapon choice buttons are laid out. Every hero
        /// and every skeleton gets one weapon child per name, and that child's name is the string
        /// itself, which is how Find("Scimitar") and Find(w) locate the weapons later.
        /// </summary>
        static readonly string[] WeaponNames = { "Scimitar", "BroadSword", "Axe", "TwinBlade" };

        /// <summary>Whether the developer aids (TweakMenu, FPSDisplay, TiltControl) are switched on in the scene.</summary>
        public static bool DeveloperAids;

        /// <summary>
        /// Builds the whole scene in dependency order. The UI camera must exist before MakeHero,
        /// which finds it by the name "UICamera". Levels must run before InGameScreens, which finds
        /// ActivateTheRightLevel by type. HUD must run before InGameScreens, because HUD fills
        /// TouchControl's button fields and creates "ScoreUI". GameObject.Find returns only active
        /// objects, so the objects it looks up must be active when it runs.
        /// </summary>
        public static void Build()
        {
            Obj("LevelArraysInfo").Add<LevelArraysInfo>();
            Obj("Achievements").Add<Achievements>();
            GameObject music = Obj("MusicPlayer", tag: "MusicPlayer");
            // The sound goes onto the music object before MusicPlayer is added, so it is already
            // present on that object when MusicPlayer is attached.
            Sound(music);
            music.Add<MusicPlayer>();

            GameObject cam = Obj("Main Camera", tag: "MainCamera");
            // The camera sits at z -10, so content built at z 0 is in front of it along the view
            // direction.
            cam.transform.localPosition = new Vector3(0, 0, -10);
            cam.Add<Camera>();
            cam.Add<tk2dCamera>();
            cam.Add<Properties>();
            cam.Add<CameraMovement>();
            cam.Add<CameraShake>();
            // The ScreenFlash sprite is made as a child of the main camera, so it follows the
            // camera. Sprite returns the tk2dSprite, and FlashTexture keeps that sprite's
            // GameObject.
            cam.Add<FlashTexture>().FlashTexObject = Sprite<tk2dSprite>("ScreenFlash", cam).gameObject;

            GameObject uiCam = Obj("UICamera", layer: "UI");
            uiCam.Add<Camera>();
            uiCam.Add<UICamera>();
            TouchControl touch = uiCam.Add<TouchControl>();
            // TouchControl is given the Camera added to the same object two lines above. Its eight
            // player button fields stay empty until HUD assigns them.
            touch.UICam = uiCam.GetComponent<Camera>();

            GameObject master = Obj("GameMaster");
            GameMaster gm = master.Add<GameMaster>();
            // Both sounds are children of GameMaster. Sound returns the component that each
            // GameMaster field keeps.
            gm.MissionFailedSound = Sound(Obj("MissionFailedSound", master));
            gm.VictorySound = Sound(Obj("VictorySound", master));

            // Seven effect parents, each with three particle systems named after the parent plus
            // an index. For example, SmokeParticlesParent0 to SmokeParticlesParent2. That makes 21
            // systems in all.
            foreach (string parent in new[] { "SmokeParticlesParent", "ExplosionParticlesParent", "ElectrixplosionParticlesParent", "SparkParticlesParent",
                                              "ShatterParticlesParent", "PowerUpParticlesParent", "DeathPoofParticlesParent" })
            {
                GameObject p = Obj(parent);
                for (int i = 0; i < 3; i++) Particles(parent + i, p);
            }

            GameObject bonus = Obj("BonusMessageHandler", layer: "UI");
            BonusMessageHandler bmh = bonus.Add<BonusMessageHandler>();
            // Three text meshes with empty text under the handler, stored in index order 0, 1, 2.
            bmh.BonusTextMeshes = Enumerable.Range(0, 3).Select(i => Text("BonusText" + i, bonus, "")).ToArray();
            Screen(bonus, "BONUS");

            // Levels goes first so ActivateTheRightLevel can be found by type later. Enemies comes
            // before Launchers and Waves because both take the EnemiesLauncher it returns.
            Levels();
            EnemiesLauncher enemies = Enemies();
            Launchers(enemies.gameObject);
            Waves(enemies);
            // Bosses and the Pink Knight are kept so HUD can turn their HP bars into readouts.
            BossParent bosses = Bosses();
            PinkKnight pink = MakePinkKnight();
            LevelLook();

            // The in-game screens come before the heroes: the weapon choice hands each hero its weapon at the start.
            GameObject screens = Obj("InGameMenu", layer: "UI");
            // A separate UI root for the hero bars, score, counters and control buttons. MakeHero,
            // HUD and InGameScreens all attach to it.
            GameObject hud = Obj("HUD", layer: "UI");
            // Player two first: the last hero to start is the one the camera zooms to at the end, unless another is named.
            Hero hero2 = MakeHero("Hero2", "Player2", "Hero2", "Hero2Weapon", 3, hud, 2);
            Hero hero = MakeHero("Hero", "Player", "Hero", "HeroWeapon", -3, hud, 1);
            // Player two's hero keeps a reference to player one's hero object.
            hero2.TargetHero = hero.gameObject;
            // HUD must come before InGameScreens. It sets the TouchControl button fields that
            // InGameScreens and ChooseWeapon copy, and it creates ScoreUI, which InGameScreens
            // looks up by name.
            HUD(hud, hero, hero2, pink, touch, bosses);
            InGameScreens(screens, hud, hero, hero2, bosses, touch);

            // The aids root is built in every case. DeveloperAids only decides whether it starts
            // active.
            GameObject aids = Obj("DeveloperAids", active: DeveloperAids);
            Screen(aids, "DEVELOPER AIDS");
            TweakMenu tweak = aids.Add<TweakMenu>();
            // The tweak menu works on player one's Scimitar. It is found by the child name that
            // Weapon gives it, so renaming the first entry of WeaponNames breaks this lookup.
            tweak.WeaponScript = hero.transform.Find("Scimitar").GetComponent<WieldedWeapon>();
            GameObject slider = Obj("WeaponRotationSlider", aids);
            slider.Add<MeshRenderer>();
            tweak.WeaponRotationSpeedSlider = slider.Add<tk2dUIScrollbar>();
            // The rotation slider starts at 0.3 of its range.
            tweak.WeaponRotationSpeedSlider.Value = 0.3f;
            // The TWEAK button is bound to the method named OpenInGameMenu on the tweak menu and
            // placed at (0, 1).
            Button("TWEAK", aids, "TWEAK", tweak, "OpenInGameMenu", 0, 1);
            // The WEAPON ROTATION FORCE label at (0, 0) is passed to Value with an empty string,
            // and what Value returns becomes the tweak menu's rotation output.
            tweak.WeaponRotOutput = Value(Text("WEAPON ROTATION FORCE", aids, "WEAPON ROTATION FORCE", 0, 0).gameObject, "");
            // The FPS readout is an empty text at (0, -1) with FPSDisplay attached to it.
            Text("FPS", aids, "", 0, -1).gameObject.Add<FPSDisplay>();
            aids.Add<TiltControl>();
        }

        // The twelve islands, each with its ground, spawn limits and camera limits; the current one is activated.
        static void Levels()
        {
            GameObject levels = Obj("LevelSpecificObjects");
            ActivateTheRightLevel level = levels.Add<ActivateTheRightLevel>();
            // Twelve islands, Level1 to Level12, all with the same layout. Which one is used is
            // left to the ActivateTheRightLevel component on their parent.
            for (int i = 1; i <= 12; i++)
            {
                GameObject island = Obj("Level" + i, levels);
                // The main ground sits two units below its island on the Ground layer, with Body
                // given 50 and true. The floating ground below gets 20 and true.
                GameObject ground = Obj("Ground", island, 0, -2, layer: "Ground");
                ground.Add<MeshRenderer>();
                ground.Add<tk2dSprite>();
                Collider(ground);
                Body(ground, 50, true);
                // The four limit markers are empty objects whose positions are the data. Spawning
                // spans x -8 to 8, and the camera box runs from (-4, -2) to (4, 4), relative to
                // the island.
                Obj("SpawnLimitLeft", island, -8, 0);
                Obj("SpawnLimitRight", island, 8, 0);
                Obj("CameraLimitUpRight", island, 4, 4);
                Obj("CameraLimitDownLeft", island, -4, -2);
                GameObject floating = Obj("FloatingGround", island, 6, 1, layer: "Ground");
                floating.Add<MeshRenderer>();
                floating.Add<tk2dSprite>();
                Collider(floating);
                Body(floating, 20, true);
                RotateGroundByItself rotate = floating.Add<RotateGroundByItself>();
                // The ClimbPreventer sits one unit above the floating ground. It uses the Collider
                // form with true that every trigger object here uses, and it keeps its parent's
                // RotateGroundByItself.
                GameObject climb = Obj("ClimbPreventer", floating, 0, 1);
                Collider(climb, true);
                climb.Add<ClimbPreventer>().RGBIScript = rotate;
            }
        }

        /// <summary>
        /// Creates a pool: a parent holding a LevelObjectLauncher and count children all named
        /// child. Each child is passed to make right after it is created. With count 0 the loop
        /// never runs, so make may be null, as the collectables pool relies on.
        /// </summary>
        static LevelObjectLauncher Launcher(string name, GameObject parent, string child, int count, System.Action<GameObject> make)
        {
            GameObject go = Obj(name, parent);
            LevelObjectLauncher launcher = go.Add<LevelObjectLauncher>();
            for (int i = 0; i < count; i++) make(Obj(child, go));
            return launcher;
        }

        /// <summary>
        /// The shared setup of the pooled breakables: Breakable tag and layer, sprite, Body with 2,
        /// collider, and the Breakable component. NameToLayer returns -1 for a layer name the
        /// project doesn't define, and Unity rejects -1 as a layer, so the Breakable layer must
        /// exist.
        /// </summary>
        static void MakeBreakable(GameObject go)
        {
            go.tag = "Breakable";
            go.layer = LayerMask.NameToLayer("Breakable");
            go.Add<MeshRenderer>();
            go.Add<tk2dSprite>();
            Body(go, 2);
            Collider(go);
            go.Add<Breakable>();
        }

        /// <summary>
        /// The shape shared by the four effect pools: an animated sprite with PlayOnceAnimEffect,
        /// and no body or collider.
        /// </summary>
        static void Effect(GameObject go)
        {
            go.Add<MeshRenderer>();
            go.Add<tk2dSprite>();
            go.Add<tk2dSpriteAnimator>();
            go.Add<PlayOnceAnimEffect>();
        }

        static void Launchers(GameObject enemies)
        {
            GameObject go = Obj("LauncherHandler");
            LauncherHandler handler = go.Add<LauncherHandler>();
            // Breakable pool sizes: three barrels, three boxes, two chests and one ball.
            handler.BarrelLauncher = Launcher("BarrelsParent", go, "Barrel", 3, MakeBreakable);
            handler.BoxLauncher = Launcher("BoxesParent", go, "Box", 3, MakeBreakable);
            handler.ChestLauncher = Launcher("ChestsParent", go, "Chest", 2, MakeBreakable);
            handler.BallLauncher = Launcher("BallParent", go, "Ball", 1, MakeBreakable);
            // Skulls are breakables with an extra child on the SkullTrigger layer. Its Skull
            // component keeps the enemies launcher object, which is why Enemies must run before
            // Launchers.
            handler.SkullsLauncher = Launcher("SkullsParent", go, "Skull", 3, skull =>
            {
                MakeBreakable(skull);
                GameObject trigger = Obj("SkullTrigger", skull, layer: "SkullTrigger");
                Collider(trigger, true);
                trigger.Add<Skull>().EnemiesLauncherObject = enemies;
            });
            handler.FireBallsLauncher = Launcher("FireBallsParent", go, "FireBall", 3, ball =>
            {
                ball.Add<MeshRenderer>();
                ball.Add<tk2dSprite>();
                Body(ball);
                Collider(ball);
                Sound(ball);
                FireBall fire = ball.Add<FireBall>();
                fire.FireBallTrigger = Obj("FireBallTrigger", ball, layer: "FireBallTrigger");
                // Add returns the circle collider, so its radius of 3 is set here. GetComponent
                // then fetches that same collider to mark it as a trigger.
                fire.FireBallTrigger.Add<CircleCollider2D>().radius = 3;
                fire.FireBallTrigger.GetComponent<CircleCollider2D>().isTrigger = true;
                fire.FireBallTrigger.Add<FireBallTrigger>();
                // Each fire ball carries its own blast and smoke particle systems, which the
                // FireBall component keeps.
                fire.BlastParticles = Particles("BlastParticles", ball);
                fire.SmokeBlastParticles = Particles("SmokeBlastParticles", ball);
            });
            // Arrows are tagged Arrow, given Body with 0.2, and get an ArrowHead child half a unit
            // along x with its own collider.
            handler.ArrowLauncher = Launcher("ArrowsParent", go, "Arrow", 3, arrow =>
            {
                arrow.tag = "Arrow";
                arrow.Add<MeshRenderer>();
                arrow.Add<tk2dSprite>();
                Body(arrow, 0.2f);
                Collider(arrow);
                arrow.Add<Arrow>();
                GameObject head = Obj("ArrowHead", arrow, 0.5f, 0);
                Collider(head);
                head.Add<ArrowHead>();
            });
            // Built with count 0, so no children are made here and the null make is never called.
            // The 18 collectables are added by hand below.
            handler.CollectablesLauncher = Launcher("CollectablesParent", go, "Collectable", 0, null);
            GameObject collectables = handler.CollectablesLauncher.gameObject;
            // Six Sound calls on the collectables parent, then CollectablesSound on the same
            // object.
            for (int i = 0; i < 6; i++) Sound(collectables);
            collectables.Add<CollectablesSound>();
            // Six kinds times three copies gives 18 collectables. Each one has a trigger child on
            // the CollectablesTrigger layer.
            foreach (string kind in new[] { "GemBig", "GemSmall", "GoldBig", "GoldSmall", "HeartBig", "HeartSmall" })
                for (int i = 0; i < 3; i++)
                {
                    GameObject c = Obj(kind, collectables, tag: "Collectable", layer: "Collectables");
                    c.Add<MeshRenderer>();
                    c.Add<tk2dSprite>();
                    Body(c, 0.5f);
                    Collider(c);
                    c.Add<Collectable>();
                    GameObject trigger = Obj("Trigger", c, layer: "CollectablesTrigger");
                    Collider(trigger, true);
                    trigger.Add<CollectablesTrigger>();
                }
            // The four effect pools each hold three children.
            handler.SparkLauncher = Launcher("SparksParent", go, "Spark", 3, Effect);
            handler.HitEffectLauncher = Launcher("HitEffectsParent", go, "HitEffect", 3, Effect);
            handler.ElectricityLauncher = Launcher("ElectricityEffectsParent", go, "Electricity", 3, Effect);
            handler.HitParticleLauncher = Launcher("HitParticlesParent", go, "HitParticle", 3, Effect);
            // Eight launchers go into the Launchers array. The four effect launchers are assigned
            // to their own fields but are not part of it.
            handler.Launchers = new[] { handler.BarrelLauncher, handler.BoxLauncher, handler.ChestLauncher, handler.BallLauncher,
                                        handler.SkullsLauncher, handler.FireBallsLauncher, handler.ArrowLauncher, handler.CollectablesLauncher };
        }

        /// <summary>
        /// Builds one weapon at (0.8, 0.5) from its wielder, named after the weapon and placed on
        /// the layer passed in. It has a sprite, Body with 1, a collider, a SpringJoint2D and
        /// WieldedWeapon. It also gets a Gauntlet sprite and a TrailAnchor child with a
        /// TrailRenderer.
        /// </summary>
        static WieldedWeapon Weapon(string name, GameObject wielder, string layer)
        {
            GameObject go = Obj(name, wielder, 0.8f, 0.5f, "Weapon", layer);
            go.Add<MeshRenderer>();
            go.Add<tk2dSprite>();
            Body(go, 1);
            Collider(go);
            go.Add<SpringJoint2D>();
            WieldedWeapon weapon = go.Add<WieldedWeapon>();
            Sprite<tk2dSprite>("Gauntlet", go);
            Obj("TrailAnchor", go).Add<TrailRenderer>();
            return weapon;
        }

        // The body of a knight or a skeleton: sprite, body, head and boots that take hits, the sounds, the dead smoke.
        static Collider2D[] Character(GameObject go, string tag, string layer)
        {
            // The tag and layer are the caller's: Player, Player2 or Enemy for the tag, and the
            // matching character layer.
            go.tag = tag;
            go.layer = LayerMask.NameToLayer(layer);
            go.Add<MeshRenderer>();
            go.Add<tk2dSprite>();
            Body(go, 3);
            // The returned array has a fixed order: body at 0, head at 1, left boot at 2, right
            // boot at 3. The two null slots are filled below.
            Collider2D[] colliders = { Collider(go), null, null, null };
            GameObject head = Obj("Head", go, 0, 0.8f, "Head");
            head.Add<MeshRenderer>();
            head.Add<tk2dSprite>();
            Body(head, 1);
            head.Add<HingeJoint2D>();
            colliders[1] = Collider(head);
            string[] boots = { "LeftBoot", "RightBoot" };
            for (int i = 0; i < 2; i++)
            {
                // Boot x is i*0.4-0.2, so -0.2 for the left boot and 0.2 for the right, both 0.8
                // below the body.
                GameObject boot = Obj(boots[i], go, i * 0.4f - 0.2f, -0.8f, "Boot");
                boot.Add<MeshRenderer>();
                boot.Add<tk2dSprite>();
                Body(boot, 0.5f);
                boot.Add<HingeJoint2D>();
                colliders[2 + i] = Collider(boot);
            }
            GameObject audio = Obj("WeaponAudio", go);
            // Ten Sound calls on one WeaponAudio child, which then gets WeaponAudioController.
            for (int i = 0; i < 10; i++) Sound(audio);
            audio.Add<WeaponAudioController>();
            return colliders;
        }

        /// <summary>
        /// Builds a knight at (x, 0) with the shared character body, all four weapons, and an HP
        /// and mana bar pair in the HUD. Any player value other than 1 is laid out as player two on
        /// the right. Only exactly 2 gets InactivateIfSinglePlayer.
        /// </summary>
        static Hero MakeHero(string name, string tag, string layer, string weaponLayer, float x, GameObject hud, int player)
        {
            GameObject go = Obj(name, null, x, 0);
            Collider2D[] colliders = Character(go, tag, layer);
            // Depends on Character naming the head child Head. The HeadGetHit sprite is placed
            // under it.
            Sprite<tk2dSprite>("HeadGetHit", go.transform.Find("Head").gameObject);
            foreach (string w in WeaponNames)
            {
                WieldedWeapon weapon = Weapon(w, go, weaponLayer);
                GameObject electricity = Sprite<tk2dSprite>("ElectricityParent", weapon.gameObject).gameObject;
                // Each weapon gets an electricity animation set to loop and started right away.
                // Add returns the animator whose DefaultClip is made looping, and GetComponent
                // fetches the same animator to call Play.
                electricity.Add<tk2dSpriteAnimator>().DefaultClip.loop = true;
                electricity.GetComponent<tk2dSpriteAnimator>().Play();
                electricity.Add<ElectricityAnim>();
            }
            Hero hero = go.Add<Hero>();
            hero.CharacterColliders = colliders;
            hero.DeadSmokeParticles = Particles("DeadSmoke", go);

            // Bars sit at y 4, at x -6 for player one and x 6 for player two.
            // UIPositionOnScreenHorizontal then anchors them 2 from the left or right edge.
            GameObject bars = Obj("BarsP" + player, hud, player == 1 ? -6 : 6, 4);
            UIPositionOnScreenHorizontal side = bars.Add<UIPositionOnScreenHorizontal>();
            // Needs the object named UICamera to exist and be active, which is why Build creates
            // it before the heroes.
            side.CameraToUse = GameObject.Find("UICamera").GetComponent<Camera>();
            side.UseLeft = player == 1;
            side.PosFromSide = 2;
            if (player == 2) bars.Add<InactivateIfSinglePlayer>();
            GameObject hpParent = Obj("HPBarParent", bars);
            hpParent.Add<ScaleUpEffect>();
            // Bar puts HPBar under HPBarParent under BarsP1 or BarsP2. HUD relies on this when it
            // climbs parent.parent to reach the bars root.
            hero.HPBarScript = Bar(hpParent, "HPBar");
            GameObject manaParent = Obj("ManaBarParent", bars, 0, -0.5f);
            manaParent.Add<ScaleUpEffect>();
            GameObject mana = Obj("ManaBar", manaParent);
            mana.Add<MeshRenderer>();
            mana.Add<tk2dClippedSprite>();
            // The mana bar's clipped sprite sits on the same object as ManaBar. HUD reads its
            // clipTopRight.x through GetComponent.
            hero.ManaBarScript = mana.Add<ManaBar>();
            hero.ManaBarScript.ActivatedColor = new Color(0.3f, 0.6f, 1f);
            return hero;
        }

        /// <summary>
        /// Makes a named bar holding an HPBar whose HPSprite is a clipped sprite on the same
        /// object. The clipTopRight.x of that sprite is what HUD turns into a percentage. Heroes,
        /// bosses and the Pink Knight all use this bar.
        /// </summary>
        static HPBar Bar(GameObject parent, string name)
        {
            GameObject bar = Obj(name, parent);
            bar.Add<MeshRenderer>();
            HPBar hp = bar.Add<HPBar>();
            hp.HPSprite = bar.Add<tk2dClippedSprite>();
            hp.InvulnerabilityColor = new Color(1, 0.5f, 0.5f);
            return hp;
        }

        /// <summary>
        /// An enemy with the same Character layout as a hero, tagged and layered Enemy, with four
        /// weapons on EnemyWeapon. Each weapon gets a SkullPowerShine child, found again by the
        /// weapon's name. The officer, general and general-disabled sprite arrays have one entry
        /// each.
        /// </summary>
        static Enemy Skeleton(string name, GameObject parent)
        {
            GameObject go = Obj(name, parent);
            Collider2D[] colliders = Character(go, "Enemy", "Enemy");
            foreach (string w in WeaponNames) Weapon(w, go, "EnemyWeapon").SkullPowerShine = Obj("SkullPowerShine", go.transform.Find(w).gameObject);
            Enemy enemy = go.Add<Enemy>();
            enemy.CharacterColliders = colliders;
            enemy.DeadSmokeParticles = Particles("DeadSmoke", go);
            enemy.OfficerSprites = new[] { Sprite<tk2dSprite>("OfficerHelmet", go) };
            enemy.GeneralSprites = new[] { Sprite<tk2dSprite>("GeneralCrown", go) };
            enemy.GeneralDisabledSprites = new[] { Sprite<tk2dSprite>("SkeletonHair", go) };
            return enemy;
        }

        static EnemiesLauncher Enemies()
        {
            GameObject go = Obj("EnemiesLauncher");
            EnemiesLauncher launcher = go.Add<EnemiesLauncher>();
            // The enemy pool has six skeletons, all named Skeleton.
            for (int i = 0; i < 6; i++) Skeleton("Skeleton", go);
            return launcher;
        }

        // The waves of every mission number the level tables use (1-5, and 7 for the last boss): three waves each.
        static void Waves(EnemiesLauncher enemies)
        {
            GameObject go = Obj("LevelSetup");
            LevelSetup setup = go.Add<LevelSetup>();
            setup.EnemyLauncher = enemies;
            // Seven counts, one per position. Which position belongs to which mission is up to
            // LevelSetup.
            setup.SkullsAmountsInMissions = new[] { 3, 3, 4, 4, 5, 5, 5 };
            foreach (int mission in new[] { 1, 2, 3, 4, 5, 7 })
            {
                GameObject folder = Obj("WavesInLevel" + mission, go);
                // Wave sizes for a mission are 1, then 1 + mission/3 in integer division, then 2.
                // Mission 1 gives 1, 1, 2; mission 3 gives 1, 2, 2; mission 7 gives 1, 3, 2.
                int[] sizes = { 1, 1 + mission / 3, 2 };
                for (int w = 0; w < sizes.Length; w++)
                {
                    GameObject wave = Obj("Wave" + (w + 1), folder);
                    // Each wave's Wave array is built by Select, creating one child Enemy1,
                    // Enemy2, ... with an EnemyType per slot, in slot order.
                    wave.Add<WaveOfEnemies>().Wave = Enumerable.Range(0, sizes[w]).Select(e =>
                    {
                        EnemyType type = Obj("Enemy" + (e + 1), wave).Add<EnemyType>();
                        // Only the second enemy of the third wave is larger, at 1.2. The first of
                        // wave two is an officer from mission 2 on, and the first of wave three is
                        // a general from mission 4 on. For mission 4: sizes 1, 2, 2, with an
                        // officer in wave two and a general in wave three.
                        type.Size = w == 2 && e == 1 ? 1.2f : 1f;
                        type.IsOfficer = w == 1 && e == 0 && mission > 1;
                        type.IsGeneral = w == 2 && e == 0 && mission > 3;
                        return type;
                    }).ToArray();
                }
            }
        }

        // The seven bosses that BossParent chooses from by mission; only the chosen one is activated.
        static BossParent Bosses()
        {
            GameObject go = Obj("Bosses");
            BossParent parent = go.Add<BossParent>();
            // The array has seven slots, filled in order, so Boss1 is at index 0 and Boss7 at
            // index 6.
            parent.BossesInArray = new GameObject[7];
            for (int i = 0; i < 7; i++)
            {
                Enemy boss = Skeleton("Boss" + (i + 1), go);
                // Every boss starts inactive. Activating the chosen one is left to BossParent.
                boss.gameObject.SetActive(false);
                boss.IsBoss = true;
                // The multiplier rises by 0.02 per boss and the maximum HP by 100. Boss1 has 0.9
                // and 400, and Boss7 has 1.02 and 1000.
                boss.BossDIfficultyMultiplier = 0.9f + i * 0.02f;
                boss.BossHPMax = 400 + i * 100;
                boss.transform.localScale = new Vector3(1.4f, 1.4f, 1);
                // Each boss carries its own HP bar on the UI layer, 3 units above it. It is built
                // under BossHPBarParent so HUD can reach that parent from the bar.
                GameObject barParent = Obj("BossHPBarParent", boss.gameObject, 0, 3, layer: "UI");
                barParent.Add<ScaleUpEffect>();
                boss.BossHPBar = Bar(barParent, "BossHPBar");
                parent.BossesInArray[i] = boss.gameObject;
            }
            return parent;
        }

        static PinkKnight MakePinkKnight()
        {
            // The Pink Knight hangs from an anchor at (0, 1) that has Body with 1 and true. The
            // knight itself has a HingeJoint2D, whose connection isn't set in this code.
            GameObject anchor = Obj("PinkKnightAnchor", null, 0, 1);
            Body(anchor, 1, true);
            GameObject go = Obj("PinkKnight", anchor, 0, 0, "PinkKnight", "PinkKnight");
            PinkKnight pink = go.Add<PinkKnight>();
            pink.OwnSprite = Sprite<tk2dSprite>("Body", go);
            go.Add<MeshRenderer>();
            Body(go, 3, true);
            go.Add<HingeJoint2D>();
            // Only the body collider is listed, unlike the four that Character returns. The head
            // gets a collider on the next lines but is not part of this array.
            pink.CharacterColliders = new[] { Collider(go) };
            pink.HeadSprite = Sprite<tk2dSprite>("Head", go, 0, 0.8f);
            // The head sprite is tagged Head like the head objects that Character builds.
            pink.HeadSprite.tag = "Head";
            Collider(pink.HeadSprite.gameObject);
            pink.LeftBootSprite = Sprite<tk2dSprite>("LeftBoot", go, -0.2f, -0.8f);
            pink.RightBootSprite = Sprite<tk2dSprite>("RightBoot", go, 0.2f, -0.8f);
            pink.GauntletSprite = Sprite<tk2dSprite>("Gauntlet", go, 0.5f, 0);
            pink.DeadSmokeParticles = Particles("DeadSmoke", go);
            return pink;
        }

        // Clouds, floating things, foreground particles, sprite flows and the fire of the later levels.
        static void LevelLook()
        {
            GameObject fire = Obj("FireLevelObjects");
            // The ominous and positive sprite pairs and four particle systems are handed to
            // FireLevelObjects. Which set shows is up to that component.
            FireLevelObjects look = fire.Add<FireLevelObjects>();
            look.OminousSprites = new[] { Sprite<tk2dSprite>("DarkSky", fire), Sprite<tk2dSprite>("BurningTrees", fire) };
            look.PositiveSprites = new[] { Sprite<tk2dSprite>("SunRays", fire), Sprite<tk2dSprite>("Flowers", fire) };
            look.SmokeParticles = Particles("Smoke", fire);
            look.FireParticles = Particles("Fire", fire);
            look.AshParticles = Particles("Ash", fire);
            look.PeacefulParticles = Particles("Butterflies", fire);

            GameObject clouds = Obj("Clouds");
            clouds.Add<InactivateToGainPerformance>();
            for (int i = 0; i < 2; i++)
            {
                // Two clouds at (-4, 5) and (4, 5), each with its own CloudMovement.
                GameObject cloud = Sprite<tk2dSprite>("Cloud", clouds, i * 8 - 4, 5).gameObject;
                cloud.Add<CloudMovement>();
            }
            GameObject floating = Obj("FloatingRock", null, -10, 2);
            Body(floating, 5);
            // The floating rock at (-10, 2) gets Body with 5, Stability 3 and CenterOfMass.
            floating.Add<FloatObject>().Stability = 3;
            floating.Add<CenterOfMass>();
            GameObject fg = Obj("Foreground", layer: "FG");
            fg.Add<FGCamera>();
            fg.Add<CopyRotationFromCamera>();
            GameObject dust = Particles("ForegroundDust", fg).gameObject;
            dust.Add<StartParticles>();
            dust.Add<SortingLayerForeGround>();
            GameObject ambience = Obj("Ambience");
            Sound(ambience);
            ambience.Add<StartPlayingOnStart>();
            Obj("ChestIcon", null, 6, 4);
            GameObject flow = Obj("SpriteFlow");
            for (int i = 0; i < 3; i++)
            {
                GameObject gold = Sprite<tk2dSprite>("GoldFlowSprite", flow).gameObject;
                // The gold flow sprites use the 3D Rigidbody and BoxCollider, unlike the 2D bodies
                // and colliders used everywhere else here.
                gold.Add<Rigidbody>();
                gold.Add<BoxCollider>();
                gold.Add<GoldFlowSprite>();
            }
            // SpriteFlow is added after its three gold sprites already exist under it.
            flow.Add<SpriteFlow>();
            Obj("Gravity").Add<GravityControl>();
        }

        // An on-screen control button: held, it calls TouchControl's press handler, released its up handler.
        static PlayerButton ControlButton(string name, GameObject parent, float x, TouchControl touch, string handler)
        {
            // The pressed and released methods are the handler name plus Press and Up. For
            // example, "P1LeftButton" binds P1LeftButtonPress and P1LeftButtonUp. The buttons sit
            // at y -4 and have no label. Button attaches the OnScreenButton that the next line
            // reads.
            GameObject go = Button(name, parent, null, touch, handler + "Press", x, -4);
            go.GetComponent<OnScreenButton>().ReleaseMethod = handler + "Up";
            go.Add<BoxCollider>();
            PlayerButton button = go.Add<PlayerButton>();
            button.ObjectToRotate = Sprite<tk2dSprite>("Arrows", go).gameObject;
            button.PressedHighLight = Sprite<tk2dSprite>("PressedHighLight", go).gameObject;
            return button;
        }

        static void HUD(GameObject hud, Hero hero, Hero hero2, PinkKnight pink, TouchControl touch, BossParent bosses)
        {
            // Clamps below zero, scales to percent and rounds. For example, 0.456 gives "46%" and
            // -0.1 gives "0%".
            string Percent(float v) { return Mathf.RoundToInt(System.Math.Max(v, 0) * 100) + "%"; }
            string Bars(Hero h)
            {
                // A hero whose bars aren't active in the hierarchy yields null instead of text.
                // Otherwise a bar clipped to 0 or less reads DOWN, and a bar at 0.75 with mana at
                // 0.5 reads "HP 75% MANA 50%".
                if (!h.HPBarScript.gameObject.activeInHierarchy) return null;
                return h.HPBarScript.HPSprite.clipTopRight.x <= 0 ? "DOWN" : "HP " + Percent(h.HPBarScript.HPSprite.clipTopRight.x)
                    + " MANA " + Percent(h.ManaBarScript.GetComponent<tk2dClippedSprite>().clipTopRight.x);
            }
            // HPBar's parent is HPBarParent and its parent is BarsP1 or BarsP2, so each readout is
            // attached to the whole bar group of that player.
            Screen(hero.HPBarScript.transform.parent.parent.gameObject, "GREEN KNIGHT", () => Bars(hero));
            Screen(hero2.HPBarScript.transform.parent.parent.gameObject, "PURPLE KNIGHT", () => Bars(hero2));
            GameObject pinkBar = Obj("PinkKnightHPBarParent", hud, 0, 4);
            pinkBar.Add<ScaleUpEffect>();
            pink.HPBarScript = Bar(pinkBar, "PinkKnightHPBar");
            // The Pink Knight's bar is made here rather than in MakePinkKnight, so its HP readout
            // exists only after HUD runs.
            Screen(pinkBar, "PINK KNIGHT", () => "HP " + Percent(pink.HPBarScript.HPSprite.clipTopRight.x));
            foreach (GameObject boss in bosses.BossesInArray)
            {
                HPBar bar = boss.GetComponent<Enemy>().BossHPBar;
                // Each lambda keeps its own bar, because bar is declared inside the loop. The boss
                // name comes from BossParent at the time the text is read.
                Screen(bar.transform.parent.gameObject, "BOSS", () => bosses.GetBossName() + " HP " + Percent(bar.HPSprite.clipTopRight.x));
            }

            GameObject score = Text("ScoreUI", hud, "0", 0, 4.5f).gameObject;
            // The score text starts at "0" and is kept 0.5 from the top or bottom of the screen by
            // UIPositionOnScreen.
            score.Add<UIPositionOnScreen>().PosFromTopOrBottom = 0.5f;
            score.Add<ScoreUI>();
            Screen(score, "SCORE");
            GameObject star = Obj("ScoreStarTarget", hud);
            // The star target takes the score text's position when it starts, so star particles
            // fly toward the score.
            star.Add<CopyPositionOnStart>().ObjectToCopyPositionFrom = score;

            GameObject starFlow = Obj("StarFlow");
            StarFlow flow = starFlow.Add<StarFlow>();
            // Three star particle systems, StarFlowParticles0 to StarFlowParticles2, each with
            // ParticlesAttractNormalTime.
            flow.StarFlowParticleSystem = Enumerable.Range(0, 3).Select(i =>
            {
                ParticleSystem ps = Particles("StarFlowParticles" + i, starFlow);
                ps.gameObject.Add<ParticlesAttractNormalTime>();
                return ps;
            }).ToArray();
            flow.ScoreUIAsTarget = score;
            // Both heroes' HP and mana bars are handed over as flow targets. The four empty
            // HPTarget and ManaTarget objects follow below.
            flow.HPBarAsTarget = hero.HPBarScript.gameObject;
            flow.ManaBarAsTarget = hero.ManaBarScript.gameObject;
            flow.HPBarAsTargetP2 = hero2.HPBarScript.gameObject;
            flow.ManaBarAsTargetP2 = hero2.ManaBarScript.gameObject;
            flow.ScoreTarget = star;
            flow.HPTarget = Obj("HPTarget", starFlow);
            flow.ManaTarget = Obj("ManaTarget", starFlow);
            flow.HPTarget2 = Obj("HPTarget2", starFlow);
            flow.ManaTarget2 = Obj("ManaTarget2", starFlow);

            GameObject controls = Obj("Controls", hud);
            // Eight control buttons. P1Button and P1LeftButtonHalf both bind the P1LeftButton
            // handlers, and P2Button binds the P2LeftButton handlers. P1LeftButton and
            // P1LeftButtonHalf share x -6, and P1RightButton and P2RightButton share x 6.
            touch.Player1Button = ControlButton("P1Button", controls, -5, touch, "P1LeftButton");
            touch.Player2Button = ControlButton("P2Button", controls, 5, touch, "P2LeftButton");
            touch.Player1ButtonLeft = ControlButton("P1LeftButton", controls, -6, touch, "P1LeftButton");
            touch.Player1ButtonRight = ControlButton("P1RightButton", controls, 6, touch, "P1RightButton");
            touch.Player1ButtonLeftHalf = ControlButton("P1LeftButtonHalf", controls, -6, touch, "P1LeftButton");
            touch.Player1ButtonRightHalf = ControlButton("P1RightButtonHalf", controls, -3, touch, "P1RightButton");
            touch.Player2ButtonLeft = ControlButton("P2LeftButton", controls, 3, touch, "P2LeftButton");
            touch.Player2ButtonRight = ControlButton("P2RightButton", controls, 6, touch, "P2RightButton");
            // Each hero's PlayerButtonScript is its player's single control button.
            hero.PlayerButtonScript = touch.Player1Button;
            hero2.PlayerButtonScript = touch.Player2Button;
        }

        static GameObject Panel(string name, GameObject parent, string title, params string[] texts)
        {
            // Panels always start inactive. Each text is named by its own content and stacked from
            // y 3 downward, one unit apart.
            GameObject go = Obj(name, parent, active: false);
            Screen(go, title);
            for (int i = 0; i < texts.Length; i++) Text(texts[i], go, texts[i], 0, 3 - i);
            return go;
        }

        // A keyboard menu of an in-game screen: its marker and its options, one under the other.
        static GameObject[] Options(MonoBehaviour menu, GameObject screen, params string[] options)
        {
            // The marker ">" sits at (-3, 0), beside the first option. The options are stacked at
            // y 0, -1, -2 and so on.
            GameObject marker = Text("OptionMarker", screen, ">", -3, 0).gameObject;
            GameObject[] items = options.Select((o, i) => Text(o, screen, o, 0, -i).gameObject).ToArray();
            // Fields are set by name through reflection, so menu's type must declare public fields
            // named OptionMarker and MenuOptions. Otherwise GetField returns null and SetValue
            // throws. The options array keeps the order of the arguments.
            menu.GetType().GetField("OptionMarker").SetValue(menu, marker);
            menu.GetType().GetField("MenuOptions").SetValue(menu, items);
            Sound(menu.gameObject);
            return items;
        }

        static void InGameScreens(GameObject go, GameObject hud, Hero hero, Hero hero2, BossParent bosses, TouchControl touch)
        {
            InGameMenu menu = go.Add<InGameMenu>();

            // The pause button lives in the HUD at (0, 3.5) and toggles the in-game menu. The next
            // four buttons have no position given.
            menu.PauseButton = Button("PauseButton", hud, null, menu, "OpenOrCloseInGameMenu", 0, 3.5f);
            menu.ToMainButton = Button("ToMainButton", go, null, menu, "GoToMainMenu");
            menu.RestartButton = Button("RestartButton", go, null, menu, "RestartLevel");
            menu.ContinueGameButton = Button("ContinueGameButton", go, null, menu, "OpenOrCloseInGameMenu");
            menu.EveryplayReplayButton = Button("EveryplayReplayButton", go, null, menu, "EveryplayPlayRecording");

            // The death match and skull counters both sit at (5, 4.5). Their counter texts are
            // handed to the ActivateTheRightLevel made by Levels.
            menu.DeathMatchUI = Obj("DeathMatchUI", hud, 5, 4.5f);
            Screen(menu.DeathMatchUI, "ENEMIES DEFEATED");
            ActivateTheRightLevel level = Object.FindObjectOfType<ActivateTheRightLevel>();
            level.DeathMatchCounterText = Text("DeathMatchCounter", menu.DeathMatchUI, "");
            menu.SkullsFallingUI = Obj("SkullsFallingUI", hud, 5, 4.5f);
            Screen(menu.SkullsFallingUI, "SKULLS CRUSHED");
            level.SkullsCounterText = Text("SkullsCounter", menu.SkullsFallingUI, "");
            // Finds the score text by name, so HUD must already have created it and it must be
            // active.
            menu.ScoreUIObject = GameObject.Find("ScoreUI");
            menu.WaveCounterUI = Obj("WaveCounterUI", hud);
            menu.BallUI = Obj("BallUI", hud);

            menu.VSUI = Obj("VSUI", hud, 0, 4.5f);
            VSUI vs = menu.VSUI.Add<VSUI>();
            vs.PlayerOneStars = Stars(menu.VSUI, 1);
            vs.PlayerTwoStars = Stars(menu.VSUI, 2);
            // The duel readout lists each player's stars, for example "GREEN **o PURPLE *oo".
            Screen(menu.VSUI, "DUEL", () => "GREEN " + StarText(vs.PlayerOneStars) + " PURPLE " + StarText(vs.PlayerTwoStars));

            // Round-winner, how-to-play and two-player panels start inactive, as every Panel does.
            // Only the how-to-play panel gets a CLOSE button.
            menu.GreenWinsRound = Panel("GreenWinsRound", go, "ROUND", "GREEN KNIGHT WINS THE ROUND!");
            menu.PurpleWinsRound = Panel("PurpleWinsRound", go, "ROUND", "PURPLE KNIGHT WINS THE ROUND!");
            menu.HowToPlayMenu = Panel("HowToPlayMenu", go, "HOW TO PLAY", "HOLD LEFT OR RIGHT TO SWING YOUR WEAPON THAT WAY.", "KNOCK THE UNDEAD OFF THE ISLAND OR CRUSH THEM.");
            Button("CLOSE", menu.HowToPlayMenu, "CLOSE", menu, "SwitchFromHowToPlayMenu", 0, -1);
            menu.TwoPlayerTutorial = Panel("TwoPlayerTutorial", go, "TWO PLAYERS", "GREEN KNIGHT SWINGS WITH THE PLAYER 1 BUTTONS, PURPLE WITH PLAYER 2.");
            // The control hint lives in the HUD at (0, -3) and is handed to StartCounter as its
            // tutorial object.
            GameObject hint = Text("ControlsHint", hud, "HOLD LEFT OR RIGHT TO SWING", 0, -3).gameObject;
            Screen(hint, "HINT");

            // Built with Obj rather than Panel. FirstTimeHowToPlayPC keeps the in-game menu.
            menu.FirstTimeHowToPayMenu = Obj("FirstTimeHowToPlay", go);
            Screen(menu.FirstTimeHowToPayMenu, "HOW TO PLAY");
            Text("Text", menu.FirstTimeHowToPayMenu, "SWING YOUR WEAPON LEFT AND RIGHT TO STRIKE THE UNDEAD.", 0, 1);
            Text("Continue", menu.FirstTimeHowToPayMenu, "PRESS ENTER", 0, -1);
            menu.FirstTimeHowToPayMenu.Add<FirstTimeHowToPlayPC>().IGMScript = menu;

            // The start counter text at (0, 1) plays a scale effect and receives the hint, the
            // two-player tutorial and all three mode UIs, plus a sound for when the count ends.
            GameObject counter = Text("StartCounter", hud, "", 0, 1).gameObject;
            StartCounter start = counter.Add<StartCounter>();
            counter.Add<ScaleFXOnEnable>();
            start.TutorialRelated = hint;
            start.TwoPlayerTutorial = menu.TwoPlayerTutorial;
            start.DeathMatchUI = menu.DeathMatchUI;
            start.SkullUI = menu.SkullsFallingUI;
            start.VSUI = menu.VSUI;
            start.CounterEndSound = Sound(counter);
            menu.StartCounter = counter;

            // The mission briefing of the pause menu (PC)
            menu.MissionBriefingPC = Panel("MissionBriefingPC", go, "PAUSED");
            // The pause panel is a keyboard menu. Its briefing text at y 3 and high score at y 2
            // sit above the CONTINUE, RESTART, MAIN MENU options at 0 to -2, and the how-to-play
            // button at -3.
            MissionBriefingPC pause = menu.MissionBriefingPC.Add<MissionBriefingPC>();
            pause.IGMScript = menu;
            MissionBriefing briefing = Text("MissionBriefing", menu.MissionBriefingPC, "", 0, 3).gameObject.Add<MissionBriefing>();
            briefing.BossParentScript = bosses;
            menu.MissionBriefingHighScoreText = Text("HighScore", menu.MissionBriefingPC, "", 0, 2);
            Options(pause, menu.MissionBriefingPC, "CONTINUE", "RESTART", "MAIN MENU");
            Button("HOW TO PLAY", menu.MissionBriefingPC, "HOW TO PLAY", menu, "SwitchToHowToPLayMenu", 0, -3);

            // A tip that holds the game until it is closed
            GameObject tip = Text("TutorialText", Obj("TutorialHandler", go), "", 0, -3).gameObject;
            Screen(tip, "TIP");
            tip.Add<MessageHandler>().TextMeshForMessages = tip.GetComponent<tk2dTextMesh>();
            TutorialText tutorialText = tip.Add<TutorialText>();
            tutorialText.PauseButton = menu.PauseButton;
            Button("OK", tip, "OK", tutorialText, "DestroyObject", 0, -1);

            // Victory: the Next / Retry / Exit keyboard menu, and the campaign ending button of level 60
            menu.VictoryScreenPC = Panel("VictoryScreenPC", go, "VICTORY", "MISSION ACCOMPLISHED!");
            Sound(menu.VictoryScreenPC);
            menu.VictoryScreenPC.Add<PlaySoundOnEnable>();
            // The victory keyboard menu uses the DefeatScreenPC type, so the victory and defeat
            // screens share one menu component.
            DefeatScreenPC victoryMenu = Obj("VictoryMenuPC", menu.VictoryScreenPC).Add<DefeatScreenPC>();
            victoryMenu.IGMScript = menu;
            // The disabled "(NEXT LEVEL)" text is at (0, 0), the same spot where Options puts the
            // first option, "NEXT LEVEL".
            menu.NextLevelButtonDisabledVictoryScreenPC = Text("NextLevelDisabled", victoryMenu.gameObject, "(NEXT LEVEL)", 0, 0).gameObject;
            GameObject[] victoryOptions = Options(victoryMenu, victoryMenu.gameObject, "NEXT LEVEL", "RETRY", "MAIN MENU");
            menu.NextLevelButtonVictoryScreenPC = victoryOptions[0];
            victoryMenu.NextLevelDisabled = menu.NextLevelButtonDisabledVictoryScreenPC;
            GameObject ending = Button("CampaignEndingButton", menu.VictoryScreenPC, "THE FINAL BATTLE IS WON! SEE THE ENDING", menu, "StartCampaignOutro", 4, 0);
            CampaignEndingButton endingButton = ending.Add<CampaignEndingButton>();
            // The ending button gets the victory screen's three options by position: index 0 is
            // NEXT LEVEL, 1 is RETRY and 2 is MAIN MENU. Changing the option order changes these
            // references.
            endingButton.NextLevelButton = victoryOptions[0];
            endingButton.NextLevelDisabledButton = menu.NextLevelButtonDisabledVictoryScreenPC;
            endingButton.RestartButton = victoryOptions[1];
            endingButton.MenuButton = victoryOptions[2];

            menu.DefeatScreenPC = Panel("DefeatScreenPC", go, "DEFEAT", "MISSION FAILED");
            DefeatScreenPC defeat = menu.DefeatScreenPC.Add<DefeatScreenPC>();
            defeat.IGMScript = menu;
            menu.NextLevelButtonDisabledDefeatScreenPC = Text("NextLevelDisabled", menu.DefeatScreenPC, "(NEXT LEVEL)", 0, 0).gameObject;
            // The defeat screen has the same layout as the victory menu, but its last option reads
            // EXIT.
            GameObject[] defeatOptions = Options(defeat, menu.DefeatScreenPC, "NEXT LEVEL", "RETRY", "EXIT");
            menu.NextLevelButtonDefeatScreenPC = defeatOptions[0];
            defeat.NextLevelDisabled = menu.NextLevelButtonDisabledDefeatScreenPC;

            // The survival title and kill count texts at y 3 and 2 are left empty for the menu to
            // fill. The RESTART and MAIN MENU options follow below them.
            menu.SurvivalEndingScreenPC = Panel("SurvivalEndingScreenPC", go, "SURVIVAL OVER");
            menu.SurvivalEndingTitlePC = Text("SurvivalTitle", menu.SurvivalEndingScreenPC, "", 0, 3);
            menu.SurvivalEnemiesKilledTextPC = Text("SurvivalKills", menu.SurvivalEndingScreenPC, "", 0, 2);
            SurvivalEndScreenPC survivalMenu = menu.SurvivalEndingScreenPC.Add<SurvivalEndScreenPC>();
            survivalMenu.IGMScript = menu;
            Options(survivalMenu, menu.SurvivalEndingScreenPC, "RESTART", "MAIN MENU");

            // Both duel-winner screens reuse SurvivalEndScreenPC with the same two options.
            menu.VSVictoryScreenGreenPC = Panel("VSVictoryScreenGreenPC", go, "DUEL OVER", "GREEN KNIGHT WINS THE DUEL!");
            menu.VSVictoryScreenPurplePC = Panel("VSVictoryScreenPurplePC", go, "DUEL OVER", "PURPLE KNIGHT WINS THE DUEL!");
            foreach (GameObject screen in new[] { menu.VSVictoryScreenGreenPC, menu.VSVictoryScreenPurplePC })
            {
                SurvivalEndScreenPC duelMenu = screen.Add<SurvivalEndScreenPC>();
                duelMenu.IGMScript = menu;
                Options(duelMenu, screen, "RESTART", "MAIN MENU");
            }

            // The in-game menu keeps the GameObjects of the eight control buttons, which HUD has
            // already set on TouchControl.
            menu.P1Button = touch.Player1Button.gameObject;
            menu.P2Button = touch.Player2Button.gameObject;
            menu.P1LeftButton = touch.Player1ButtonLeft.gameObject;
            menu.P1RightButton = touch.Player1ButtonRight.gameObject;
            menu.P1LeftButtonHalf = touch.Player1ButtonLeftHalf.gameObject;
            menu.P1RightButtonHalf = touch.Player1ButtonRightHalf.gameObject;
            menu.P2LeftButton = touch.Player2ButtonLeft.gameObject;
            menu.P2RightButton = touch.Player2ButtonRight.gameObject;

            // The weapon choice of each player, and the briefing of the mission type before it
            menu.ChooseWeaponFolderP1 = Obj("ChooseWeaponFolderP1", go);
            // Both choice folders are plain children of the menu root. ChooseWeapon fills them,
            // and it needs PauseButton and TwoPlayerTutorial to be assigned already.
            menu.ChooseWeaponFolderP2 = Obj("ChooseWeaponFolderP2", go);
            ChooseWeaponButton p1 = ChooseWeapon(menu.ChooseWeaponFolderP1, menu, hero, 1);
            ChooseWeaponButton p2 = ChooseWeapon(menu.ChooseWeaponFolderP2, menu, hero2, 2);
            // Both players' choosers share a reference to player two's folder.
            p1.ChooseWeaponFolderP2 = p2.ChooseWeaponFolderP2 = menu.ChooseWeaponFolderP2;
            menu.P1ReadyButton = p1.ReadyButtonPC;
            menu.P2ReadyButton = p2.ReadyButtonPC;

            // A mission briefing text at (0, 3) with one content child per mission type. All of
            // them sit at y 2, so they overlap.
            GameObject tutorialObject = Text("InGameTutorial", go, "", 0, 3).gameObject;
            Screen(tutorialObject, "MISSION");
            InGameTutorial tutorial = tutorialObject.Add<InGameTutorial>();
            tutorial.DMContent = Text("DMContent", tutorialObject, "DEFEAT ALL OF THE INVADING UNDEAD FORCES.", 0, 2).gameObject;
            tutorial.DefContent = Text("DefContent", tutorialObject, "PROTECT THE PINK KNIGHT AND DEFEAT ALL OF THE UNDEAD.", 0, 2).gameObject;
            tutorial.SkullContent = Text("SkullContent", tutorialObject, "CRUSH THE FLAMING SKULLS WITH YOUR WEAPON.", 0, 2).gameObject;
            tutorial.VSContent = Text("VSContent", tutorialObject, "DEFEAT YOUR OPPONENT IN A DUEL.", 0, 2).gameObject;
            tutorial.SurvivalContent = Text("SurvivalContent", tutorialObject, "SURVIVE AS LONG AS YOU CAN.", 0, 2).gameObject;
            tutorial.BossContent = Obj("BossContent", tutorialObject);
            BossLevelTutorial bossTutorial = tutorial.BossContent.Add<BossLevelTutorial>();
            bossTutorial.BossParentScript = bosses;
            bossTutorial.TutorialText = Text("BossText", tutorial.BossContent, "", 0, 2);
            // Every content object starts inactive. Choosing which one to show is left to
            // InGameTutorial.
            foreach (GameObject content in new[] { tutorial.DMContent, tutorial.DefContent, tutorial.SkullContent, tutorial.VSContent, tutorial.SurvivalContent, tutorial.BossContent }) content.SetActive(false);
            tutorial.ChooseWeaponP1 = p1;
            tutorial.ChooseWeaponP2 = p2;
            tutorial.OKButton = Obj("OKButton", tutorialObject);
            tutorial.OKButtonPC = Text("OKButtonPC", tutorialObject, "PRESS ENTER", 0, 0).gameObject;
            // The menu's StartTutorial and both choosers' InGameTutorial all refer to this one
            // object.
            menu.StartTutorial = p1.InGameTutorial = p2.InGameTutorial = tutorialObject;
        }

        /// <summary>
        /// Ten star slots per player, each with a whole star and an active star at the same spot. x
        /// runs 0 to 4.5 in steps of 0.5, and the row sits at -3 or 3. Each whole star gets a scale
        /// effect and a sound.
        /// </summary>
        static VSStars Stars(GameObject vsui, int player)
        {
            GameObject go = Obj("StarsP" + player, vsui, player == 1 ? -3 : 3, 0);
            VSStars stars = go.Add<VSStars>();
            stars.PlayerID = player;
            stars.StarsWhole = new GameObject[10];
            stars.StarsActive = new GameObject[10];
            for (int i = 0; i < 10; i++)
            {
                stars.StarsWhole[i] = Sprite<tk2dSprite>("Star" + i, go, i * 0.5f, 0).gameObject;
                stars.StarsWhole[i].Add<ScaleUpEffect>();
                Sound(stars.StarsWhole[i]);
                stars.StarsActive[i] = Sprite<tk2dSprite>("StarActive" + i, go, i * 0.5f, 0).gameObject;
            }
            return stars;
        }

        static string StarText(VSStars stars)
        {
            // Builds a string only from slots whose whole star is active by itself, using "*" if
            // the active star is on and "o" if not. For example, three shown slots with the first
            // one active give "*oo", and no shown slots give an empty string.
            return string.Concat(Enumerable.Range(0, 10).Where(i => stars.StarsWhole[i].activeSelf).Select(i => stars.StarsActive[i].activeSelf ? "*" : "o"));
        }

        /// <summary>
        /// Builds one player's weapon choice in that player's folder: the chooser component, its
        /// links to the menu, hero and control buttons, the weapon buttons with their level marks,
        /// and a keyboard menu over those buttons. Player 1 maps to the P1 objects, and any other
        /// value maps to the P2 objects.
        /// </summary>
        static ChooseWeaponButton ChooseWeapon(GameObject folder, InGameMenu menu, Hero hero, int player)
        {
            Screen(folder, "PLAYER " + player + " WEAPON");
            GameObject go = Obj("ChooseWeapon", folder);
            ChooseWeaponButton choose = go.Add<ChooseWeaponButton>();
            choose.InGameMenuScript = menu;
            choose.HeroScriptInUse = hero;
            choose.TwoPlayerTutorial = menu.TwoPlayerTutorial;
            choose.PauseButton = menu.PauseButton;
            // Finds the TouchControl by type, so its player button fields must already have been
            // set by HUD.
            TouchControl touch = Object.FindObjectOfType<TouchControl>();
            choose.PlayerControlButton = (player == 1 ? touch.Player1Button : touch.Player2Button).gameObject;
            choose.AnotherPlayerControlButton = (player == 1 ? touch.Player2Button : touch.Player1Button).gameObject;
            // For player one the two-button pair is the half-width left and right buttons. For
            // player two it is P2LeftButton and P2RightButton. The other player's pair is the
            // opposite choice.
            choose.PlayerControlTwoButtonsLeft = (player == 1 ? touch.Player1ButtonLeftHalf : touch.Player2ButtonLeft).gameObject;
            choose.PlayerControlTwoButtonsRight = (player == 1 ? touch.Player1ButtonRightHalf : touch.Player2ButtonRight).gameObject;
            choose.PlayerOneControlTwoButtonsRoundLeft = touch.Player1ButtonLeft.gameObject;
            choose.PlayerOneControlTwoButtonRoundRight = touch.Player1ButtonRight.gameObject;
            choose.AnotherPlayerControlTwoButtonsLeft = (player == 1 ? touch.Player2ButtonLeft : touch.Player1ButtonLeftHalf).gameObject;
            choose.AnotherPlayerControlTwoButtonsRight = (player == 1 ? touch.Player2ButtonRight : touch.Player1ButtonRightHalf).gameObject;

            choose.DarkenedBG = Obj("DarkenedBG", folder);
            // The prompt text depends on the player. Previous and next buttons sit at x -5 and 5.
            choose.ChooseWeaponText = Text("ChooseWeaponText", folder, player == 1 ? "PLAYER 1:\nCHOOSE YOUR WEAPON!" : "PLAYER 2:\nCHOOSE YOUR WEAPON!", 0, 2).gameObject;
            choose.NextWeaponButton = Button("NextWeaponButton", folder, null, choose, "NextWeapon", 5, 0);
            choose.PreviousWeaponButton = Button("PreviousWeaponButton", folder, null, choose, "PreviousWeapon", -5, 0);
            string p = player == 1 ? "P1" : "P2";
            choose.WeaponButtonsInUnlockOrder = WeaponNames.Select((w, i) =>
            {
                // Buttons are named by the weapon in upper case and bound to "Choose" + weapon +
                // P1 or P2, for example ChooseScimitarP1. x is i*2-3, giving -3, -1, 1 and 3. Each
                // button has I, II and III text marks below it.
                GameObject b = Button(w.ToUpper(), folder, w.ToUpper(), choose, "Choose" + w + p, i * 2 - 3, 0);
                ChooseWeaponIndividualButton level = b.Add<ChooseWeaponIndividualButton>();
                level.WeaponLevelOne = Text("Level1", b, "I", 0, -0.5f).gameObject;
                level.WeaponLevelTwo = Text("Level2", b, "II", 0, -0.5f).gameObject;
                level.WeaponLevelThree = Text("Level3", b, "III", 0, -0.5f).gameObject;
                return b;
            }).ToArray();
            // One LOCKED text per weapon at the same x as its button, in the same order.
            choose.WeaponButtonsInUnlockOrderLocked = WeaponNames.Select((w, i) => Text(w + "Locked", folder, "LOCKED", i * 2 - 3, 0).gameObject).ToArray();
            choose.NewWeaponLabel = Text("NewWeaponLabel", folder, "NEW!", 0, 0.5f).gameObject;
            choose.UpgradedWeaponLabel = Text("UpgradedWeaponLabel", folder, "UPGRADED!", 0, 0.5f).gameObject;
            choose.ReadyButtonPC = Button("ReadyButton" + p, folder, "READY", choose, player == 1 ? "PlayerOneReady" : "PlayerTwoReady", 0, -2);

            GameObject keys = Obj("WeaponChoiceKeys" + p, folder);
            // The cast gives the conditional one common type, since the two keyboard menu types
            // differ. Their fields are then set by name, so both types must declare public
            // ChooseWeaponScript, OptionMarker and MenuOptions fields.
            MonoBehaviour keyboard = player == 1 ? (MonoBehaviour)keys.Add<ChooseWeaponP1PC>() : keys.Add<ChooseWeaponP2PC>();
            keyboard.GetType().GetField("ChooseWeaponScript").SetValue(keyboard, choose);
            keyboard.GetType().GetField("OptionMarker").SetValue(keyboard, Text("OptionMarker", keys, ">", -3, 0).gameObject);
            keyboard.GetType().GetField("MenuOptions").SetValue(keyboard, choose.WeaponButtonsInUnlockOrder);
            Sound(keys);
            // The keyboard menu and the previous and next buttons are the objects the chooser
            // lists as inactive in VS mode.
            choose.InactiveInVSMode = new[] { keys, choose.NextWeaponButton, choose.PreviousWeaponButton };
            return choose;
        }
    }
}
