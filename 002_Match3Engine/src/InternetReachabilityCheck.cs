/*
 * Decides whether the internet is reachable, first from Unity's reachability flag and then, if
 * asked, by a timed ping. Without the ping, CheckReachability calls resultCallback synchronously
 * and returns the flag. With the ping, a reachable device starts CheckActualConnection and returns
 * true at once, and the callback gets the ping result later.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

public class InternetReachabilityCheck
{
	public float waitTimeMinLimit;
	public float waitTimeMaxLimit;
	public string pingAddress;
	public System.Action<bool> resultCallback;

	private float _waitTimeMax;
	private float _waitTimeMin;
	private bool _internetAvailable;

	private const string _defaultPingAddress = "8.8.8.8";
	private Ping _ping; 

	public InternetReachabilityCheck(float waitTimeMin = 0f, float waitTimeMax = 0f, Action<bool> callback = null, string addresToPing = _defaultPingAddress)
	{
		SetCheckValues(waitTimeMin, waitTimeMax, addresToPing, callback);
	}

	public bool CheckReachability(bool withActualCoonection = false)
	{
		switch (Application.internetReachability)
		{
			case NetworkReachability.ReachableViaLocalAreaNetwork:
				{
					_internetAvailable = true;
					break;
				}
			case NetworkReachability.ReachableViaCarrierDataNetwork:
				{
					_internetAvailable = true;
					break;
				}
			case NetworkReachability.NotReachable:
				{
					_internetAvailable = false;
					break;
				}
			default:
				{
					_internetAvailable = false;
					break;
				}
		}

		if (_internetAvailable == true)
		{
			if (withActualCoonection == true)
			{
				// Here true only means the ping has started; the callback has not been called yet.
				InvokeHelper.Invoke(CheckActualConnection());
				return true;
			}
		}

		if (_internetAvailable == true)
		{
			EventHelper.SafeCall(resultCallback, _internetAvailable);
			return true;
		}
		else
		{
			EventHelper.SafeCall(resultCallback, _internetAvailable);
			return false;
		}
	}

	private IEnumerator CheckActualConnection()
	{
		yield return new WaitForEndOfFrame();
		_ping = new Ping(pingAddress);
		// Both limits count from the moment the ping starts. With min 1 and max 2 at Time.time 10,
		// a finished ping is accepted only after 11, and the wait gives up at 12.
		_waitTimeMin = waitTimeMinLimit + Time.time;
		_waitTimeMax = waitTimeMaxLimit + Time.time;

		while (Time.time < _waitTimeMax)
		{
			if (Time.time > _waitTimeMin && _ping.isDone == true)
			{
				break;
			}

			yield return null;
		}

		// With the default zero limits the loop never runs, so the result is checked right after
		// the ping is created.
		EventHelper.SafeCall(resultCallback, _ping.isDone && _ping.time >= 0);
		_ping = null;
	}

	private void SetCheckValues(float waitTimeMin, float waitTimeMax, string addresToPing, System.Action<bool> callback)
	{
		waitTimeMinLimit = waitTimeMin;
		waitTimeMaxLimit = waitTimeMax;
		pingAddress = addresToPing;
		resultCallback = callback;
	}
}
