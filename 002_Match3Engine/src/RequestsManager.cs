/*
 * Holds friend and gift requests in two lists kept in step: requests holds runtime RequestInfo
 * objects and requestsToSave holds the serializable records. FillRequests rebuilds the runtime
 * list from the saved records. AddRequest and RemoveRequest update both lists and raise
 * OnAddRequest with the current total, which also counts MessagesManager's incoming requests while
 * Facebook is logged in.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RequestsManager : MonoSingleton<RequestsManager>
{
    public List<RequestInfo> requests = new List<RequestInfo>();
    [HideInInspector]
    public List<RequestData.SRequest> requestsToSave = new List<RequestData.SRequest>();
    public UnityAction<int> OnAddRequest;
    public bool isFilled = false;


    /// <summary>
    /// Appends to requests without clearing it, so it is meant to run once after requestsToSave is
    /// loaded; isFilled records that it has run.
    /// </summary>
    public void FillRequests()
    {
        for (int i = 0, size = requestsToSave.Count; i < size; i++)
        {
            RequestInfo newRequest;
            FacebookActions.FriendInfo sender = new FacebookActions.FriendInfo();            
            sender.Id = requestsToSave[i].id;
            sender.Name = requestsToSave[i].name;
            sender.PictureUrl = requestsToSave[i].pictureURL;
            newRequest = new RequestInfo(sender, requestsToSave[i].requestType, requestsToSave[i].index, requestsToSave[i].pack);

            requests.Add(newRequest);
        }
        isFilled = true;
    }

    public void AddRequest(RequestInfo requestInfo)
    {
        if(requestInfo != null)
        {
            RequestData.SRequest request = new RequestData.SRequest();
            request.requestType = requestInfo.Type;
            request.index = requestInfo.Index;
            request.pack = requestInfo.Pack;
            // A null sender marks an in-game gift and is saved with the placeholders "0",
            // "ingameGift" and "ingameGiftImage".
            request.id = requestInfo.Sender != null ? requestInfo.Sender.Id : "0";
            request.name    = requestInfo.Sender != null ? requestInfo.Sender.Name : "ingameGift";
            request.pictureURL = requestInfo.Sender != null ? requestInfo.Sender.PictureUrl : "ingameGiftImage";
            requestsToSave.Add(request);
            // The runtime entry is rebuilt from the saved record rather than taken from
            // requestInfo, so both lists hold the same field values.
            requests.Add(new RequestInfo(new FacebookActions.FriendInfo()
            {
                Id = request.id,
                Name = request.name,
                PictureUrl = request.pictureURL
            }, request.requestType, request.index, request.pack));

            // While logged out, only local requests are counted, for example 3. While logged in,
            // incoming requests are added, so 3 local plus 2 incoming reports 5.
            if (!FacebookActions.IsFacebookLoggedIn())
            {
                EventHelper.SafeCall(OnAddRequest, requests.Count);
            }
            else
            {
                EventHelper.SafeCall(OnAddRequest, requests.Count + MessagesManager.Instance._allIncomingRequests.Count);
            }
        }
    }

    /// <summary>
    /// Rebuilds the saved record with the same field mapping as AddRequest, then removes it and the
    /// given runtime entry. It reports the new count through OnAddRequest using the same counting
    /// rule.
    /// </summary>
    public void RemoveRequest(RequestInfo requestInfo)
    {
        if(requestInfo != null)
        {
            RequestData.SRequest request = new RequestData.SRequest();
            request.requestType = requestInfo.Type;
            request.index = requestInfo.Index;
            request.pack = requestInfo.Pack;
            request.id = requestInfo.Sender != null ? requestInfo.Sender.Id : "0";
            request.name = requestInfo.Sender != null ? requestInfo.Sender.Name : "ingameGift";
            request.pictureURL = requestInfo.Sender != null ? requestInfo.Sender.PictureUrl : "ingameGiftImage";
            requestsToSave.Remove(request);
            requests.Remove(requestInfo);
            if (!FacebookActions.IsFacebookLoggedIn())
            {
                EventHelper.SafeCall(OnAddRequest, requests.Count);
            }
            else
            {
                EventHelper.SafeCall(OnAddRequest, requests.Count + MessagesManager.Instance._allIncomingRequests.Count);
            }
        }
    }
}
