/*
 * Describes one friend entry in the request list: the sender, a Gift or Request type and a click
 * callback. The four-argument constructor also sets an index and a pack; the two-argument one
 * leaves Index 0 and Pack null.
 */
using System;

/// <summary>
/// Class for Facebook <see cref="Request"/>/"Gift"
/// </summary>
public class RequestInfo
{
    public FacebookActions.FriendInfo Sender;
    public RequestType Type;

    public enum RequestType
    {
        Request,
        Gift
    }

    public Action<UIRequestItem> OnItemClick;

    public int Index;
    public string Pack;

    public RequestInfo(FacebookActions.FriendInfo sender, RequestType type)
    {
        Sender = sender;
        Type = type;
    }

    public RequestInfo(FacebookActions.FriendInfo sender, RequestType type, int index, string pack)
    {
        Sender = sender;
        Type = type;
        Index = index;
        Pack = pack;
    }
}
