using System.Collections.Generic;
using UnityEngine;
using System.Collections;

using AnalyticsEnums;

using System.Text;
using UnityEngine.Networking;

public class AnalyticsWeb : MonoBehaviour
{
	
	#region Variables
	
    const string URL = "http://203.0.113.10:3003/";


	string _internalToken;
	#endregion

	#region Properties

	public bool IsLogin {get{
			if (string.IsNullOrEmpty(_internalToken))
				return false;
			return true;
		}
    }

    #endregion

    #region Static

	static SNTypeEnum _snType;
    static ClientType _clientType;
    static int _gameId;
    #endregion

    #region EventsCache

    const string EVENTS_CACHE_KEY = "AnalyticsCache";
    const string LAST_EVENT_IN_CACHE_KEY = "EventsInCache";

    #endregion

    #region Static Methods

    static AnalyticsWeb _instance;

    public static AnalyticsWeb Init(SNTypeEnum snType, ClientType clientType, int clientVersion, int gameId)
    {
        if (_instance != null)   
        {
            return _instance;
        }

        _gameId = gameId;
        _snType = snType;
        _clientType = clientType;

        var go = new GameObject("WebAnalitics");
        var analitics = go.AddComponent<AnalyticsWeb>();
        DontDestroyOnLoad(go);
        _instance = analitics;

        return analitics;
    }

    #endregion

    int _userId = -1;

    #region Login

    /// <summary>
    /// Logins to the specified userUid. That method should be called as first method of the Analytics class
    /// </summary>
    /// <param name="userUid">User identifier (specific sn id)</param>
    public void Login(string userUid, System.Action<bool> callBack = null)
    {

        JSONObject loginRequest = new JSONObject();
        loginRequest.AddField("snType", (int)_snType);
		loginRequest.AddField("clientType", (int)_clientType);
		loginRequest.AddField("langCode", Application.systemLanguage.ToString());
		loginRequest.AddField("clientVersion", "1.0");
        loginRequest.AddField("snUserId", userUid);

        #if ANALYTICS_DEBUG_MODE
		Debug.Log(loginRequest.ToString());
        #endif

        StartCoroutine(Request("CreateAccount", loginRequest, (resp, error) =>
        {

            var data = SimpleJSON.JSON.Parse(resp);
			var dict = data.AsObject;
			bool success = dict["success"].AsBool;
			if (callBack != null)
			callBack(success);

            if (!success)
                return;
            
			var token = dict["response"]["token"].AsObject;
			_userId = token["user_id"].AsInt;
			_internalToken = (string)token["access_token"];

			#if ANALYTICS_DEBUG_MODE
            
				
			Debug.Log ("_userId="+_userId);
            #endif

            CheckEventsInCache();
		}));
    }

    #endregion

    ///// <summary>
    ///// Method should be used to track events (game states, sn states)
    ///// </summary>
    ///// <param name="eventName">Event name.</param>

    public void TrackEvent(string eventName)
    {
        TrackEvent(eventName, new Dictionary<string, object>());
    }

    ///// <summary>
    ///// Method should be used to track events (game states, sn states) with params
    ///// </summary>
    ///// <param name="eventName">Event name.</param>
    ///// <param name="eventParams">Event parameters.</param>
    public void TrackEvent(string eventName, Dictionary<string, object> eventParams)
    {

        if (!IsLogin)
        {
            CacheEventToLocalStorage(eventName, eventParams);
            return;
        }

        JSONObject json = new JSONObject();
        foreach(var o in eventParams)
        {
            var value = o.Value;
            json.AddField(o.Key, value);
            #if ANALYTICS_DEBUG_MODE
            Debug.Log("Track data field ["+o.Key+"] = "+o.Value);
            #endif
        }
       
        StartCoroutine(Request(eventName, json));
    }

    private IEnumerator Request(string path, JSONObject json, System.Action<string, string> callBack = null)
    {
        if (path != "CreateAccount")
        {
            json.AddField("access_token", _internalToken);
            json.AddField("userId", _userId);

        }

        string url = URL + path;
        var parameters = new Dictionary<string, string>() { { "game_id", _gameId.ToString() } };
        AddParametrsToUrl(parameters, ref url);
        Dictionary<string, string> headers = new Dictionary<string, string>() { { "Content-Type", "application/json" } };

		#if ANALYTICS_DEBUG_MODE
		Debug.Log("GOING SEND: " + url);
		#endif
        byte[] bytes = Encoding.UTF8.GetBytes(json.ToString());

        WWW www = new WWW(url, bytes, headers);
        
        yield return www;

        if (callBack != null)
        {
            var str = string.Empty;
            if (www.error == null)
            {
                str = Encoding.UTF8.GetString(www.bytes);
            }

            callBack(str, www.error);
        }
    }

	private void CacheEventToLocalStorage(string eventName, Dictionary<string, object> eventParams)
    {
        JSONObject json = new JSONObject();
        json.AddField("event", eventName);

        JSONObject dataArray = new JSONObject(JSONObject.Type.ARRAY);
        foreach (var o in eventParams)
        {
            JSONObject dict = new JSONObject();
            dict.AddField("name", o.Key);
            dict.AddField("value", o.Value);
            dataArray.Add(dict);
        }
        
        json.AddField("data", dataArray);

        int index = PlayerPrefs.GetInt(LAST_EVENT_IN_CACHE_KEY);
        PlayerPrefs.SetString(EVENTS_CACHE_KEY + index, json.ToString());
        PlayerPrefs.SetInt(LAST_EVENT_IN_CACHE_KEY, index + 1);

        #if ANALYTICS_DEBUG_MODE
        Debug.Log("CacheEventToLocalStorage: " + json.ToString());
        #endif

    }

    private void CheckEventsInCache()
    {
        int count = PlayerPrefs.GetInt(LAST_EVENT_IN_CACHE_KEY);
        if (count == 0)
        {
            return;
        }

        for (int i = 0; i < count; i++)
        {
            var node = SimpleJSON.JSON.Parse(PlayerPrefs.GetString(EVENTS_CACHE_KEY + i));
            var obj = node.AsObject;
            string eventName = (string)obj["event"];
            #if ANALYTICS_DEBUG_MODE
			Debug.Log("GOING SEND EVENT FROM CACHE: " + eventName);
            #endif
            JSONObject json = new JSONObject();
            for (int j = 0; j < obj["data"].Count; j++)
            {
                string fieldName = (string)obj["data"][j]["name"];
                object value = (object)obj["data"][j]["value"];
                json.AddField(fieldName, value);
            }
            StartCoroutine(Request(eventName, json));
            PlayerPrefs.DeleteKey(EVENTS_CACHE_KEY + i);
        }
        PlayerPrefs.SetInt(LAST_EVENT_IN_CACHE_KEY, 0);
    }

    /// <summary>
    /// Добавляем строчку с параметрами к ссылке.
    /// </summary>
    /// <param name="parameters"> Параметры, которые надо добавиться к url</param>
    /// <param name="url"> ссылка</param>
    static void AddParametrsToUrl(Dictionary<string, string> parameters, ref string url)
    {
        int parametrCount = parameters.Count;
        url = url + "?";
        int index = 0;
        foreach (var p in parameters)
        {
            url = url + p.Key + "=" + p.Value;
            if (index < parametrCount - 1)
                url = url + "&";

            index++;
        }
        #if ANALYTICS_DEBUG_MODE
		Debug.Log("URL: "+url);
        #endif
    }
}
