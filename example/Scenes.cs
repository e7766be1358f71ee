using System.Reflection;
using UnityEngine;

/// <summary>
/// The scenes, built as the game's inspector would have saved them and registered with the engine by index:
/// 0 menu, 1-7 story levels, 8 boss fight, 9-10 survival, 11 test rigs. This file holds the builders every
/// scene shares; MenuScene.cs and LevelScenes.cs put them together.
/// </summary>
public static partial class Scenes {

    public const int LAYER_GROUND = 8;
    public const int LAYER_STAIRS = 9;
    public const int LAYER_ENEMY = 10;
    public const int LAYER_PLAYER = 11;
    public const int LAYER_DEAD = 13;
    public const int LAYER_BOSS = 14;
    public const int LAYER_PROJECTILE = 15;
    public const int LAYER_DEAD_BEAR = 16;
    public const int LAYER_FLYING = 18;
    public const int LAYER_STATIC = 20;

    private static GameObject prefabs;

    public static void Register() {
        EngineHost.RegisterScene(0, BuildMenu);
        for (int level = 1; level <= 7; level++) {
            int storyLevel = level;
            EngineHost.RegisterScene(level, () => BuildStoryLevel(storyLevel));
        }
        EngineHost.RegisterScene(8, BuildBossFight);
        EngineHost.RegisterScene(9, () => BuildSurvival(9));
        EngineHost.RegisterScene(10, () => BuildSurvival(10));
        EngineHost.RegisterScene(11, BuildTestRigs);
        // The project's layer collision matrix: dead bodies (13 walkers, 16 bears) and jumping slimers (18) pass
        // through the characters, dead bodies through the projectiles too.
        foreach (int dead in new[] { LAYER_DEAD, LAYER_DEAD_BEAR }) {
            foreach (int other in new[] { LAYER_ENEMY, LAYER_PLAYER, LAYER_DEAD, LAYER_BOSS, LAYER_DEAD_BEAR, LAYER_FLYING, LAYER_PROJECTILE }) {
                Physics.IgnoreLayerCollision(dead, other);
            }
        }
        // Fireballs and lightning balls fly through the plain areas (layer 0) and the boss.
        Physics.IgnoreLayerCollision(LAYER_PROJECTILE, 0);
        Physics.IgnoreLayerCollision(LAYER_PROJECTILE, LAYER_BOSS);
        Physics.IgnoreLayerCollision(LAYER_FLYING, LAYER_ENEMY);
        Physics.IgnoreLayerCollision(LAYER_FLYING, LAYER_PLAYER);
    }

