/*
 * Runs a singleton coroutine that repeatedly checks whether the device can reach the network. When
 * it can, it pings a fixed address and then invokes OnInternetAvailable. Init starts the loop. The
 * loop only idles, one frame at a time, while _isOn is false or no listener is attached. Each
 * completed pass then waits _checkInterval seconds.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class InternetChecker : MonoSingleton<InternetChecker>
{
    /// <summary>
    /// Checks only run while this is non-null, so attaching a listener is what starts them.
    /// </summary>
    public Action OnInternetAvailable;

    const string _defaultPingAddress = "8.8.8.8";
    const float  _checkInterval = 1.0f;

    Ping _ping;
    bool _internetReachable;
    bool _isOn = true;

    protected override void Init()
    {
        base.Init();
        
        StartCoroutine(CheckInternet());
    }

    IEnumerator CheckInternet()
    {
        while (true)
        {
            if (!_isOn)
            {
                yield return null;
                continue;
            }
            
            if (OnInternetAvailable == null)
            {
                yield return null;
                continue;
            }
            
            // The reachability check and ping start only after the current frame finishes
            // rendering.
            yield return new WaitForEndOfFrame();
            _internetReachable = IsInternetReachable();
            
            if (_internetReachable)
            {
                _ping = new Ping(_defaultPingAddress);
                // Yields one frame at a time until the ping reports done, and only then notifies
                // listeners.
                while (!_ping.isDone)
                {
                    yield return null;
                }

                // Checked again because the listener can be removed while the ping is pending.
                if (OnInternetAvailable != null)
                {
                    OnInternetAvailable();
                }
            }

            yield return new WaitForSeconds(_checkInterval);
        }
    }

    /// <summary>
    /// Local network and carrier data both count as reachable; any other state returns false.
    /// </summary>
    bool IsInternetReachable()
    {
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                return true;
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                return true;
            default:
                return false;
        }
    }
}
