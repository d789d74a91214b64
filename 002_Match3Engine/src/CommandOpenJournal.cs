/*
 * Command with the ID "OpenJournal" whose only state is a lock flag that Lock sets, Unlock clears
 * and IsLocked reports.
 */
using UnityEngine.UI;
using UnityEngine;

public class CommandOpenJournal : ICommand
{
    private bool _locked;


    public CommandOpenJournal(UIQuestJournalWindow journal, UIQuestJournal questJournal, Button backButton)
    {
    }

    public string ID
    {
        get { return "OpenJournal"; }
    }
    
    public void Execute()
    {
    }

    public void Undo()
    {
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
