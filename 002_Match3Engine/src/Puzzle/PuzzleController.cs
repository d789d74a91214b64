/*
 * Singleton that loads puzzle settings and art on Init and starts puzzle minigames. A puzzle
 * starts either directly through PlayPuzzle or on the return from the match-3 scene to the zoo
 * scene. The second way needs a puzzle-type level and a current puzzle whose upgrade progress has
 * reached the required amount. Starting a puzzle closes the journal, hides the HUD, opens the
 * puzzle popup and only then starts the minigame, waiting for each window state in turn.
 */
using Puzzle;
using System.Collections;

using UnityEngine;

namespace Puzzle
{
public class PuzzleController : MonoSingleton<PuzzleController>
{
    public PuzzleSettings settings;

    public SpriteDataBase puzzleSpriteDataBase;

    public PuzzleItemData currentPuzzle;

    private PuzzleMinigameLogic puzzleGame;

    public PuzzleMinigameLogic PuzzleGame
    {
        get
        {
            if (puzzleGame == null)
            {
                // Created on first access, on a new GameObject named Puzzle.
                puzzleGame = new GameObject("Puzzle").AddComponent<PuzzleMinigameLogic>();
            }

            return puzzleGame;
        }
    }

	void OnMapLoaded(string lastSceneName, string currentSceneName)
    {
        if(lastSceneName == "Match3Scene" && currentSceneName == "ZooScene")
        {
            if(currentPuzzle == null)
            {
                return;
            }

            // Example: with a required progress of 3, a current progress of 3 or more starts the
            // puzzle, while 2 does not.
            if (Match3Engine.LevelLoadController.Match3Type == Match3Engine.Match3Type.Puzzle && 
                currentPuzzle.upgrade.upgrade.currentProgress >= currentPuzzle.upgrade.upgrade.progress)
            {
                PlayPuzzle(currentPuzzle);
            }
        }
    }

    protected override void Init()
    {
        base.Init();
        InitSettings();
        MonoSingleton<SceneLoader>.Instance.OnSceneChanged += OnMapLoaded;
    }
    
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if(MonoSingleton<SceneLoader>.HasInstance)
        {
            MonoSingleton<SceneLoader>.Instance.OnSceneChanged -= OnMapLoaded;
        }
    }

    void InitSettings()
    {
        settings = MonoSingleton<AssetBundlesLoader>.Instance.GetPuzzleSettings(null, "PuzzleSettings");
        puzzleSpriteDataBase = MonoSingleton<AssetBundlesLoader>.Instance.GetSpriteDataBase(null, "PuzzleArtDataBase");
    }

    public void TryIncreaseCurrentTrainingItemProgress()
    {
        var type = Match3Engine.LevelLoadController.Match3Type;
        var levelKey = Match3Engine.LevelLoadController.LevelKey;
        if (currentPuzzle)
        {
            // Passes the current level's type and key to the current puzzle's upgrade; nothing
            // happens when no puzzle is current.
            currentPuzzle.upgrade.upgrade.TryIncreaseProgressByLevelComplete(type, levelKey, null);
        }
    }

    public void PlayPuzzle(PuzzleItemData data)
    {
        StartCoroutine(PlayPuzzleRoutine(data));
    }

    private IEnumerator PlayPuzzleRoutine(PuzzleItemData data)
    {
        var journal = MonoSingleton<UIMainController>.Instance.GetWindow("Journal");

        if(journal)
        {
            journal.CloseWindow();
        }

        // A journal window that was not found above counts as closed in this wait.
        yield return new WaitUntil(() => !journal || journal.CurrentState == UIBaseWindow.WindowState.Closed);

        MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").HideHUD();

        // currentPuzzle is set only after the journal has closed.
        currentPuzzle = data;

        if (currentPuzzle.key.Equals("PuzzleFirstTutorial") && MonoSingleton<AnalyticsController>.HasInstance)
        {
            MonoSingleton<AnalyticsController>.Instance.TutorialStep(2017);
        }

        var puzzlePopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIPuzzlePopup>("PuzzlePopup");
        puzzlePopup.OpenWindow();

        // The minigame starts only after the popup reports Open.
        yield return new WaitUntil(() => puzzlePopup.CurrentState == UIBaseWindow.WindowState.Open);

        PuzzleGame.StartPuzzleGame(currentPuzzle);
        
        yield return 0;
    }
}
}
