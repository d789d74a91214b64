/*
 * Background window shown during Facebook login. Opening it subscribes the window to the login
 * result and, after 0.23 seconds, invokes OpenCallBack. Any login result closes the window, and
 * closing removes the subscription.
 */
using System;
using System.Collections;
using UnityEngine;

public class UIFacebookBackGround : UIBaseWindow
{
    public Action OpenCallBack;

    public override void OpenWindow()
    {
        base.OpenWindow();
        FacebookActions.OnFbLogin += CloseFbNativeLoginWindowCallBack;
        StartCoroutine(WaitForOpen());
    }

    IEnumerator WaitForOpen()
    {
        yield return new WaitForSeconds(0.23f);
        if (OpenCallBack != null)
            OpenCallBack();

    }

    public void CloseFbNativeLoginWindowCallBack(bool result)
    {
        CloseWindow();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Removing a handler that is not subscribed has no effect, so repeated closes are
        // harmless.
        FacebookActions.OnFbLogin -= CloseFbNativeLoginWindowCallBack;
    }

}
