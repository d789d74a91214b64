/*
 * Sends A/B test analytics events to an HTTP endpoint whose base URL comes from the general
 * settings. Init, OnLevelEnd and OnPayment each build a JSON object and pass it to Post. Each
 * object carries the numeric user id and the group name wrapped in the prefix pattern. Post starts
 * a coroutine that appends the method name to the base URL and POSTs the UTF-8 body. Each public
 * method returns without sending when the user id does not parse to a non-zero integer or the
 * group id is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Core;
using Match3Engine;
using UnityEngine;

public class ABAnalytics : MonoSingleton<ABAnalytics>
{
    private const string AB_TESTING_METHOD_INIT = "Init";
    private const string AB_TESTING_METHOD_ON_LEVEL_END = "OnLevelEnd";
    private const string AB_TESTING_METHOD_ON_PAYMENT = "OnPayment";

    /// <summary>
    /// Group ids are formatted into this pattern, so group "B" is sent as "Zoo_B".
    /// </summary>
    private const string AB_TESTING_PREFIX = "Zoo_{0}";

    /// <summary>
    /// One dictionary is shared by every request and nothing here adds to it, so requests carry no
    /// custom headers.
    /// </summary>
    private Dictionary<string, string> _headers = new Dictionary<string, string>();

    public void Init(string abTestGroupId)
    {
        int userId = GetUserIdInt();
        // GetUserIdInt yields 0 for a missing or non-numeric id, so such users never produce an
        // event.
        if (userId == 0 || abTestGroupId == null) return;

        var jsonObj = new JSONObject(JSONObject.Type.OBJECT);
        jsonObj.AddField("userId", userId);
        jsonObj.AddField("ab", string.Format(AB_TESTING_PREFIX, abTestGroupId));
        int c = 2;
        jsonObj.AddField("c", c);
        Post(AB_TESTING_METHOD_INIT, jsonObj.ToString());
    }

    public void OnLevelEnd(TrackLevelData data)
    {
        var abTestGroupId = data.ABGroupName;
        int userId = GetUserIdInt();
        if (userId == 0 || abTestGroupId == null) return;

        var jsonObj = new JSONObject(JSONObject.Type.OBJECT);
        jsonObj.AddField("userId", userId);
        jsonObj.AddField("levelId", data.levelId);
        jsonObj.AddField("levelKey", data.key);
        // The server receives a won flag, so the attempt's failed flag is inverted here.
        jsonObj.AddField("won", !data.failed);
        jsonObj.AddField("duration", data.duration);
        jsonObj.AddField("movesTotal", data.movesTotal);
        jsonObj.AddField("movesSpent", data.movesSpent);
        jsonObj.AddField("movesAdd", data.movesAdded);
        jsonObj.AddField("nwa", data.neverWin);
        jsonObj.AddField("ab", string.Format(AB_TESTING_PREFIX, data.ABGroupName));
        jsonObj.AddField("ab_v", data.ABVariant);
        Post(AB_TESTING_METHOD_ON_LEVEL_END, jsonObj.ToString());

    }

    public void OnPayment(string txnId, string itemName, float itemPrice, string abTestGroupId, int abTestVariant)
    {
        
        int userId = GetUserIdInt();
        if (userId == 0 || abTestGroupId == null) return;

        var match3type = LevelLoadController.Match3Type;
        var levelKey = LevelLoadController.LevelKey;
        var level = GameController.Instance.GetMatch3Level(levelKey, match3type);
        // Payments are reported only while the player is on the level stored in the saved A/B
        // data; a purchase on any other level sends nothing.
        if (level != StorageController.Instance.data.abData.level)
            return;
        
        var jsonObj = new JSONObject(JSONObject.Type.OBJECT);
        jsonObj.AddField("userId", userId);
        jsonObj.AddField("levelId", level);
        jsonObj.AddField("levelKey", levelKey);
        jsonObj.AddField("orderId", txnId);
        jsonObj.AddField("itemName", itemName);
        jsonObj.AddField("itemPrice", itemPrice);
        jsonObj.AddField("ab", string.Format(AB_TESTING_PREFIX, abTestGroupId));
        jsonObj.AddField("ab_v", abTestVariant);
        Post(AB_TESTING_METHOD_ON_PAYMENT, jsonObj.ToString());
    }

    private void Post(string methodName, string postData)
    {
        StartCoroutine(PostCoroutine(methodName, postData));
    }

    private IEnumerator PostCoroutine(string methodName, string postData)
    {
        var aburl    = ResourceManager.GetGeneralSettings().GetABURL();

        // The method name is appended directly to the base URL, so the URL plus "Init" targets the
        // Init endpoint.
        string path    = string.Format(aburl + methodName);
        byte[] body    = Encoding.UTF8.GetBytes(postData);

        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            Debug.Log("AB Analytics request: " + path);
        }

       
        // Passing a body makes WWW send a POST, and yield return suspends the coroutine until the
        // response or an error arrives.
        WWW www = new WWW(path, body, _headers);
        yield return www;
        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            // The response is read only for this debug log, and the error text is shown in place
            // of the body when present.
            Debug.Log(string.Format("ABAnalytics response = {0}", www.error ?? www.text));
        }
    }

    private int GetUserIdInt()
    {
        int userId;
        // TryParse leaves 0 when parsing fails, and callers treat 0 as no user.
        int.TryParse(GameServer.Instance.GetActualId, out userId);
        return userId;
    }
}
