/*
 * Builds each playable level in code from shared parts and a per-level layout. Every builder
 * starts with LevelBase, which creates the app controller copy, GUI, prefab controller,
 * containers, walls, camera and, by default, the player and entity activator. It stores these in
 * static fields, and the layout helpers read those fields, so LevelBase must run before them. A
 * builder ends by attaching rules: StoryRules for story and boss levels, GameRulesScore for
 * survival. The static fields keep the previous build's values until LevelBase overwrites them.
 */
using UnityEngine;

/// <summary>
/// The level scenes: the parts every level shares (app controller copy, GUI, prefabs, containers, camera, player,
/// rules, activator) and each layout's own objects.
/// </summary>
public static partial class Scenes {

    /// <summary>
    /// Story levels 1-7 come from three layouts by (n - 1) mod 3.
    /// </summary>
    private static void BuildStoryLevel(int level) {
        // With right edge 45, the player and camera start at x 0, y 1.
        GameObject world = LevelBase(0f, 1f, 45f);
        Stairs("Stairs", stairsContainer, 5f, 0f, 4);
        // The exit area at x 42 sits just before the right wall, which LevelBase places at 45.
        Area<NextLevelArea>("NextLevelArea", world, 42f, 1f, 2f, 2f);
        // Layouts repeat every three levels: 1, 4 and 7 give the zombie, 2 and 5 the fiend, 3 and
        // 6 the bear and slimer. C# remainder keeps the sign, so level 0 gives -1 and falls to the
        // default.
        switch ((level - 1) % 3) {
            case 0:
                LayoutZombie(world);
                break;
            case 1:
                LayoutFiend(world);
                break;
            default:
                LayoutBearAndSlimer(world);
                break;
        }
        // Each call builds a fresh rules object with new pause, death and win menu prefabs; the
        // boss fight ends the same way.
        StoryRules();
    }

