/*
 * Signs the player into Google Play Games and records a successful sign-in in PlayerPrefs.
 * InitAndConnect returns at once if the player is already authenticated. Otherwise it goes on only
 * when the stored flag reads true or the call is manual, so automatic sign-in is skipped until one
 * sign-in has succeeded.
 */
using System;

using GooglePlayGames;

using UnityEngine;

public static class GplayServices
{
	private const string CONNECTED_TO_GP_SAVE_KEY = "IsConnectedToGp";


	public static bool Connected
	{
		get
		{
			return Social.Active.localUser.authenticated;
		}
	}


	public static void InitAndConnect(bool isManually = false, Action callBack = null)
	{
		if (Connected)
		{
			return;
		}

		bool isEnabled = false;
		string data = PlayerPrefs.GetString (CONNECTED_TO_GP_SAVE_KEY);
		// A missing or unparsable value leaves isEnabled false.
		bool.TryParse (data, out isEnabled);

		if (isEnabled == false && isManually == false)
		{
			return;
		}

		try
		{
			var config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder ().Build ();
			PlayGamesPlatform.InitializeInstance (config);
			PlayGamesPlatform.DebugLogEnabled = true;
			PlayGamesPlatform.Activate ();

			PlayGamesPlatform.Instance.localUser.Authenticate ((success)=>{
				if (success)
				{
					OnPlayerConnected ();
				}
			});
		}
		catch (Exception)
		{
		}
		// The callback is invoked here, outside the authentication callback, so it also runs when
		// setup threw or sign-in fails.
		if (callBack != null) 
		{
			callBack.Invoke ();
		}
	}


	private static void OnPlayerDisconnected()
	{
		Debug.Log("connection to gps failed");

		PlayerPrefs.SetString(CONNECTED_TO_GP_SAVE_KEY, "false");
	}


	private static void OnPlayerConnected()
	{
		Debug.Log("connection to gps succes");

		PlayerPrefs.SetString(CONNECTED_TO_GP_SAVE_KEY, "true");
	}


	public static void Disconnect()
	{
		PlayGamesPlatform.Instance.SignOut ();
	}
}
