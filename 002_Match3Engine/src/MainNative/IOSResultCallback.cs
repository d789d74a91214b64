/*
 * Creates a named scene object that holds a result callback. When it receives a button index as a
 * string, it converts the index to a number, passes it to the callback and then destroys itself,
 * so each object serves one dialog result.
 */
using UnityEngine;
using System;

namespace MainNative
{
    public class IOSResultCallback : MonoBehaviour
    {
        private System.Action<int> onGetResult;

        public static void Create(Action<int> onGetResult)
        {
            var ResultCallback = new GameObject();
            ResultCallback.name = "IOSResultCallback";
            var callback = ResultCallback.AddComponent<IOSResultCallback>();
            callback.onGetResult = onGetResult;
        }

        public void OnDialogCallback(string buttonIndex)
        {
            if (onGetResult != null)
            {
                onGetResult(Convert.ToInt16(buttonIndex));
            }
            Destroy(this.gameObject);
        }
    }
}
