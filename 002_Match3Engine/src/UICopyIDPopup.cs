using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Class UICopyIDPopup. Popup that appears when a check is made and the user is not logged in to Facebook
/// </summary>
public class UICopyIDPopup : UIPopupWindow
{
    /// <summary>
    /// Time to wait until the popup closes itself
    /// </summary>
    public float timeToClose;
    /// <summary>
    /// The text
    /// </summary>
    public TMP_Text text;

    /// <summary>
    /// Ons the open window.
    /// </summary>
    public override void OpenWindow()
    {
        base.OpenWindow();
        // The localized string takes the player's ID as its first format argument.
        text.text = string.Format(Language.Get("GetFacebookId", "Facebook"), GameServer.Instance.GetActualId);
        // The window closes itself after timeToClose seconds; a closed or inactive object stops
        // this coroutine.
        StartCoroutine(CloseWindowInTime());
    }

    /// <summary>
    /// Closes the window in approximately timeToClose seconds
    /// </summary>
    /// <returns>The window in time.</returns>
    public IEnumerator CloseWindowInTime()
    {
        yield return new WaitForSeconds(timeToClose);
        CloseWindow();
    }
}