    /// <summary>
    /// Every scene starts with its copy of the app controller; a copy arriving with a later scene removes itself.
    /// </summary>
    public static ApplicationController AppController() {
        GameObject go = Obj("ApplicationController");
        ApplicationController app = go.AddComponent<ApplicationController>();
        app.commonFont = Obj("CommonFont", go).AddComponent<UIFont>();
        app.chineseFont = Obj("ChineseFont", go).AddComponent<UIFont>();
        return app;
    }

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
        GameObject go = new GameObject(name);
        if (parent != null) {
            go.transform.SetParent(parent.transform, false);
        }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static GameObject Hidden(GameObject go) {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A prefab: kept under the scene's inactive container, so nothing runs on it until it is cloned.
    /// </summary>
    public static GameObject Prefab(string name) {
        return Obj(name, PrefabRoot());
    }

    public static GameObject PrefabRoot() {
        if (prefabs == null) {
            prefabs = Hidden(Obj("Prefabs"));
        }
        return prefabs;
    }

    /// <summary>
    /// Sets a field the inspector shows, private [SerializeField] ones included.
    /// </summary>
    public static void Set(object target, string field, object value) {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    public static UILabel Label(string name, GameObject parent, string text, string key = null) {
        UILabel label = Obj(name, parent).AddComponent<UILabel>();
        label.text = text;
        if (key != null) {
            label.gameObject.AddComponent<UILocalize>().key = key;
        }
        return label;
    }

    public static UISprite Sprite(string name, GameObject parent, string spriteName) {
        UISprite sprite = Obj(name, parent).AddComponent<UISprite>();
        sprite.spriteName = spriteName;
        return sprite;
    }

    public static T Button<T>(string name, GameObject parent) where T : Component {
        return Obj(name, parent).AddComponent<T>();
    }

    public static GuiOptionsButton Option(string name, GameObject parent, GuiOptionsButton.ButtonType type) {
        GuiOptionsButton button = Button<GuiOptionsButton>(name, parent);
        button.type = type;
        return button;
    }

    /// <summary>
    /// The intro tween of a menu: when it ends it sends its message to the menu.
    /// </summary>
    public static UITweener Tween(GameObject target, GameObject receiver, string message, float duration) {
        UITweener tween = target.AddComponent<UITweener>();
        tween.duration = duration;
        tween.eventReceiver = receiver;
        tween.callWhenFinished = message;
        return tween;
    }

    public static AudioClip Clip(string name) {
        return new AudioClip { name = name, length = 1f };
    }

    public static Texture2D Texture(string name) {
        return new Texture2D(64, 64) { name = name };
    }

    private static Mesh Quad() {
        Mesh mesh = new Mesh();
        mesh.vertices = new[] { new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
        mesh.RecalculateBounds();
        return mesh;
    }

    private static GameObject Surface(string name, GameObject parent, float left, float bottom, int layer) {
        GameObject go = Obj(name, parent, left + 0.5f, bottom + 0.5f);
        go.layer = layer;
        go.AddComponent<MeshFilter>().mesh = Quad();
        go.AddComponent<MeshRenderer>();
        go.AddComponent<BoxCollider>();
        return go;
    }

    /// <summary>
    /// Floors, walls and platforms, sized with WallConstructor as the editor would: bottom-left corner kept.
    /// </summary>
    public static GameObject Wall(string name, GameObject parent, float left, float bottom, float width, float height, int layer = LAYER_GROUND) {
        GameObject go = Surface(name, parent, left, bottom, layer);
        WallConstructor wall = go.AddComponent<WallConstructor>();
        wall.width = width;
        wall.height = height;
        wall.u_size = 1;
        wall.v_size = 1;
        wall.SetWallParameters();
        return go;
    }

    /// <summary>
    /// A column of steps built with StairsConstructor under the StairsContainer; the player can stand on top
    /// and drop through it.
    /// </summary>
    public static GameObject Stairs(string name, GameObject container, float left, float bottom, int count) {
        GameObject go = Surface(name, container, left, bottom, LAYER_STAIRS);
        go.collider.isTrigger = true;
        StairsConstructor stairs = go.AddComponent<StairsConstructor>();
        stairs.stairsCount = count;
        stairs.u_size = 1;
        stairs.v_size = 1;
        stairs.SetStairsParameters();
        foreach (Transform step in go.transform) {
            step.gameObject.layer = LAYER_STAIRS;
        }
        return go;
    }

    /// <summary>
    /// An area that reacts to whoever walks into it.
    /// </summary>
    public static T Area<T>(string name, GameObject parent, float x, float y, float width, float height) where T : Component {
        GameObject go = Obj(name, parent, x, y);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(width, height, 2);
        return go.AddComponent<T>();
    }

    public static GameObject Character(string name, GameObject parent, float x, float y, int layer, float radius, float height) {
        GameObject go = Obj(name, parent, x, y);
        go.layer = layer;
        CharacterController controller = go.AddComponent<CharacterController>();
        controller.radius = radius;
        controller.height = height;
        return go;
    }

    /// <summary>
    /// The body parts a walker turns: the head and the part that aims.
    /// </summary>
    public static void Body(GameObject go, string headPath, string handsPath) {
        foreach (string path in new[] { headPath, handsPath }) {
            Transform current = go.transform;
            foreach (string part in path.Split('/')) {
                current = current.Find(part) ?? Obj(part, current.gameObject).transform;
            }
        }
        go.transform.Find(headPath).gameObject.AddComponent<MeshRenderer>();
    }

    /// <summary>
    /// The Mecanim controller of the walkers: one looping state per bool, actions per trigger.
    /// </summary>
    public static Animator WalkerAnimator(GameObject go, float attackLength, string followState = "base.follow") {
        Animator animator = go.AddComponent<Animator>();
        animator.DeclareBool("toIdle", "base.idle");
        animator.DeclareBool("toRun", "base.run");
        animator.DeclareBool("toJump", "base.jump");
        animator.DeclareBool("toFollow", followState);
        animator.DeclareTrigger("toAttack", "base.attack", attackLength);
        animator.DeclareEvent("base.attack", attackLength * 0.9f, "OnAttackDone");
        animator.DeclareTrigger("toHarm", "base.harm", 0.3f);
        animator.DeclareTrigger("toDeath1", "base.death1", 1f, false);
        animator.DeclareTrigger("toDeath2", "base.death2", 1f, false);
        return animator;
    }

    public static Animator SlimerAnimator(GameObject go) {
        Animator animator = go.AddComponent<Animator>();
        animator.DeclareBool("toIdle", "base.idle");
        animator.DeclareBool("toRun", "base.run");
        animator.DeclareBool("toJump", "base.jump");
        animator.DeclareBool("toDeath", "base.death");
        return animator;
    }

    /// <summary>
    /// An on/off machine part: switchOn and switchOff triggers, off at first.
    /// </summary>
    public static Animator SwitchAnimator(GameObject go) {
        Animator animator = go.AddComponent<Animator>();
        animator.DeclareTrigger("switchOff", "base.off", 0.5f, false);
        animator.DeclareTrigger("switchOn", "base.on", 0.5f, false);
        return animator;
    }
}
