/*
 * Window whose buttons open the Facebook friend invite or just close the window.
 */
using UnityEngine;

public class UIInviteFriendsWindow : UIBaseWindow
{
    public void InviteFriendsButtonAction()
    {
        FacebookActions.TryOpenInviteFriends();
        CloseWindow();
    }
    
    public void ButtonCloseAction()
    {
        CloseWindow();
    }
}
