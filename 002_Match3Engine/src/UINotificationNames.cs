/*
 * Names for five notification spots in the journal and photo menus.
 */
using UnityEngine;

public class UINotificationNames : MonoBehaviour
{
    public enum Names
    {
        MainJournal,
        JournalMenu,
        JournalNode,
        PhotosMenu,
        PhotosNode
    }
}
