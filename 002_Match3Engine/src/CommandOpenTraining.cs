/*
 * Undoable command with id "OpenTraining". Execute turns on the layout mask, the back button and
 * the container before opening the animal panel, so the panel opens inside an active container.
 * Undo leaves the back button and the mask on.
 */
using UnityEngine;

/// <summary>
/// Journal command that shows the training tab on its animal list, and hides the tab on Undo.
/// </summary>
public class CommandOpenTraining : ICommand
{
    private Transform _backButton;

    private UITrainingContainer _trainingContainer;

    /// <summary>
    /// Only stored and read back; Execute and Undo do not check it.
    /// </summary>
    private bool _locked;

    public CommandOpenTraining(UITrainingContainer trainingContainer, Transform backButton)
    {
        _trainingContainer = trainingContainer;
        _backButton = backButton;
    }

    public string ID
    {
        get { return "OpenTraining"; }
    }

    public void Execute()
    {
        _trainingContainer.layoutControl.ActiveMask();
        _backButton.gameObject.SetActive(true);
        _trainingContainer.gameObject.SetActive(true);
        _trainingContainer.OpenAnimalsPanel();
    }

    public void Undo()
    {
        _trainingContainer.gameObject.SetActive(false);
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
