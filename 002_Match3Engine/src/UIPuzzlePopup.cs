/*
 * Hosts the puzzle minigame in a popup. Opening switches to the puzzle camera, hides the complete
 * button, and subscribes to OnPuzzleCompleted so the button appears when the puzzle is solved.
 * Close reverses these steps: main camera, unsubscribe, delete the puzzle objects, then close the
 * base window.
 */
using UnityEngine.UI;

public class UIPuzzlePopup : UIPopupWindow
{
    public Button completeButton;

    private void ShowCompleteButton()
    {
        completeButton.gameObject.SetActive(true);
    }

    private void HideCompleteButton()
    {
        completeButton.gameObject.SetActive(false);
    }

    public void CompletePuzzleButtonAction()
    {
        // Close deletes the puzzle objects first. Finish then deletes again, which finds nothing,
        // and plays the cutscene.
        Close();
        MonoSingleton<Puzzle.PuzzleController>.Instance.PuzzleGame.Finish();
    }

    public void Close()
    {
        CameraController.Instance.EnableMainCamera();
        // Unsubscribing stops repeated opens from stacking handlers.
        MonoSingleton<Puzzle.PuzzleController>.Instance.PuzzleGame.OnPuzzleCompleted -= ShowCompleteButton;
        MonoSingleton<Puzzle.PuzzleController>.Instance.PuzzleGame.DeletePuzzleObjects();
        // Calls the base method, not this class's CloseWindow override, which would call Close
        // again.
        base.CloseWindow();
    }

    protected override void CreateWindow()
    {
        base.CreateWindow();
    }

    public override void OpenWindow()
    {
        CameraController.Instance.EnablePuzzleCamera();
        base.OpenWindow();
        HideCompleteButton();
        MonoSingleton<Puzzle.PuzzleController>.Instance.PuzzleGame.OnPuzzleCompleted += ShowCompleteButton;
    }

    public override void CloseWindow()
    {
        MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").ShowHUD();
        Close();
    }
}
