using UnityEngine;

/// <summary>
/// Journal command that shows the quests tab and its back button, and hides the tab on Undo.
/// </summary>
public class CommandOpenQuests : ICommand
{
    private Transform _backButton;

    private UIQuestJournal _questJournal;

    private bool _locked;

    public CommandOpenQuests(UIQuestJournal questJournal, Transform backButton)
    {
        _questJournal = questJournal;
        _backButton = backButton;
    }

    public string ID
    {
        get { return "OpenQuests"; }
    }

    public void Execute()
    {
        _questJournal.questsContainer.layoutControll.ActiveMask();
        _backButton.gameObject.SetActive(true);
        _questJournal.questsContainer.gameObject.SetActive(true);
        // The journal may be shown again without an Undo between, so its play buttons are
        // unhooked first and never answer twice.
        _questJournal.SetActive(false);
        _questJournal.SetActive(true);
    }

    public void Undo()
    {
        _questJournal.SetActive(false);
        _questJournal.questsContainer.gameObject.SetActive(false);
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
