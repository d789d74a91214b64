/*
 * Sends signed JSON POST requests to the game server and delivers a typed response to each
 * request's callback. Post only starts PostCoroutine on this singleton. The coroutine builds the
 * body from postData's ToString, adds headers, waits on WWW, and then either reports the transport
 * error or parses the reply into TResp with JsonUtility.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System;

public class GameServerAPI : MonoSingleton<GameServerAPI> {

	public void Post<TReq, TResp>(GameServerPostRequest<TReq, TResp> gsRequest, IGameServerCredentials credentials = null, GameServerAuthType authType = GameServerAuthType.Session) where TResp : BaseServerResponce, new() {		
		StartCoroutine (PostCoroutine (gsRequest, credentials, authType));
	}

	IEnumerator PostCoroutine<TReq, TResp>(GameServerPostRequest<TReq, TResp> gsRequest, IGameServerCredentials credentials = null, GameServerAuthType authType = GameServerAuthType.Session) where TResp : BaseServerResponce, new() {		
		// The path goes after a fixed "v2/" segment, so path "tournament.lb" is posted to the base
		// URL followed by "v2/tournament.lb".
		string url = ConstantsNetwork.GetBaseURL() + "v2/" + gsRequest.path;
		string bodyStr = (gsRequest.postData == null) ? "{}" : gsRequest.postData.ToString();
		if (ResourceManager.GetGeneralSettings().DebugMode) {
			Debug.Log (string.Format("url: {0}; body: {1}", url, bodyStr));
		}
		byte[] body = Encoding.UTF8.GetBytes(bodyStr);
		Dictionary<string, string> headers = new Dictionary<string, string>();

		if (credentials != null) {
			headers.Add("Authorization", credentials.GetAuthorizationString(authType));
		}

		if(gsRequest.postData != null) {
			// The signature covers exactly the UTF-8 bytes that are sent; a request with null
			// postData sends "{}" and carries no signature.
			headers.Add("X-Signature", EncryptStringSample.StringCipher.ComputeHmac(body, ConstantsNetwork.GetServerKeyBytes()));
		}

		headers.Add("Content-Type", "application/json");

		WWW www = new WWW(url, body, headers);
		yield return www;

		if (ResourceManager.GetGeneralSettings().DebugMode) {
			Debug.Log (www.text);
		}

		if (www.error != null) {
			// On a transport error the callback still gets a TResp, newly built with its status
			// set from the error text, so callers handle failure through the same callback.
			TResp errorResp = new TResp();
			errorResp.SetStatus(www.error);
			EventHelper.SafeCall(gsRequest.callback, errorResp as TResp);
			yield break;
		}

		if (gsRequest.callback != null) {
			TResp loginResp = JsonUtility.FromJson<TResp>(Encoding.UTF8.GetString(www.bytes));
			gsRequest.callback(loginResp);
		}
	}
}


/// <summary>
/// Pairs an endpoint path, a body object and a typed callback; the TResp constraint lets the sender
/// build a response even when nothing was parsed.
/// </summary>
[System.Serializable]
public class GameServerPostRequest<T1, T2> where T2 : BaseServerResponce, new() {
	public string path;
	public Action<T2> callback;
	public T1 postData;
}
