/*
 * Pooled container of journal friend entries keyed by friend Id. UpdateContainer walks every
 * friend the game controller's journal returns. For each one it either reinitializes the entry
 * made earlier or instantiates a new one from the template under elementsRoot. Entries are only
 * added or refreshed here, never removed.
 */
using System.Collections.Generic;

using Facebook.Unity;

using UnityEngine;
using UnityEngine.UI;

public class UIJournalFriendsContainer : UIContainerWithPool<UIJournalFriend, JournalFriend, string>
{
    protected override string GetKey(JournalFriend origin)
    {
        return origin.Id;
    }
    /// <summary>
    /// Entries created by UpdateContainer, matched to friends through their Origin.
    /// </summary>
    private List<UIJournalFriend> UIfiends = new List<UIJournalFriend>();

    public Transform FriendsMovePanel;
    public UILayoutControl layoutControll;
    private Vector3 openMoveTarget = Vector3.zero;

    

    public void UpdateContainer()
    {
        IEnumerable<JournalFriend> journalFriends = MonoSingleton<GameController>.Instance.Journal.GetAllJournalFriends();
        
        foreach (JournalFriend friend in journalFriends)
        {
            // Compares each entry's Origin with == against the journal's friend object.
            UIJournalFriend findFriend = UIfiends.Find(x => x.Origin == friend);

            if (findFriend != null)
            {
                findFriend.Init(friend);
            }
            else
            {
                UIJournalFriend uiJournalFriend = Instantiate(elementTemplate);
                uiJournalFriend.transform.SetParent(elementsRoot, false);
                uiJournalFriend.Origin = friend;
                uiJournalFriend.UpdateImage();
                uiJournalFriend.gameObject.SetActive(true);
                uiJournalFriend.GetComponent<UIJournalFriend>().Init(friend);
                UIfiends.Add(uiJournalFriend);
            }
        }
    }
}