    private static void LayoutZombie(GameObject world) {
        Zombie(enemyContainer, 24f, 1f);
        // Area returns the added component, so .gameObject reaches the object that then receives
        // the sprite, the sound and the effects child.
        GameObject treasure = Area<Treasure>("Treasure", world, 9f, 1f, 1f, 2f).gameObject;
        treasure.AddComponent<SpriteRenderer>();
        treasure.AddComponent<AudioSource>().clip = Clip("treasure");
        Treasure bonus = treasure.GetComponent<Treasure>();
        bonus.points = 100;
        bonus.effectsObject = Obj("TreasureEffects", treasure);
        // The effects tween is built on the effects child and names OnEffectFinish for the
        // treasure object; it starts disabled.
        Tween(bonus.effectsObject, treasure, "OnEffectFinish", 0.5f).enabled = false;
        Area<Trap>("Spikes", world, 30f, 0.25f, 0.8f, 0.5f).deathType = DeathType.Spikes;
        Closet closet = Area<Closet>("Closet", world, 2f, 1f, 1.5f, 2f);
        closet.tag = InteractiveObject.INTERACTIVE_OBJECT_TAG;
        // A legacy Animation with a half-second clip named open, built the same way as the enemy
        // generator's in the survival arenas; Describe reports its clip and whether it plays.
        closet.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "open", length = 0.5f };
        SpeechArea speech = Area<SpeechArea>("SpeechArea", world, 12f, 1f, 2f, 2f);
        // This area is the auto kind with a waiting of 1 and no interactive tag, unlike the poster
        // in the fiend layout.
        speech.type = SpeechArea.SpeachAreaType.Auto;
        speech.waiting = 1f;
        speech.speeches = new[] { "speech_area_1" };
    }

    private static void LayoutFiend(GameObject world) {
        Fiend(enemyContainer, 32f, 1f);
        Area<Jumper>("Jumper", world, 10f, 0.2f, 1.5f, 0.4f);
        Transporter rope = Area<Transporter>("Rope", world, 14f, 1f, 1f, 2f);
        // The rope's destination is x 20, one unit into the RopeLedge that starts at x 19, at
        // height 4.
        rope.destination = new Vector3(20f, 4f, 0f);
        rope.startMessage = "OnRopeTransportStart";
        rope.endMessage = "OnRopeTransportEnd";
        rope.animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        // A running jump from the ledge's edge lands on the fragile platform; its underside bars the floor below.
        Wall("RopeLedge", world, 19f, 2f, 5f, 1f);
        // platform links this trigger area to the separate wall object that forms its solid body.
        FragilePlatform fragile = Area<FragilePlatform>("FragilePlatform", world, 26.5f, 3.3f, 3f, 0.6f);
        fragile.platform = Wall("FragilePlatformBody", world, 25f, 2f, 3f, 1f);
        // OnDestroy gets a new UnityEvent with no listeners, so the field holds an event instead
        // of null.
        fragile.OnDestroy = new UnityEngine.Events.UnityEvent();
        // Wall returns the wall's GameObject, so DisappearingFloor sits on the solid body itself.
        Wall("DisappearingFloor", world, 35f, 2f, 2f, 0.5f).AddComponent<DisappearingFloor>();
        // A root object: the player's shot messages the root of whatever non-enemy it hits.
        GameObject crate = Wall("Crate", null, 7f, 0f, 1f, 1f, LAYER_STATIC);
        crate.AddComponent<StaticObjectBehaviour>();
        SpeechArea speech = Area<SpeechArea>("SpeechPoster", world, 3f, 1f, 2f, 2f);
        speech.tag = InteractiveObject.INTERACTIVE_OBJECT_TAG;
        // Unlike the auto area in the zombie layout, this poster is tagged interactive and holds
        // two speeches.
        speech.type = SpeechArea.SpeachAreaType.Interractive;
        speech.speeches = new[] { "speech_area_2", "speech_area_3" };
    }

    private static void LayoutBearAndSlimer(GameObject world) {
        Bear(enemyContainer, 32f, 1f);
        // The same Slimer helper serves the survival asset with this behaviour type and the test
        // rig with PlayerSlimerTestBehaviour.
        Slimer<SlimerEnemyBehaviour>("Slimer", enemyContainer, 15f, 1f);
        // The ceiling starts at -10 and is 55 wide, the same span as this level's floor, at y 5.
        Wall("Ceiling", world, -10f, 5f, 55f, 1f);
        MovingTrap lava = Area<MovingTrap>("Lava", world, 37f, 0.25f, 0.8f, 0.5f);
        lava.deathType = DeathType.Lava;
        lava.moveVector = new Vector3(0.1f, 0f, 0f);
        GameObject waterfall = Obj("Waterfall", world, 25f, 3f, 2f);
        waterfall.AddComponent<MeshRenderer>();
        // The waterfall's MeshRenderer is the Renderer that Describe asks for its material's
        // texture offset.
        waterfall.AddComponent<TexMover>().moveSpeedVector = new Vector2(0f, 0.5f);
        BloodSplatter splatter = Obj("BloodSplatter", world, 20f, 2f).AddComponent<BloodSplatter>();
        // Both variants are children of the splatter object and each gets its own Projector, whose
        // far clip Describe reports.
        splatter.splatters = new[] { Obj("Splatter1", splatter.gameObject), Obj("Splatter2", splatter.gameObject) };
        foreach (GameObject variant in splatter.splatters) {
            variant.AddComponent<Projector>();
        }
    }

    /// <summary>
    /// The boss arena: the switches stand on two high ledges, out of the boss's reach; jump pads lead up.
    /// The boss is on its own layer, which the player's shots do not hit: only the machine harms it.
    /// </summary>
    private static void BuildBossFight() {
        // Right edge 30, and the player starts at (-8, 5), over the left ledge below.
        GameObject world = LevelBase(-8f, 5f, 30f);
        // The whole arena is in the activator's reach: the boss keeps walking and striking wherever the player goes.
        activator.distance = 50f;
        // Both ledges are 4 high and 6 wide: the left one placed at -10, the right one at 24,
        // reaching the right wall at 30. The switches at x -7 and 27 stand on them at y 5.
        Wall("LeftLedge", world, -10f, 0f, 6f, 4f);
        Wall("RightLedge", world, 24f, 0f, 6f, 4f);
        // The jumpers at -2.5 and 22.5 stand just inside the ledges, the right one ending where
        // the right ledge begins at 24.
        Area<Jumper>("LeftJumper", world, -2.5f, 0.2f, 1.5f, 0.4f);
        Area<Jumper>("RightJumper", world, 22.5f, 0.2f, 1.5f, 0.4f);
        // Radius 1 and height 4 make the boss larger than the 0.4 by 2 walkers, and its attack
        // length 1 goes to its animator.
        BossBehaviour boss = Walker<BossBehaviour>("Boss", enemyContainer, 14f, 2f, 1f, 4f, "root/head", "root/hands", 1f);
        // This must follow Walker, which puts the object on LAYER_ENEMY.
        boss.gameObject.layer = LAYER_BOSS;
        BoxCollider touch = boss.gameObject.AddComponent<BoxCollider>();
        touch.isTrigger = true;
        // The trigger box is 2 by 4 by 2: the boss's radius 1 doubled, and its height 4.
        touch.size = new Vector3(2f, 4f, 2f);
        boss.healthPoints = 3;
        // The head is found under the path handed to Walker, so it exists once Walker returns;
        // both bolts below aim at it.
        boss.head = boss.transform.Find("root/head").gameObject;
        // The foot spawns sit 0.5 to either side and 2 down, half the boss's height of 4.
        boss.leftFootDustCastSpawn = Obj("LeftFoot", boss.gameObject, -0.5f, -2f);
        boss.rightFootDustCastSpawn = Obj("RightFoot", boss.gameObject, 0.5f, -2f);
        boss.shakeCamera = cameraFollow;
        Animator animator = boss.GetComponent<Animator>();
        // Both walking states fire OnLeftStep at 0.25 and OnRightStep at 0.75, half a cycle apart,
        // so steps alternate whichever state plays. The boss is not a BearBehaviour, so Walker
        // gives it base.follow.
        foreach (string walk in new[] { "base.run", "base.follow" }) {
            animator.DeclareEvent(walk, 0.25f, "OnLeftStep");
            animator.DeclareEvent(walk, 0.75f, "OnRightStep");
        }

        BossFightRules rules = Obj("BossFightRules").AddComponent<BossFightRules>();
        rules.boss = boss;
        rules.ivan = player;
        rules.camera = cameraFollow;
        // The last argument marks the side: true for the switch at -7 on the left ledge, false for
        // the one at 27.
        rules.leftElectricityButton = ElectricitySwitch("LeftSwitch", world, -7f, rules, true);
        rules.rightElectricityButton = ElectricitySwitch("RightSwitch", world, 27f, rules, false);
        // Generators stand at the arena's ends, -9 and 29, and each bolt starts at its side's
        // generator x.
        rules.leftElectricityGenerator = Generator("LeftGenerator", world, -9f);
        rules.rightElectricityGenerator = Generator("RightGenerator", world, 29f);
        rules.leftLightningEmitter = Emitter("LeftEmitter", world, 8f);
        rules.rightLightningEmitter = Emitter("RightEmitter", world, 16f);
        rules.boltForLeft = Bolt("LeftBolt", world, -9f, boss.head);
        rules.boltForRight = Bolt("RightBolt", world, 29f, boss.head);
        // Three floor-level points at x 5, 12 and 20 across the middle of the arena.
        rules.randomBoltTargets = new[] { Obj("BoltTarget1", world, 5f, 0f), Obj("BoltTarget2", world, 12f, 0f), Obj("BoltTarget3", world, 20f, 0f) };

        GameObject lamp = Obj("DangerLamp", world, 12f, 8f);
        Animator lampAnimator = lamp.AddComponent<Animator>();
        // The lamp's animator maps bool off to base.off and bool enabled to base.on.
        lampAnimator.DeclareBool("off", "base.off");
        lampAnimator.DeclareBool("enabled", "base.on");
        rules.dangerLamp = lamp.AddComponent<DangerLamp>();
        // The lamp's animator and alarm source are assigned through Set under the names animator
        // and audioSource; Sound returns the AudioSource it added.
        Set(rules.dangerLamp, "animator", lampAnimator);
        Set(rules.dangerLamp, "audioSource", Sound(lamp, "alarm"));

        // The flash is a child of the camera object, and its thunder source is added before the
        // Flash component.
        GameObject flash = Obj("Flash", cameraFollow.gameObject);
        Sound(flash, "thunder");
        rules.flash = flash.AddComponent<Flash>();
        rules.flash.curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        // Hidden returns the object it is given, so the SpriteRenderer lands on the hidden
        // FlashSprite child.
        rules.flash.flashSprite = Hidden(Obj("FlashSprite", flash)).AddComponent<SpriteRenderer>();
        StoryRules();
    }

    private static ElectricityButton ElectricitySwitch(string name, GameObject world, float x, BossFightRules rules, bool left) {
        // Switches stand at y 5, 1.5 wide and 2 high, tagged interactive; each holds the rules,
        // its side and an animator from SwitchAnimator.
        ElectricityButton button = Area<ElectricityButton>(name, world, x, 5f, 1.5f, 2f);
        button.tag = InteractiveObject.INTERACTIVE_OBJECT_TAG;
        button.rules = rules;
        button.left = left;
        Set(button, "animator", SwitchAnimator(button.gameObject));
        return button;
    }

    private static ElectricityGenerator Generator(string name, GameObject world, float x) {
        // Generators stand at y 7 and emitters at y 9 pointing down, all above the ledges' tops at
        // 4.
        ElectricityGenerator generator = Obj(name, world, x, 7f).AddComponent<ElectricityGenerator>();
        generator.animator = SwitchAnimator(generator.gameObject);
        return generator;
    }

    private static LightningEmitter Emitter(string name, GameObject world, float x) {
        LightningEmitter emitter = Obj(name, world, x, 9f).AddComponent<LightningEmitter>();
        emitter.direction = Vector3.down;
        return emitter;
    }

    private static LightningBolt Bolt(string name, GameObject world, float x, GameObject target) {
        LightningBolt bolt = Obj(name, world, x, 7f).AddComponent<LightningBolt>();
        LineRenderer line = bolt.gameObject.AddComponent<LineRenderer>();
        // The bolt's line gets eleven vertices and starts undrawn; Describe prints its positions
        // joined by "to".
        line.SetVertexCount(11);
        line.enabled = false;
        Set(bolt, "lineRenderer", line);
        Sound(bolt.gameObject, "bolt_long");
        // The long bolt sound is the object's own AudioSource; the two impact clips are held apart
        // from it.
        bolt.impactSounds = new[] { Clip("bolt_impact_1"), Clip("bolt_impact_2") };
        bolt.targetObject = target;
        return bolt;
    }

    /// <summary>
    /// Survival arenas: an enemy generator of zombies (9) or slimers (10), score rules.
    /// </summary>
    private static void BuildSurvival(int level) {
        // Right edge 30, with a ceiling at y 6 that starts at -10 and is 40 wide.
        GameObject world = LevelBase(0f, 1f, 30f);
        Wall("Ceiling", world, -10f, 6f, 40f, 1f);
        // Level 9 uses a zombie, any other level a slimer. The enemy is built under PrefabRoot at
        // the origin and handed to the generator as its asset, not placed in enemyContainer.
        GameObject asset = level == 9 ? Zombie(PrefabRoot(), 0f, 0f).gameObject
            : Slimer<SlimerEnemyBehaviour>("Slimer", PrefabRoot(), 0f, 0f).gameObject;
        EnemyGenerator generator = Area<EnemyGenerator>("EnemyGenerator", world, 20f, 1.5f, 2f, 3f);
        generator.gameObject.AddComponent<Animation>().clip = new AnimationClip { name = "open", length = 0.5f };
        generator.asset = asset;
        generator.maxEnemies = 3;
        GameRulesScore rules = Obj("GameRules").AddComponent<GameRulesScore>();
        rules.pauseMenuPrefab = PauseMenu();
        // Survival rules get pause and death menus but no win menu; this death menu adds score and
        // kill labels.
        rules.gameOverMenuPrefab = SurvivalDeathMenu();
    }

    /// <summary>
    /// Scene 11: a bear played like the player and a slimer on the keyboard axis and Left Control.
    /// </summary>
    private static void BuildTestRigs() {
        // With withPlayer false, LevelBase creates neither player nor activator, so those fields
        // keep their last values; player is assigned right below.
        GameObject world = LevelBase(0f, 1f, 30f, false);
        Wall("Ceiling", world, -10f, 5f, 40f, 1f);
        // The same head path is given as head and hands, so Player hangs the gun under the head.
        player = Player<BearTestBehaviour>("BearTest", 0f, 1.5f, "body/bones/spine_root/head_container/head", "body/bones/spine_root/head_container/head");
        cameraFollow.target = player.transform;
        Slimer<PlayerSlimerTestBehaviour>("SlimerTest", world, 15f, 1f);
    }

    // The parts every level shares.

    private static GameObject enemyContainer;
    /// <summary>
    /// Set by LevelBase on every build and read by the layout helpers, so they refer to the current
    /// scene only after LevelBase has run.
    /// </summary>
    private static GameObject stairsContainer;
    private static LazyFollowXY cameraFollow;
    /// <summary>
    /// player and activator are assigned only when LevelBase builds a player; BuildBossFight then
    /// widens the activator's distance.
    /// </summary>
    private static PlayerBehaviour player;
    private static EntityActivator activator;

    /// <summary>
    /// App controller copy, GUI, prefab controller, containers, camera, floor and walls, the player and the
    /// entity activator.
    /// </summary>
    private static GameObject LevelBase(float playerX, float playerY, float right, bool withPlayer = true) {
        AppController();
        Gui();
        PrefabControllerWithPrefabs();
        stairsContainer = Obj("StairsContainer");
        enemyContainer = Obj(GameSingletons.ENEMY_CONTAINER_NAME);
        GameObject world = Obj("World");
        // The floor begins at -10 and is right + 10 wide; the 1-wide left wall at -11 meets its
        // start, and the right wall stands at right. For right 45 the floor is 55 wide.
        Wall("Floor", world, -10f, -1f, right + 10f, 1f);
        Wall("LeftWall", world, -11f, -1f, 1f, 12f);
        Wall("RightWall", world, right, -1f, 1f, 12f);
        // The camera starts at the player's x and y with z -10; its far view is the level's
        // middle, 5 up at z -20, for example (22.5, 5, -20) when right is 45.
        cameraFollow = Obj("Main Camera", null, playerX, playerY, -10f).AddComponent<LazyFollowXY>();
        cameraFollow.farViewPosition = new Vector3(right / 2f, 5f, -20f);
        if (withPlayer) {
            player = Player<PlayerBehaviour>("Player", playerX, playerY, "body/root/head", "body/root/hands");
            cameraFollow.target = player.transform;
            // The activator exists only with a player.
            activator = Obj("EntityActivator").AddComponent<EntityActivator>();
        }
        return world;
    }

    private static T Player<T>(string name, float x, float y, string headPath, string handsPath) where T : PlayerBehaviour {
        // Player characters use radius 0.4 and height 2 on LAYER_PLAYER, the same size as zombies.
        GameObject go = Character(name, null, x, y, LAYER_PLAYER, 0.4f, 2f);
        go.tag = "Player";
        // Players turn 90 degrees about y and walkers 270, so at start they face opposite ways.
        go.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
        Animator animator = WalkerAnimator(go, 0.5f);
        animator.DeclareBool("toReloading", "base.reloading");
        animator.DeclareBool("toRopeSlide", "base.slide");
        animator.DeclareTrigger("toReload", "base.reload", 0.4f);
        // Body must run before the Find below, which looks up handsPath to parent the gun.
        Body(go, headPath, handsPath);
        GameObject gun = Obj("Gun", go.transform.Find(handsPath).gameObject, 0f, 0f, 0.6f);
        ShotEffect shot = gun.AddComponent<ShotEffect>();
        shot.shellSpawnPoint = Obj("ShellSpawn", gun).transform;
        GameObject muzzle = Obj("Muzzle", gun, 0f, 0f, 0.4f);
        // The muzzle sprite starts undrawn; SpriteAnimation holds its two frames.
        muzzle.AddComponent<SpriteRenderer>().enabled = false;
        muzzle.AddComponent<SpriteAnimation>().frames = new[] { new Sprite { name = "muzzle_1" }, new Sprite { name = "muzzle_2" } };
        // The behaviour is added last, once animator, body and gun exist, and then gets its shot
        // timeout, idle speeches and sounds.
        T behaviour = go.AddComponent<T>();
        behaviour.shotTimeout = 0.5f;
        behaviour.idleSpeeches = new[] { "idle_1", "idle_2", "idle_3" };
        behaviour.shootingSound = Clip("shot");
        behaviour.reloadingSound = Clip("reload");
        return behaviour;
    }

    private static T Walker<T>(string name, GameObject parent, float x, float y, float radius, float height, string headPath, string handsPath, float attackLength) where T : WalkerEnemyBehaviour {
        // Walkers go on LAYER_ENEMY; the boss builder moves its own object to LAYER_BOSS
        // afterwards.
        GameObject go = Character(name, parent, x, y, LAYER_ENEMY, radius, height);
        go.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
        // The bear's controller follows with its run.
        WalkerAnimator(go, attackLength, typeof(T) == typeof(BearBehaviour) ? "base.run" : "base.follow");
        Body(go, headPath, handsPath);
        return go.AddComponent<T>();
    }

    private static ZombieBehaviour Zombie(GameObject parent, float x, float y) {
        // The zombie builder serves both the story layout and the survival generator's asset under
        // PrefabRoot.
        ZombieBehaviour zombie = Walker<ZombieBehaviour>("Zombie", parent, x, y, 0.4f, 2f, "body/root/head", "body/root/hands", 0.8f);
        zombie.healthPoints = 2;
        zombie.groundSpeed = 2f;
        zombie.targetAccessableReactionSound = Clip("zombie_growl");
        return zombie;
    }

    private static FiendBehaviour Fiend(GameObject parent, float x, float y) {
        FiendBehaviour fiend = Walker<FiendBehaviour>("Fiend", parent, x, y, 0.4f, 2f, "body/root/head", "body/root/hands", 0.6f);
        fiend.healthPoints = 2;
        // The cast point sits 0.6 forward in z, like the player's gun.
        fiend.castSpawn = Obj("CastSpawn", fiend.gameObject, 0f, 0f, 0.6f);
        fiend.fireballCastSound = Clip("fireball_cast");
        fiend.gameObject.AddComponent<AudioSource>();
        return fiend;
    }

    private static BearBehaviour Bear(GameObject parent, float x, float y) {
        string head = "body/bones/spine_root/head_container/head";
        // The bear passes one head path as both head and hands, and has radius 0.6 against the 0.4
        // of the other walkers.
        BearBehaviour bear = Walker<BearBehaviour>("Bear", parent, x, y, 0.6f, 2f, head, head, 0.5f);
        bear.healthPoints = 3;
        bear.targetAccessableReactionSound = Clip("bear_roar");
        return bear;
    }

    private static T Slimer<T>(string name, GameObject parent, float x, float y) where T : SlimerBehaviour {
        // Slimers are 0.8 high and get no Body call and no head or hands paths; the MeshRenderer
        // is added before the behaviour.
        GameObject go = Character(name, parent, x, y, LAYER_ENEMY, 0.4f, 0.8f);
        SlimerAnimator(go);
        go.AddComponent<MeshRenderer>();
        return go.AddComponent<T>();
    }

    private static AudioSource Sound(GameObject go, string clip) {
        // Each call adds a new AudioSource, so two calls on one object leave two sources.
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = Clip(clip);
        return source;
    }

    /// <summary>
    /// GUIController: HUD controls in two scaled panels, options buttons, ammo and score, the state containers.
    /// </summary>
    private static void Gui() {
        // The UI Root sits at y 1000, where the menu scene also puts its root.
        GameObject gui = Obj("GUIController", Obj("UI Root", null, 0f, 1000f));
        UserGUI userGui = gui.AddComponent<UserGUI>();
        userGui.hudPanel = Obj("HUD", gui);
        GameObject left = Obj("LeftControls", userGui.hudPanel, -400f, -250f);
        GameObject right = Obj("RightControls", userGui.hudPanel, 400f, -250f);
        // Each control names an input axis and its value: left -1 and right 1 on Horizontal, up 1
        // and down -1 on Vertical, and 1 for jump, fire, interact and fall.
        Control("LeftButton", left, "Horizontal", -1f);
        Control("RightButton", left, "Horizontal", 1f);
        Control("UpButton", left, "Vertical", 1f);
        Control("DownButton", left, "Vertical", -1f);
        Control("JumpButton", right, "Jump", 1f);
        Control("FireButton", right, "Fire", 1f);
        Control("InteractButton", right, "Interact", 1f);
        Control("FallButton", right, "Fall", 1f);
        Option("PauseButton", userGui.hudPanel, GuiOptionsButton.ButtonType.Pause);
        // MobileControlsScale gets both control panels; the menu's scale page previews the same
        // component on a mock.
        userGui.hudPanel.AddComponent<MobileControlsScale>().panels = new[] { left.transform, right.transform };
        AmmoIndicator ammo = Obj("Ammo", userGui.hudPanel).AddComponent<AmmoIndicator>();
        ammo.patronsGrid = Obj("AmmoGrid", ammo.gameObject).AddComponent<UIGrid>();
        ammo.patronsGrid.cellWidth = 40f;
        // The patron sprite is the prefab for each entry in the ammo grid, whose cells are 40
        // wide.
        ammo.patronPrefab = Sprite("Patron", ammo.gameObject, "patron");
        ammo.normalAmmoColor = Color.white;
        ammo.emtyAmmoColor = Color.gray;
        userGui.ammoIndicator = ammo;
        userGui.scoreLabel = Label("Score", userGui.hudPanel, "0");
        userGui.pauseContainer = Hidden(Obj("PauseContainer", gui));
        userGui.deathContainer = Hidden(Obj("DeathContainer", gui));
        userGui.winContainer = Hidden(Obj("WinContainer", gui));
        userGui.loadingPlaceholder = Hidden(Obj("LoadingPlaceholder", gui));
    }

    private static void Control(string name, GameObject panel, string axis, float onValue) {
        GuiControlButton button = Button<GuiControlButton>(name, panel);
        button.axis = axis;
        button.onValue = onValue;
    }

    /// <summary>
    /// The rules of a story level with its pause, death and win menu prefabs.
    /// </summary>
    private static void StoryRules() {
        GameRulesStory rules = Obj("GameRules").AddComponent<GameRulesStory>();
        // The pause menu is built the same way for story and survival rules.
        rules.pauseMenuPrefab = PauseMenu();
        rules.gameOverMenuPrefab = StoryDeathMenu();
        rules.winMenuPrefab = StoryWinMenu();
    }

    private static GameObject PauseMenu() {
        GameObject menu = Prefab("PauseMenu");
        menu.AddComponent<CommonMenuPause>();
        Option("PauseResume", menu, GuiOptionsButton.ButtonType.Resume);
        Option("PauseRestart", menu, GuiOptionsButton.ButtonType.Restart);
        Option("PauseHome", menu, GuiOptionsButton.ButtonType.Home);
        Option("PauseSound", menu, GuiOptionsButton.ButtonType.Sound);
        Option("PauseMusic", menu, GuiOptionsButton.ButtonType.Music);
        return menu;
    }

    /// <summary>
    /// A death menu's buttons answer only once the intro tween has ended and turned their colliders on.
    /// </summary>
    private static GameObject[] DeathButtons(GameObject menu, string prefix) {
        // Both buttons get trigger colliders created disabled, so Commands.Execute reports that
        // they do not respond yet until the colliders are enabled.
        GameObject[] buttons = { Option(prefix + "Restart", menu, GuiOptionsButton.ButtonType.Restart).gameObject,
            Option(prefix + "Home", menu, GuiOptionsButton.ButtonType.Home).gameObject };
        foreach (GameObject button in buttons) {
            BoxCollider box = button.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.enabled = false;
        }
        // The intro tween runs on the menu itself and names OnTweenFinish on the menu.
        Tween(menu, menu, "OnTweenFinish", 0.5f);
        return buttons;
    }

    private static GameObject StoryDeathMenu() {
        GameObject menu = Prefab("StoryDeathMenu");
        StoryMenuDeath death = menu.AddComponent<StoryMenuDeath>();
        death.time = Label("DeathTime", menu, "");
        death.deathImage = Sprite("DeathImage", menu, "");
        death.buttons = DeathButtons(menu, "Death");
        return menu;
    }

    private static GameObject SurvivalDeathMenu() {
        GameObject menu = Prefab("SurvivalDeathMenu");
        SurvivalMenuDeath death = menu.AddComponent<SurvivalMenuDeath>();
        death.time = Label("DeathTime", menu, "");
        death.scores = Label("DeathScore", menu, "");
        death.kills = Label("DeathKills", menu, "");
        death.deathImage = Sprite("DeathImage", menu, "");
        death.buttons = DeathButtons(menu, "Death");
        return menu;
    }

    private static GameObject StoryWinMenu() {
        GameObject menu = Prefab("StoryWinMenu");
        Sound(menu, "ivan_laugh");
        StoryMenuWin win = menu.AddComponent<StoryMenuWin>();
        win.scores = Label("WinScore", menu, "");
        win.time = Label("WinTime", menu, "");
        win.specialItemIcon = Sprite("WinBonusIcon", menu, "");
        // The bonus icon's rotation starts disabled, like the figure tweens below.
        win.specialItemIcon.gameObject.AddComponent<TweenRotation>().enabled = false;
        win.specialItemLabel = Label("WinBonusLabel", menu, "Bonus!");
        win.specialItemGlow = Sprite("WinBonusGlow", menu, "glow");
        win.specialItemQuestion = Label("WinBonusQuestion", menu, "?");
        GameObject ivan = Obj("IvanFigure", menu);
        // The figure gets a tween from Tween plus a TweenRotation, and all of them start disabled.
        win.tweenObjects = new[] { Tween(ivan, null, null, 1f), ivan.AddComponent<TweenRotation>() };
        foreach (UITweener tween in win.tweenObjects) {
            tween.enabled = false;
        }
        win.rateButton = Button<ActionButton>("WinRate", menu);
        // The next button is both a NextLevel option and an ActionButton, and win.nextLevel keeps
        // the ActionButton.
        GameObject next = Option("WinNext", menu, GuiOptionsButton.ButtonType.NextLevel).gameObject;
        win.nextLevel = next.AddComponent<ActionButton>();
        Option("WinRestart", menu, GuiOptionsButton.ButtonType.Restart);
        Option("WinHome", menu, GuiOptionsButton.ButtonType.Home);
        // The last-level pane starts hidden and holds the titles, whose container sits 300 below
        // with the thanks text.
        win.lastStoryLevelPane = Hidden(Obj("LastLevelPane", menu));
        TitlesPanel titles = Obj("Titles", win.lastStoryLevelPane).AddComponent<TitlesPanel>();
        titles.titlesContainer = Obj("TitlesContainer", titles.gameObject, 0f, -300f);
        titles.textPanel = Label("TitlesText", titles.titlesContainer, "Thanks for playing").gameObject;
        // A second tween on the menu names PlayIvanAnimation as its message.
        Tween(menu, menu, "PlayIvanAnimation", 0.5f);
        return menu;
    }

    /// <summary>
    /// The prefab controller with every effect it hands out, each a pooled prefab.
    /// </summary>
    private static void PrefabControllerWithPrefabs() {
        PrefabController prefabController = Obj("PrefabController").AddComponent<PrefabController>();
        prefabController.psBlood = Particles("BloodPs");
        prefabController.psSolid = Particles("SolidPs");
        prefabController.psBloodSlimer = Particles("BloodSlimerPs");
        prefabController.psMeatDecay = Particles("MeatDecayPs");
        prefabController.psFireExplode = Particles("FireExplodePs");
        prefabController.shotSmoke = Particles("ShotSmokePs");
        prefabController.fireballCast = Particles("FireballCastPs");
        prefabController.psMeatBlood = Particles("MeatBloodPs");
        prefabController.psBricksCrash = Particles("BricksCrashPs");
        prefabController.psStepDust = Particles("StepDustPs");
        prefabController.psBossHeadExplosion = Particles("BossHeadExplosionPs");
        prefabController.psShotShell = Particles("ShotShellPs");
        prefabController.psElectircSparcles = Particles("ElectricSparclesPs");
        prefabController.psLightningballExplosion = Particles("LightningballExplosionPs");

        GameObject rising = Pooled("RisingNumber");
        rising.AddComponent<TextMesh>();
        rising.AddComponent<RisingNumber>();
        prefabController.risingText = rising;

        GameObject fireball = Pooled("Fireball");
        // Both projectiles use LAYER_PROJECTILE and a Rigidbody; the fireball's 0.4 box is made a
        // trigger, while the lightning's 0.5 box keeps its default.
        fireball.layer = LAYER_PROJECTILE;
        fireball.AddComponent<Rigidbody>();
        BoxCollider fireballBox = fireball.AddComponent<BoxCollider>();
        fireballBox.size = new Vector3(0.4f, 0.4f, 0.4f);
        fireballBox.isTrigger = true;
        fireball.AddComponent<FireballBehaviour>();
        prefabController.fireball = fireball;

        GameObject lightning = Pooled("Lightning");
        lightning.layer = LAYER_PROJECTILE;
        lightning.AddComponent<Rigidbody>();
        lightning.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        lightning.AddComponent<LightningBehaviour>();
        prefabController.lightning = lightning;

        GameObject splatter = Pooled("BloodSplatterDecal");
        // The single variant is the Splatter child, and Find fetches it back to add the Projector.
        splatter.AddComponent<BloodSplatter>().splatters = new[] { Obj("Splatter", splatter) };
        splatter.transform.Find("Splatter").gameObject.AddComponent<Projector>();
        prefabController.bloodSplatter = splatter;

        GameObject panel = Prefab("CharacterInfoPanel");
        CharacterInfoPanel info = panel.AddComponent<CharacterInfoPanel>();
        // The speech point is 1.5 above the panel; the bubble's TextMesh becomes the controller's
        // text.
        info.speechController = Obj("Speech", panel, 0f, 1.5f).AddComponent<PlayerSpeechController>();
        info.speechController.bubble = Obj("SpeechBubble", info.speechController.gameObject);
        info.speechController.text = info.speechController.bubble.AddComponent<TextMesh>();
        info.deathController = Obj("Death", panel).AddComponent<PlayerDeathController>();
        prefabController.characterInfoPanel = panel;
    }

    private static GameObject Pooled(string name) {
        GameObject go = Prefab(name);
        // A pooled prefab differs from a plain one only by PrefabControllerPoolItem.
        go.AddComponent<PrefabControllerPoolItem>();
        return go;
    }

    private static GameObject Particles(string name) {
        GameObject go = Pooled(name);
        // Every particle effect is pooled, has a duration of 0.5 and carries
        // ParticleSystemAutoDestroy.
        go.AddComponent<ParticleSystem>().duration = 0.5f;
        go.AddComponent<ParticleSystemAutoDestroy>();
        return go;
    }
}
