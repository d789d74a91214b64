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

    static int Main()
    {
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
        SceneManager.RegisterScene("Match3Scene", () => Root("Match3Scene", typeof(SessionAssistant), typeof(LevelLoadController), typeof(FieldCamera), typeof(BoostManager), typeof(ControlAssistant)));
        SceneManager.activeSceneChanged += (from, to) => Console.WriteLine("[host] active scene: " + to.name);

        string reached;
        try
        {
            SceneManager.LoadScene("GameStart");
            string last = null;
            for (int frame = 0; frame < 60 * 30; frame++)
            {
                PlayerLoop.RunFrame();
                string state = Describe();
                if (state != last)
                {
                    Console.WriteLine("[host] frame " + frame + ": " + state);
                    last = state;
                }
                if (SceneManager.GetActiveScene().name == "ZooScene" && frame > 60 * 5)
                {
                    break;
                }
            }
            reached = SceneManager.GetActiveScene().name;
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
        Console.WriteLine("[host] reached scene " + reached);
        return 0;
    }

    // What the player would see: the active scene and the windows open on the main canvas.
    static string Describe()
    {
        var windows = UnityEngine.Object.FindObjectsOfType<UIBaseWindow>().Where(w => w.gameObject.activeInHierarchy).Select(w => w.name);
        return "scene " + SceneManager.GetActiveScene().name + ", windows [" + string.Join(", ", windows) + "]";
    }

    // GameStart: the main canvas with the windows the boot opens before ui_main is loaded, the loader, the server
    // client with its updater, audio and analytics.
    static void BuildGameStart()
    {
        GameObject canvas = Root("Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster), typeof(RectTransform));
        canvas.SetActive(false);
        Child(canvas, "StartScreen", false, typeof(UIStartScreenWindow));
        Child(canvas, "SceneLoadingScreen", false, typeof(UISceneLoadingScreen));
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
        var main = UIMainController.Instance;
        if (main.HasWindow("Journal"))
        {
            return;
        }
        var journal = Child(main.gameObject, "Journal", false, typeof(UIQuestJournalWindow)).GetComponent<UIQuestJournalWindow>();
        typeof(UIQuestJournalWindow).GetField("_backTab", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(journal, Child(journal.gameObject, "BackTab", true, typeof(Button)).transform);
        journal.gameObject.SetActive(true);
        journal.HideWindowImmediately();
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
        for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                bool serialized = f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute)) : f.IsDefined(typeof(SerializeField));
                if (!serialized || f.GetValue(c) != null && !(f.GetValue(c) is UnityEngine.Object) || (f.GetValue(c) as UnityEngine.Object))
                {
                    continue;
                }
                Type type = Concrete(f.FieldType);
                if (f.FieldType.IsArray)
                {
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
                else if (type == null || depth > 2)
                {
                    continue;
                }
                else if (Up(c, f.FieldType) != null)
                {
                    f.SetValue(c, Up(c, f.FieldType));
                }
                else if (type == typeof(GameObject))
                {
                    f.SetValue(c, Child(c.gameObject, f.Name, Live(f)));
                }
                // A Transform field points into the hierarchy (UIMainController.windowsRoot falls back to its own).
                else if (typeof(Component).IsAssignableFrom(type) && !typeof(Transform).IsAssignableFrom(type) && !IsSingleton(type))
                {
                    GameObject child = New(f.Name, c.transform);
                    Component added = child.GetComponent(type) ?? child.AddComponent(type);
                    f.SetValue(c, added);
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
