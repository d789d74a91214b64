/*
 * Builds share links by appending a formatted per-type URL template to the server base, and holds
 * the share items and match-3 icons that callers look up. ServerLink reads the base from the
 * general settings on every access and writes it into the serialized field, so the serialized
 * default shows only until the first read.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Settings/Sharing/OpenGraphSharingSettings")]
public class OpenGraphSharingSettings : ScriptableObject
{
    public string ServerLink
    {
        get
        {
            serverLink = ResourceManager.GetGeneralSettings().GetBaseURL();
            return serverLink;
        }
    }
    [SerializeField]
    private string serverLink = "https://sharing-test.example/";
    public bool production;
    public string hashTag = "#FamilyZooTheStory";
    public string templateName = "template.html";
    public List<OpenGraphSharingInfoItem> items = new List<OpenGraphSharingInfoItem>();
    public List<OpenGraphMatch3SharingIconItem> match3Icons = new List<OpenGraphMatch3SharingIconItem>();

    public OpenGraphSharingInfoItem GetItem(SharingManager.SharingType sharingType)
    {
        // Find gives the first item of that sharing type, or the default when none exists; the
        // link builders treat that as no link and return an empty string.
        var item = items.Find(x => x.sharingType == sharingType);

        return item;
    }

    public OpenGraphMatch3SharingIconItem GetMatch3Icon(Match3Engine.Match3Type match3Type, string match3Key)
    {
        return match3Icons.Find(x => x.match3Type == match3Type && x.match3Key == match3Key);
    }
    
    public string GetLinkArea(string enclosure)
    {
        var item = GetItem(SharingManager.SharingType.Enclosure);
        if (item != null)
        {
            // ogUrl is a format string in which {0} takes the enclosure and {1} the current
            // language; a template area/{0}/{1} with enclosure lions and language en appends
            // area/lions/en.
            return ServerLink + string.Format(item.ogUrl, enclosure, Language.CurrentLanguage());
        }

        return string.Empty;
    }

    public string GetLinkLocation(string location)
    {
        var item = GetItem(SharingManager.SharingType.Location);
        if (item != null)
        {
            return ServerLink + string.Format(item.ogUrl, location, Language.CurrentLanguage());
        }

        return string.Empty;
    }

    public string GetLinkMatch3(string levelKey, Match3Engine.Match3Type levelType, string levelID)
    {
        var item = GetItem(SharingManager.SharingType.Match3);
        if (item != null)
        {
            // Here the placeholders are {0} key, {1} type, {2} level ID and {3} language.
            return ServerLink + string.Format(item.ogUrl, levelKey, levelType, levelID, Language.CurrentLanguage());
        }

        return string.Empty;
    }
}
