/*
 * Tests connectivity by fetching a URL within a timeout. The static overload gets an instance
 * through CreateInstance and fetches the server's base URL with a 5 second limit. The coroutine
 * polls every frame and reports true only if the request finished without error before time ran
 * out.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

public class NetworkUtilities : MonoSingleton<NetworkUtilities>
{
    public static void CheckInternetConnection(Action<bool> callback)
    {
        var complder = CreateInstance(true);        

        complder.CheckInternetConnection(ConstantsNetwork.GetBaseURL(), 5, callback);
    }

    public void CheckInternetConnection(string url, int timeout, Action<bool> callback)
    {
        StartCoroutine(CheckInternetConnectionCoroutine(url, timeout, callback));
    }

    private IEnumerator CheckInternetConnectionCoroutine(string url, int timeout, Action<bool> callback)
    {
        var startTime = Time.time;

        var www = new WWW(url);

        while (!www.isDone && Time.time < startTime + timeout)
            yield return null;

        callback.Invoke(www.isDone && www.error == null);
    }
}
