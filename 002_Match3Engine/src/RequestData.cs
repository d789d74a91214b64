/*
 * Save section that exchanges the friend request list with RequestsManager and holds the
 * requestsSent and heartRequestsSent counters that FriendRequestsManager increments through
 * SaveData.Current.requestData.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Data class for "Requests" and "gifts"
/// </summary>
[Serializable]
public class RequestData : BaseData
{

    [Serializable]
    public struct SRequest
    {
        public string id;
        public string name;
        public string pictureURL;
        public RequestInfo.RequestType requestType;
        public int index;
        public string pack;
    }
    public List<SRequest> requests = new List<SRequest>();
    public int requestsSent;
    public int heartRequestsSent;

    public override void Update()
    {
        if (MonoSingleton<RequestsManager>.HasInstance)
            requests = MonoSingleton<RequestsManager>.Instance.requestsToSave;
    }

    public override void Apply()
    {
        if (!MonoSingleton<RequestsManager>.HasInstance)
            return;

        // The saved list is handed over by reference, and FillRequests then runs only while the
        // manager's isFilled is false.
        MonoSingleton<RequestsManager>.Instance.requestsToSave = requests;
        if (!MonoSingleton<RequestsManager>.Instance.isFilled)
            MonoSingleton<RequestsManager>.Instance.FillRequests();
    }
}
