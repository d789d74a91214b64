// The host's part for the game's scenes, which Unity would load from scene files: each builder makes the objects a
// scene holds from the game's classes, places the shipped prefabs the scene holds and sets the scene's references
// to shipped prefabs. Windows opened by name and every other prefab come from the game's own data.
using System;
using System.Reflection;
using BackOfficeSDK;
using DevToDev;
using Match3Engine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        SceneManager.RegisterScene("GameStart", BuildGameStart);
        SceneManager.RegisterScene("ZooScene", BuildZooScene);
        SceneManager.RegisterScene("Match3Scene", BuildMatch3Scene);
    }

    // GameStart: the main canvas with the windows the boot opens before ui_main is loaded, the loader, the server
    // client with its updater, audio and analytics.
    public static void BuildGameStart()
    {
        GameObject canvas = Root("Canvas", false, typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster), typeof(RectTransform));
        foreach (string window in new[] { "StartScreen", "SceneLoadingScreen", "SavesResolverWindow", "LostConnection" })
        {
            Place("Assets/Prefabs/UI/" + window + ".prefab", canvas.transform, false);
        }
        canvas.AddComponent<UIMainController>();
        canvas.SetActive(true);
        // The server client shares the loader's object, which outlives the start scene, so its polling goes on.
        Root("SceneLoader", true, typeof(SceneLoader), typeof(GameServerAPI), typeof(GameServerUpdater));
        Audio();
        Root("AnalyticsController", true, typeof(AnalyticsController), typeof(DevToDevAnalyticsSystem), typeof(DorberoBackofficeAnalyticsSystem));
        GameObject marketing = Root("MarketingAnalyticsController", false, typeof(MarketingAnalyticsController), typeof(FacebookAnalyticsSystem), typeof(AppsFlyerAnalyticsSystem));
        var controller = marketing.GetComponent<MarketingAnalyticsController>();
        controller.facebookAnalyticsSystem = marketing.GetComponent<FacebookAnalyticsSystem>();
        controller.appsFlyerAnalyticsSystem = marketing.GetComponent<AppsFlyerAnalyticsSystem>();
        marketing.SetActive(true);
    }

    // ZooScene: the village's camera, audio, the game controller with the location's assets and buildings, and the hub window.
    public static void BuildZooScene()
    {
        GameObject camera = Root("Main Camera", false, typeof(Camera), typeof(PhysicsRaycaster), typeof(KeyboardInputController), typeof(CameraController));
        camera.tag = "MainCamera";
        var cameraController = camera.GetComponent<CameraController>();
        cameraController.inputController = camera.GetComponent<KeyboardInputController>();
        // The scene's speed of the camera's moves and the distance at which a move has arrived.
        cameraController.defaultLerpValue = 5f;
        cameraController.epsilon = 0.01f;
        // The puzzle's camera, live only while a puzzle is played.
        Set(cameraController, "puzzleCamera", Root("Puzzle Camera", false, typeof(Camera)).GetComponent<Camera>());
        camera.SetActive(true);
        Audio();
        Root("ZooScene", true, typeof(GameController), typeof(LocationAssetManager));
        // The location with its buildings; their art is a blank placeholder.
        Place("Assets/Prefabs/Locations/Location.prefab", null, true);
        // The village's hub, a scene window: it registers itself with the main canvas when it wakes.
        Place("Assets/Prefabs/UI/GameUI.prefab", null, true);
    }

    // Match3Scene: the board's assistants with the board's prefabs and the pool's effects, its camera, the HUD and the
    // level loader, which loads the player's level as the scene starts.
    public static void BuildMatch3Scene()
    {
        var scene = new GameObject("Match3Scene");
        scene.SetActive(false);
        T Add<T>(params Type[] more) where T : Component
        {
            var go = new GameObject(typeof(T).Name, more);
            go.transform.SetParent(scene.transform, false);
            return go.AddComponent<T>();
        }
        ContentAssistant content = Add<ContentAssistant>();
        foreach (string item in new[] { "SlotEmpty", "SimpleChip", "Bomb_R0", "Bomb_R1", "Bomb_R2", "Bomb_R3", "SwapRocket", "Rainbow", "SmoothLightning", "Rainbow_Crush", "Rainbow_CrushOut", "EmptyChip", "Bomb_Appear", "Raker", "Chip_Clone", "FlyCoin", "Colba_Line_Light_Effect", "Tile_energy_effect", "Clock_Ray_glow", "Clock_Ray_glow_finish", "Clock_energy_effect" })
        {
            content.cItems.Add(Resources.LoadAssetAtPath<GameObject>("Assets/Prefabs/Match3/" + item + ".prefab"));
        }
        Add<FieldAssistant>();
        var pool = Add<Match3Engine.ObjectPool.PoolManager>();
        Set(pool, "pooled", Array.ConvertAll(new[] { Match3Engine.Constants.MatchEffect, "SparckNoize_Particle", "LevelCompleteParticle", "BombCrush_R0", "BombCrush_R1", "BombCrush_R2", "BombCrush_R3", "shovel_effect", "ExplosionChainEffect", "ChipDefeatEffect",
                "Glow", "Dust_box", "HoneyTap", "PokeEffect", "IceCrush", "Ray_cross_once", "Mud_effect_0", "Mud_effect_1", "Mud_effect_2", "Bush_Ledibug_effect", "CoconutCrush", "CoconutCrushLeafs",
                "PearlShell_glowEffect", "Cream_Crush", "Brith_cream", "Butterfly_Dead_effect", "ParrotEggCrushEffect", "BlockCrush_Box", "BlockCrush_ColorMask", "BlockCrush_Stone", "BlockCrush_CartonBox", "BlockCrush_Litchi" },
            effect => Resources.LoadAssetAtPath<GameObject>("Assets/Prefabs/Match3/Effects/" + effect + ".prefab")));
        Add<SessionAssistant>().pool = pool;
        Add<AnimationAssistant>();
        Add<AudioAssistant>(typeof(AudioSource), typeof(AudioSource));
        FieldCamera field = Add<FieldCamera>(typeof(Camera));
        foreach (string size in new[] { "_4x3CameraSize", "_3x2CameraSize", "_16x10CameraSize", "_16x9CameraSize" })
        {
            Set(field, size, 5f);
        }
        Set(Add<ControlAssistant>(), "controlCamera", field.GetComponent<Camera>());
        Place("Assets/Prefabs/Match3/HUD.prefab", scene.transform, true);
        Add<LevelLoadController>().AutoLoad = true;
        scene.SetActive(true);
    }

    static void Audio()
    {
        GameObject go = Root("AudioManager", false, typeof(AudioManager), typeof(AmbientSoundPlayerController));
        var audio = go.GetComponent<AudioManager>();
        audio.gameMusic = go.AddComponent<AudioSource>();
        audio.uiAudioSource = go.AddComponent<AudioSource>();
        audio.sceneAudioSource = go.AddComponent<AudioSource>();
        audio.loadingAudioSource = go.AddComponent<AudioSource>();
        audio.ambientPlayers = go.GetComponent<AmbientSoundPlayerController>();
        audio.ambientPlayers.player1.source = go.AddComponent<AudioSource>();
        audio.ambientPlayers.player2.source = go.AddComponent<AudioSource>();
        go.SetActive(true);
    }

    // A private serialized field, as the scene file sets it.
    static void Set(Component c, string field, object value)
    {
        c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, value);
    }

    // An instance of a shipped prefab in the scene, named as the scene names it; it wakes once named.
    static GameObject Place(string prefab, Transform parent, bool active)
    {
        GameObject source = Resources.LoadAssetAtPath<GameObject>(prefab);
        source.SetActive(false);
        GameObject go = UnityEngine.Object.Instantiate(source, parent, false);
        source.SetActive(true);
        go.name = source.name;
        go.SetActive(active);
        return go;
    }

    // Built inactive, so that Awake runs once the scene's references are set.
    static GameObject Root(string name, bool active, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (Type c in components)
        {
            go.AddComponent(c);
        }
        go.SetActive(active);
        return go;
    }
}
