// The start: does the host's part that Unity does for the game. It sets the save folder, starts the stand-in game
// server, builds each scene's objects from the game's classes (as the scene files would) and runs the player loop
// frame by frame, printing the boot steps the game reaches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BackOfficeSDK;
using DevToDev;
using Match3Engine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static readonly Assembly Game = typeof(PlayerLoop).Assembly;

    static int Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "editor") return Editor.Run();
        if (args.Length > 0 && args[0] == "traceback") return Traceback.Run();
        string saves = Path.Combine(Path.GetTempPath(), "game-example-" + Guid.NewGuid().ToString("N"));
        Application.persistentDataPath = saves;
        // Errors are printed once each (the stand-in writes every repeat to stderr).
        var seen = new HashSet<string>();
        Console.SetError(TextWriter.Null);
        Application.logMessageReceived += (text, stack, type) =>
        {
            if (type != LogType.Log && seen.Add(text + stack))
            {
                Console.WriteLine(type + ": " + text + (string.IsNullOrEmpty(stack) ? "" : "\n" + string.Join("\n", stack.Split('\n').Take(3))));
            }
        };

        int port = new Uri(ResourceManager.GetGeneralSettings().GetBaseURL()).Port;
        bool ours = true;
        try
        {
            LocalGameServer.Start(port);
            Console.WriteLine("[host] game server on 127.0.0.1:" + port);
        }
        catch (Exception e)
        {
            ours = false;
            Console.WriteLine("[host] no game server of ours on port " + port + ": " + e.Message);
        }

        // The device's side of the native dialogs (the privacy policy): the player accepts.
        AndroidJavaObject.onCall = (javaClass, method, args) =>
        {
            var proxy = args.OfType<AndroidJavaProxy>().FirstOrDefault();
            if (method == "showDialog" && proxy != null)
            {
                Console.WriteLine("[host] native dialog \"" + args[0] + "\": the player accepts");
                proxy.Invoke("onFirstButtonClick", new object[0]);
            }
        };

        SceneManager.RegisterScene("GameStart", BuildGameStart);
        SceneManager.RegisterScene("ZooScene", () =>
        {
            Root("Main Camera", typeof(Camera), typeof(PhysicsRaycaster), typeof(CameraController));
            Root("AudioManager", typeof(AudioManager));
            Root("ZooScene", typeof(GameController), typeof(LocationAssetManager));
            // The village's hub, a scene window: it registers itself with the main canvas when it wakes.
            Root("GameUI", typeof(RectTransform), typeof(Canvas), typeof(UIGameWindow));
        });
        GameController.OnGameReady += BuildPopups;
        SceneManager.RegisterScene("Match3Scene", BuildMatch3Scene);
        SceneManager.activeSceneChanged += (from, to) => Console.WriteLine("[host] active scene: " + to.name);

        bool done;
        try
        {
            SceneManager.LoadScene("GameStart");
            done = Run("the village", InVillage)
                && Run("the level's start", () =>
                {
                    // The player presses Play on the next level's task window. (The hub's level button before it looks
                    // the last level up in GameSettings.maxMatch3Levels, which the shipped settings leave empty.)
                    SceneLoader.Instance.TryStartMatch3();
                    return true;
                })
                && Run("a match-3 level", () => SessionAssistant.HasInstance && SessionAssistant.Instance.isPlaying && !SceneLoader.Instance.SceneLoadingScreenOpened())
                && Run("the level's end", () =>
                {
                    // The player leaves the level.
                    GameController.Instance.QuitMatch3Level();
                    return true;
                })
                && Run("the village again", InVillage);
        }
        finally
        {
            if (ours)
            {
                LocalGameServer.Stop();
            }
            PlayerLoop.Reset();
            if (Directory.Exists(saves))
            {
                Directory.Delete(saves, true);
            }
        }
        return done ? 0 : 1;
    }

    static string last;

    // Runs frames until the player's goal is reached, printing what the player sees as it changes.
    static bool Run(string goal, Func<bool> reached)
    {
        for (int frame = 0; frame < 60 * 60; frame++)
        {
            if (reached())
            {
                Console.WriteLine("[host] reached " + goal);
                return true;
            }
            PlayerLoop.RunFrame();
            string state = Describe();
            if (state != last)
            {
                Console.WriteLine("[host] " + state);
                last = state;
            }
        }
        Console.WriteLine("[host] did not reach " + goal);
        return false;
    }

    // The village with its loading screen closed and the hub open.
    static bool InVillage()
    {
        return SceneManager.GetActiveScene().name == "ZooScene" && !SceneLoader.Instance.SceneLoadingScreenOpened()
            && UIMainController.Instance.HasWindow("GameUI") && UIMainController.Instance.GetWindow("GameUI").IsWindowVisible();
    }

    // What the player would see: the scene the game is in and the windows open.
    static string Describe()
    {
        var windows = UnityEngine.Object.FindObjectsOfType<UIBaseWindow>().Where(w => w.gameObject.activeInHierarchy).Select(w => w.name);
        string scene = SceneLoader.HasInstance && SceneLoader.Instance.CurrentSceneName != "" ? SceneLoader.Instance.CurrentSceneName : SceneManager.GetActiveScene().name;
        return "scene " + scene + ", windows [" + string.Join(", ", windows) + "]";
    }

    // GameStart: the main canvas with the windows the boot opens before ui_main is loaded, the loader, the server
    // client with its updater, audio and analytics.
    static void BuildGameStart()
    {
        GameObject canvas = Root("Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster), typeof(RectTransform));
        canvas.SetActive(false);
        Child(canvas, "StartScreen", false, typeof(UIStartScreenWindow));
        GameObject loading = Child(canvas, "SceneLoadingScreen", false, typeof(UISceneLoadingScreen), typeof(Animation), typeof(UIWindowAnimation));
        // It fades in over half a second and out the same way back, as the prefab's animation does.
        Animation fade = loading.GetComponent<Animation>();
        fade.AddClip(new AnimationClip { name = "open", length = 0.5f }, "open");
        loading.GetComponent<UIWindowAnimation>().animations = new[] { fade };
        loading.GetComponent<UISceneLoadingScreen>().windowAnimation = loading.GetComponent<UIWindowAnimation>();
        // The level's loading screen shows a booster hint; the prefab's holds (at least) one.
        Match3LoadingAdvice advice = loading.GetComponentInChildren<Match3LoadingAdvice>(true);
        foreach (FieldInfo f in typeof(Match3LoadingAdvice).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.FieldType.IsArray && f.FieldType != typeof(GameObject[])))
        {
            f.SetValue(advice, Array.CreateInstance(f.FieldType.GetElementType(), 1));
        }
        Child(canvas, "SavesResolverWindow", false, typeof(UISavesResolver));
        Child(canvas, "LostConnection", false, typeof(UILostConnectionPopup));
        Add(canvas, typeof(UIMainController));
        canvas.SetActive(true);
        // The server client shares the loader's object, which outlives the start scene, so its polling goes on.
        Root("SceneLoader", typeof(SceneLoader), typeof(GameServerAPI), typeof(GameServerUpdater));
        Root("AudioManager", typeof(AudioManager));
        Root("AnalyticsController", typeof(AnalyticsController), typeof(DevToDevAnalyticsSystem), typeof(DorberoBackofficeAnalyticsSystem));
        Root("MarketingAnalyticsController", typeof(MarketingAnalyticsController), typeof(FacebookAnalyticsSystem), typeof(AppsFlyerAnalyticsSystem));
    }

    // Windows the game takes from the PopupDatabase (prefabs in the ui_main bundle), made when first needed there: once
    // the village is ready. They join the main canvas, closed.
    static void BuildPopups()
    {
        if (UIMainController.Instance.HasWindow("Journal"))
        {
            return;
        }
        Popup("Journal", typeof(UIQuestJournalWindow), go =>
        {
            typeof(UIQuestJournalWindow).GetField("_backTab", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(go.GetComponent<UIQuestJournalWindow>(), Child(go, "BackTab", true, typeof(Button)).transform);
            foreach (UIProgressBar bar in go.GetComponentsInChildren<UIProgressBar>(true))
            {
                bar.gameObject.AddComponent<Slider>();
            }
            // A quest list is a grid that makes its rows from a default row prefab.
            foreach (UIQuestsContainer quests in go.GetComponentsInChildren<UIQuestsContainer>(true))
            {
                quests.gameObject.AddComponent<GridLayoutGroup>();
                quests.elementTemplates.Add(new TemplateElement { name = "default", template = Template("QuestElement", typeof(UIQuestElement)).GetComponent<UIQuestElement>() });
            }
        });
        Popup("BankPopup", typeof(UIPackBankPopup));
        Popup("TaskPanel", typeof(UITaskPanelWindow), go => go.GetComponent<UITaskPanelWindow>().TaskInfoTemplate = Template("TaskInfo", typeof(UICollectTaskInfo)));
    }

    static void Popup(string name, Type type, Action<GameObject> setup = null)
    {
        GameObject go = Child(UIMainController.Instance.gameObject, name, false, type);
        setup?.Invoke(go);
        go.SetActive(true);
        go.GetComponent<UIBaseWindow>().HideWindowImmediately();
    }

    // Match3Scene: the assistants of the board, its camera, the HUD (its references filled as a prefab's) and the level
    // loader, which loads the player's level as the scene starts. The board's pieces are prefabs found through Resources.
    static void BuildMatch3Scene()
    {
        var scene = new GameObject("Match3Scene");
        scene.SetActive(false);
        foreach (Type[] components in new[] {
            new[] { typeof(ContentAssistant) }, new[] { typeof(FieldAssistant) }, new[] { typeof(Match3Engine.ObjectPool.PoolManager), typeof(SessionAssistant) },
            new[] { typeof(AnimationAssistant) }, new[] { typeof(AudioSource), typeof(AudioSource), typeof(AudioAssistant) }, new[] { typeof(ControlAssistant) },
            new[] { typeof(Camera), typeof(FieldCamera) }, new[] { typeof(LevelLoadController) } })
        {
            new GameObject(components.Last().Name, components).transform.SetParent(scene.transform, false);
        }
        scene.GetComponentInChildren<ContentAssistant>(true).cItems.AddRange(new[] {
            Prefab("SlotEmpty", typeof(Slot), typeof(SlotForChip), typeof(SlotGravity), typeof(SpriteRenderer), typeof(BoxCollider2D)),
            Prefab("SimpleChip", typeof(SimpleChip), typeof(SpriteRenderer), typeof(Animation)),
            Prefab("Chip_Clone", typeof(FlyingClonedItem), typeof(SpriteRenderer)),
            Prefab("Tile_energy_effect") });
        scene.GetComponentInChildren<LevelLoadController>(true).AutoLoad = true;
        HUDController hud = Child(scene, "HUD", true, typeof(RectTransform), typeof(HUDController)).GetComponent<HUDController>();
        hud.ProgressPanel.CollectSlotTemplate = Template("CollectSlot", typeof(UICollectTaskInfo));
        // The energy bar's rainbow is animated.
        hud.GetComponentInChildren<EnergyBar>(true).rainbow.gameObject.AddComponent<Animation>();
        scene.GetComponentInChildren<SessionAssistant>(true).pool = scene.GetComponentInChildren<Match3Engine.ObjectPool.PoolManager>(true);
        scene.SetActive(true);
    }

    static GameObject Prefab(string name, params Type[] components)
    {
        Resources.RegisterAsset("Assets/Resources/Match3/" + name, () =>
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.SetActive(false);
            foreach (Type c in components)
            {
                go.AddComponent(c);
            }
            return go;
        });
        return Resources.Load<GameObject>("Match3/" + name);
    }

    // A UI prefab: built and wired, kept out of play.
    static GameObject Template(string name, params Type[] components)
    {
        GameObject go = Root(name, components.Prepend(typeof(RectTransform)).ToArray());
        go.SetActive(false);
        return go;
    }

    static GameObject Root(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        foreach (Type c in components)
        {
            Add(go, c);
        }
        go.SetActive(true);
        return go;
    }

    // Built inactive, so that Awake runs once the serialized references are set, as when a scene or prefab loads.
    static GameObject Child(GameObject parent, string name, bool active, params Type[] components)
    {
        GameObject go = New(name, parent.transform);
        foreach (Type c in components)
        {
            Add(go, c);
        }
        go.SetActive(active);
        return go;
    }

    // Inactive, under its parent; a child of a UI object is a UI object (a RectTransform) too.
    static GameObject New(string name, Transform parent)
    {
        var go = parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        return go;
    }

    static void Add(GameObject go, Type type)
    {
        Wire(go.GetComponent(type) ?? go.AddComponent(type));
    }

    // As Unity's serializer and a prefab would: unset serialized arrays and lists are empty, and each unset reference
    // to an object or a component gets the one above it or a child holding one (wired the same way, a few levels down).
    static void Wire(Component c, int depth = 0)
    {
        Wire(c, c, depth);
    }

    static void Wire(object o, Component c, int depth)
    {
        for (Type t = o.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                bool serialized = f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute)) : f.IsDefined(typeof(SerializeField));
                Type type = Concrete(f.FieldType);
                // A serializable class held in a field is made when the component is (as Unity's loading does); its
                // references are wired the same way.
                if (serialized && depth < 3 && f.GetValue(o) != null && !(f.GetValue(o) is UnityEngine.Object) && type != null && type.IsSerializable && type.Assembly == Game && !(type.Namespace ?? "").StartsWith("UnityEngine"))
                {
                    Wire(f.GetValue(o), c, depth + 1);
                }
                // A prefab's set of objects to choose from holds (at least) one.
                if (serialized && depth <= 3 && f.FieldType == typeof(GameObject[]) && ((GameObject[])f.GetValue(o) ?? new GameObject[0]).Length == 0)
                {
                    f.SetValue(o, new[] { Child(c.gameObject, f.Name, false) });
                }
                if (!serialized || f.GetValue(o) != null && !(f.GetValue(o) is UnityEngine.Object) || (f.GetValue(o) as UnityEngine.Object))
                {
                    continue;
                }
                if (f.FieldType.IsArray)
                {
                    f.SetValue(o, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(o, Activator.CreateInstance(f.FieldType));
                }
                else if (type == null || depth > 3)
                {
                    continue;
                }
                else if (type == typeof(Material))
                {
                    f.SetValue(o, new Material((Shader)null));
                }
                else if (Up(c, f.FieldType) != null)
                {
                    f.SetValue(o, Up(c, f.FieldType));
                }
                // A window is looked up by name when needed, never made as a part of another object.
                else if (typeof(UIBaseWindow).IsAssignableFrom(type))
                {
                    continue;
                }
                else if (type == typeof(GameObject))
                {
                    f.SetValue(o, Child(c.gameObject, f.Name, Live(f)));
                }
                // A Transform field points into the hierarchy (UIMainController.windowsRoot falls back to its own).
                else if (typeof(Component).IsAssignableFrom(type) && !typeof(Transform).IsAssignableFrom(type) && !IsSingleton(type))
                {
                    GameObject child = New(f.Name, c.transform);
                    Component added = child.GetComponent(type) ?? child.AddComponent(type);
                    f.SetValue(o, added);
                    Wire(added, depth + 1);
                    child.SetActive(Live(f));
                }
            }
        }
    }

    // A prefab or a template is a source of copies, not a live object.
    static bool Live(FieldInfo f)
    {
        return !new[] { "prefab", "template" }.Any(w => f.Name.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0);
    }

    // A reference back to an object the component sits under points at it, as a prefab's would.
    static Component Up(Component c, Type type)
    {
        Transform p = c.transform;
        while (p != null && !(typeof(Component).IsAssignableFrom(type) && p.GetComponent(type)))
        {
            p = p.parent;
        }
        return p == null ? null : p.GetComponent(type);
    }

    // An abstract field type (TMP_Text) gets a class that derives from it.
    static Type Concrete(Type t)
    {
        return !t.IsAbstract ? t : Game.GetTypes().FirstOrDefault(x => t.IsAssignableFrom(x) && !x.IsAbstract && !x.ContainsGenericParameters);
    }

    static bool IsSingleton(Type t)
    {
        for (; t != null; t = t.BaseType)
        {
            if (t.IsGenericType && t.Name.Contains("Singleton"))
            {
                return true;
            }
        }
        return false;
    }
}
