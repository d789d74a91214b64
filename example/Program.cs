// The start: does the host's part that Unity does for the game. It sets the save folder, starts the stand-in game
// server, has the scenes built as their files would be (Scenes.cs) and runs the player loop frame by frame, printing
// the boot steps the game reaches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Core.InputModule.InputAdapter;
using Match3Engine;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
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

        AcceptNativeDialogs();

        Scenes.Register();
        SceneManager.activeSceneChanged += (from, to) => Console.WriteLine("[host] active scene: " + to.name);

        bool done;
        try
        {
            SceneManager.LoadScene("GameStart");
            done = Run("the village", InVillage)
                && Run("the level's task window", () =>
                {
                    // The player presses the hub's level button.
                    Tap(UIMainController.Instance.GetWindow("GameUI"), "match3LevelButtonAnimation/TargetElement/Match3LevelButton");
                    return true;
                })
                && Run("the level's start", () =>
                {
                    if (!UIMainController.Instance.GetWindow("TasksForLevel").IsWindowCompletelyOpen())
                    {
                        return false;
                    }
                    // The player presses Play on the task window.
                    Tap(UIMainController.Instance.GetWindow("TasksForLevel"), "PlayButton");
                    return true;
                })
                && Run("a match-3 level", () => SessionAssistant.HasInstance && SessionAssistant.Instance.isPlaying && !SceneLoader.Instance.SceneLoadingScreenOpened())
                && Run("the level's tutorial", () =>
                {
                    if (!UIMainController.Instance.GetWindow("Match3FUE").IsWindowCompletelyOpen())
                    {
                        return false;
                    }
                    // The player taps the tutorial's button, then swaps (2,2) to the right: the three cherries level 1 asks for.
                    Tap(UIMainController.Instance.GetWindow("Match3FUE"), "closeButton");
                    ((IGameInput)ControlAssistant.main).OnPointerSwap(FieldAssistant.main.GetSlot(2, 2), Side.Right);
                    return true;
                })
                && Run("the level's end", () =>
                {
                    if (!UIMainController.Instance.GetWindow("LevelComplete").IsWindowCompletelyOpen())
                    {
                        return false;
                    }
                    // The player presses continue on the won level's window.
                    Tap(UIMainController.Instance.GetWindow("LevelComplete"), "buttonBlock/continueButton");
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

    // The device's side of the native dialogs (the privacy policy): the player accepts.
    public static void AcceptNativeDialogs()
    {
        AndroidJavaObject.onCall = (javaClass, method, args) =>
        {
            var proxy = args.OfType<AndroidJavaProxy>().FirstOrDefault();
            if (method == "showDialog" && proxy != null)
            {
                Console.WriteLine("[host] native dialog \"" + args[0] + "\": the player accepts");
                proxy.Invoke("onFirstButtonClick", new object[0]);
            }
        };
    }

    // A tap on the button at that path below the window.
    public static void Tap(Component window, string button)
    {
        window.transform.Find(button).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
    }

    static string last;

    // Runs frames until the player's goal is reached, printing what the player sees as it changes.
    public static bool Run(string goal, Func<bool> reached)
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
    public static bool InVillage()
    {
        return SceneManager.GetActiveScene().name == "ZooScene" && SceneLoader.Instance.CurrentSceneName == "ZooScene" && !SceneLoader.Instance.SceneLoadingScreenOpened()
            && UIMainController.Instance.HasWindow("GameUI") && UIMainController.Instance.GetWindow("GameUI").IsWindowVisible();
    }

    // What the player would see: the scene the game is in and the windows open.
    static string Describe()
    {
        var windows = UnityEngine.Object.FindObjectsOfType<UIBaseWindow>().Where(w => w.gameObject.activeInHierarchy).Select(w => string.IsNullOrEmpty(w.nameId) ? w.name : w.nameId);
        string scene = SceneLoader.HasInstance && SceneLoader.Instance.CurrentSceneName != "" ? SceneLoader.Instance.CurrentSceneName : SceneManager.GetActiveScene().name;
        return "scene " + scene + ", windows [" + string.Join(", ", windows) + "]";
    }
}
