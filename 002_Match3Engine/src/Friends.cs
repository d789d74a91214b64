/*
 * Plain data holders for a friend entry and for a request that carries recipient IDs, the sender,
 * an operation and a key.
 */
using System.Collections.Generic;

public class Friend
{
    public string Key { get; set; }
    public string LocalizationName { get; set; }
    public FacebookActions.FriendInfo UserInfo;
}

public class Request
{
    public string LocalizationName { get; set; }

    public List<string> Ids;
    public string SenderName;
    public string SenderId;
    public string Operation;
    public string Key;

    public Request()
    {
        // Ids starts as an empty list, so callers can add to it without a null check.
        Ids = new List<string>();
    }
}
