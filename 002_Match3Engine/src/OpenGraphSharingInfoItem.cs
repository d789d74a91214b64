/*
 * Serializable Open Graph metadata for one sharing type; the app id, type and site name start from
 * preset strings.
 */
using System;

[Serializable]
public class OpenGraphSharingInfoItem
{
    public SharingManager.SharingType sharingType;

    public string ogTitle;
    public string ogUrl;
    public string ogImagePath;
    public string ogAppId = "YOUR_FACEBOOK_APP_ID";
    public string ogType = "website";
    public string ogSiteName = "Family Zoo: The Story";
    public string ogDescription;
}
