/*
 * Undoable command with id "OpenPuzzle". Execute turns on the layout mask, then the back button
 * and the container, and only then calls Init and OpenTasksPanel, so both run on an active
 * container. Undo leaves the back button and the mask as they are.
 */
using UnityEngine;

/// <summary>
/// Journal command that shows the puzzle tab with its tasks, and hides the tab on Undo.
/// </summary>
public class CommandOpenPuzzle : ICommand
{
    private Transform _backButton;

    private UIPuzzleContainer _puzzleContainer;

    /// <summary>
    /// Only stored and read back; Execute and Undo do not check it.
    /// </summary>
    private bool _locked;

    public CommandOpenPuzzle(UIPuzzleContainer puzzleContainer, Transform backButton)
    {
        _puzzleContainer = puzzleContainer;
        _backButton = backButton;
    }

    public string ID
    {
        get { return "OpenPuzzle"; }
    }

    public void Execute()
    {
        _puzzleContainer.layoutControl.ActiveMask();
        _backButton.gameObject.SetActive(true);
        _puzzleContainer.gameObject.SetActive(true);
        _puzzleContainer.Init();
        _puzzleContainer.OpenTasksPanel();
    }

    public void Undo()
    {
        _puzzleContainer.gameObject.SetActive(false);
    }

    public void Lock()
    {
        _locked = true;
    }

    public void Unlock()
    {
        _locked = false;
    }

    public bool IsLocked()
    {
        return _locked;
    }
}
