/*
 * Shows a native Android dialog by calling a Java object's showDialog method. The caller's
 * callback is wrapped in a Java interface proxy, which reports a click on the first button as 1
 * and on the second as 0.
 */
using System;
using UnityEngine;

namespace MainNative
{
    public static class MainNativeController
    {
        public static void ShowDialog(string title, string body, string acceptButton, string cancelButton, Action<int> resultCallback)
        {
            var callback = new AndroidResultCallback(resultCallback);
            var nativeController = new AndroidJavaObject("com.braredex.suncity.mainnative.MainNative");
            // The cancel label is passed before the accept label.
            nativeController.Call("showDialog", title, body, cancelButton, acceptButton, callback);
        }
    }

    public class AndroidResultCallback : AndroidJavaProxy
    {
        private Action<int> onGetResult;

        public AndroidResultCallback(Action<int> onGetResult) : base("com.braredex.suncity.mainnative.IShowNativeWindowCallback")
        {
            this.onGetResult = onGetResult;
        }

        public void onFirstButtonClick()
        {
            if (onGetResult != null)
            {
                onGetResult(1);
            }
        }

        public void onSecondButtonClick()
        {
            if (onGetResult != null)
            {
                onGetResult(0);
            }
        }
    }
}
