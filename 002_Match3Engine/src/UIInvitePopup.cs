/// <summary>
/// Class UIInvitePopup.
/// </summary>
public class UIInvitePopup : UIPopupWindow
{
    public override void OpenWindow()
    {
        base.OpenWindow();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    /// <summary>
    /// Used from popup itself.
    /// </summary>
    public void Invite()
    {
        // The popup closes right after the invite request starts, without waiting for its result.
        FacebookActions.TryOpenInviteFriends();
        CloseWindow();
    }
}
