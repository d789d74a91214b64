// Stand-in for the AppsFlyer Unity plugin (old static API). Nothing is sent: each event is recorded and logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
    /// <summary>Every event tracked, in order, as text.</summary>
    public static readonly List<string> Events = new List<string>();

    public static void setAppsFlyerKey(string key) { }

    public static void setIsDebug(bool shouldEnable) { }

    public static void setAppID(string appleAppId) { }

    public static void init(string devKey) { }

    public static void setAndroidIdData(string androidIdData) { }

    public static void trackEvent(string eventName, string eventValue)
    {
        Record(eventName + " " + eventValue);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        Record(eventName + " {" + string.Join(", ", eventValues.Select(p => p.Key + "=" + p.Value)) + "}");
    }

    private static void Record(string entry)
    {
        Events.Add(entry);
        Debug.Log("[AppsFlyer] " + entry);
    }
}
