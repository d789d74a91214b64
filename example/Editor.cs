// The start's second entry (`editor`): the host's part for the level editor's scene, which a level designer opens in
// Unity's editor. It builds the scene (the editor's field in place of FieldAssistant, its control assistant, the tool
// buttons, the field camera; the board pieces are prefabs), points the streaming assets at a fresh folder holding the
// game's level balance, and then does what the designer does: picks tools, taps cells, sets a cap's moves, saves the
// level, clears the board and loads the level back, printing what it saved and what it loaded.
using System;
using System.IO;
using System.Linq;
using Match3Engine;
using Match3Engine.Creator;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Editor
{
    // The pieces the editor's field and tools ask ContentAssistant for, as the scene references their prefabs.
    static readonly string[] Pieces = { "SlotEmpty", "SimpleChip", "SimpleChip8", "Jelly" };

    public static int Run()
    {
        string folder = OpenStreamingAssets();
        try
        {
            BuildScene();
            PlayerLoop.RunFrames(2);
            Console.WriteLine("[editor] the board: " + CreatorFieldAssistant.main.allSlots.Count + " cells, " + Describe());
            Pick("Cherry");
            Tap(2, 4);
            Tap(3, 4);
            Pick("Apple");
            Tap(4, 4);
            Tap(3, 4);
            Pick("Cap");
            Tap(5, 5);
            Pick("Moves");
            Tap(5, 5);
            Tap(5, 5);
            Tap(5, 5);
            // Moves are a cap's: on a cherry the tool leaves the cell as it was.
            string cherry = Describe();
            Tap(2, 4);
            Console.WriteLine("[editor] moves on the cherry at 2x4: " + (Describe() == cherry ? "the cell is unchanged" : "the cell changed"));
            Pick("Grass");
            Tap(6, 2);
            Tap(7, 2);
            Tap(7, 2);
            PlayerLoop.RunFrame();
            string made = Describe();
            CreatorFieldAssistant.main.SaveLevel();
            Console.WriteLine("[editor] saved " + string.Join(", ", Directory.GetFiles(folder).OrderBy(f => f).Select(f => Path.GetFileName(f) + " (" + new FileInfo(f).Length + " bytes)")) + ": " + made);
            CreatorFieldAssistant.main.ClearLevel();
            Console.WriteLine("[editor] cleared: " + Describe());
            CreatorFieldAssistant.main.LoadLevel();
            PlayerLoop.RunFrame();
            string loaded = Describe();
            Console.WriteLine("[editor] loaded: " + loaded);
            Console.WriteLine("[editor] the loaded level " + (loaded == made ? "equals" : "differs from") + " the saved one");
            return loaded == made ? 0 : 1;
        }
        finally
        {
            PlayerLoop.Reset();
            CloseStreamingAssets(folder);
        }
    }

    // The designer's streaming assets: a fresh folder (the shipped data stays as it is) that starts with the game's
    // level balance, which a save writes back beside the level.
    public static string OpenStreamingAssets()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-editor-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        File.Copy(Path.Combine(Application.dataPath, "SettingsBundles", "Levels", "Match3Levels.xml"), Path.Combine(folder, "Match3Levels.xml"));
        Application.streamingAssetsPath = folder;
        return folder;
    }

    public static void CloseStreamingAssets(string folder)
    {
        Application.streamingAssetsPath = null;
        Directory.Delete(folder, true);
    }

    // The scene as its file holds it; its objects wake once it is complete.
    public static void BuildScene()
    {
        var scene = new GameObject("LevelCreator");
        scene.SetActive(false);
        ContentAssistant content = Child(scene, "ContentAssistant", typeof(ContentAssistant)).GetComponent<ContentAssistant>();
        foreach (string piece in Pieces)
        {
            content.cItems.Add(Resources.LoadAssetAtPath<GameObject>("Assets/Prefabs/Creator/" + piece + ".prefab"));
        }
        Child(scene, "CreatorFieldAssistant", typeof(CreatorFieldAssistant));
        Child(scene, "CreatorControlAssistant", typeof(CreatorControlAssistant));
        Child(scene, "TransporterLinesCore", typeof(TransporterLinesCore));
        Child(scene, "FieldCamera", typeof(Camera), typeof(FieldCamera));
        GameObject tools = Child(scene, "Tools", typeof(RectTransform), typeof(Canvas));
        Tool<AddSimpleChipAction>(tools, "Cherry", a => { a.chipType = Match3Engine.Constants.SimpleChipType.Cherry; a.creatorActionType = CreatorActionType.Auto; });
        Tool<AddSimpleChipAction>(tools, "Apple", a => { a.chipType = Match3Engine.Constants.SimpleChipType.Apple; a.creatorActionType = CreatorActionType.Auto; });
        Tool<AddChipAction>(tools, "Cap", a => { a.chipType = Match3Engine.Constants.GsChipType.Cap; a.creatorActionType = CreatorActionType.Auto; });
        Tool<AddMovesCount>(tools, "Moves", null);
        Tool<GrassAction>(tools, "Grass", null);
        scene.SetActive(true);
    }

    static void Tool<T>(GameObject tools, string name, Action<T> set) where T : BaseCreatorAction
    {
        T tool = Child(tools, name, typeof(RectTransform), typeof(Image), typeof(Button), typeof(T)).GetComponent<T>();
        set?.Invoke(tool);
    }

    static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var go = components.Contains(typeof(RectTransform)) ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        foreach (Type c in components.Where(c => c != typeof(RectTransform)))
        {
            go.AddComponent(c);
        }
        return go;
    }

    // The designer's taps: on a tool button, and on a cell of the board.
    public static void Pick(string tool)
    {
        UnityEngine.Object.FindObjectsOfType<BaseCreatorAction>().Single(a => a.name == tool).GetComponent<Button>().OnPointerClick(new PointerEventData(null));
    }

    public static void Tap(int x, int y)
    {
        CreatorFieldAssistant.main.GetSlot(x, y).GetComponent<CreatorSlot>().OnPointerClick(new PointerEventData(null));
    }

    // What the board shows: each cell's chip, a cap's moves and grass.
    public static string Describe()
    {
        var cells = CreatorFieldAssistant.main.allSlots.OrderByDescending(s => s.y).ThenBy(s => s.x).Select(s =>
        {
            Chip chip = s.GetChip();
            Cap cap = s.GetComponentInChildren<Cap>();
            Jelly grass = s.GetComponentInChildren<Jelly>();
            string what = (cap ? ", a cap with " + cap.MovesCount + " moves" : chip ? ", " + (Match3Engine.Constants.ChipType)chip.id : "") + (grass ? ", grass " + grass.level : "");
            return what == "" ? null : s.x + "x" + s.y + ":" + what.Substring(1);
        }).Where(c => c != null).ToList();
        return cells.Count == 0 ? "nothing on it" : string.Join("; ", cells);
    }
}
