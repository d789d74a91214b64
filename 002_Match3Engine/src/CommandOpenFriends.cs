/*
 * Command with the ID "OpenFriends" that shows the friends journal panel. Execute turns the
 * layout's viewport mask back on, shows the back button and the container, then refreshes the
 * entries from the journal. Undo only hides the container and leaves the back button active, and
 * neither method reads the lock flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommandOpenFriends : ICommand
{
    private Transform _backButton;

    private UIJournalFriendsContainer _friendsTypeContainer;

    private bool _locked;

    public CommandOpenFriends(UIJournalFriendsContainer friendsTypeContainer, Transform backButton)
    {
        _friendsTypeContainer = friendsTypeContainer;
        _backButton = backButton;
    }

    public string ID
    {
        get { return "OpenFriends"; }
    }
    
    public void Execute()
    {
        _friendsTypeContainer.layoutControll.ActiveMask();
        _backButton.gameObject.SetActive(true);
        _friendsTypeContainer.gameObject.SetActive(true);
        _friendsTypeContainer.UpdateContainer();
    }

    public void Undo()
    {
        _friendsTypeContainer.gameObject.SetActive(false);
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
