/*
 * Facebook share button. One of the SetLink methods must run first: it builds the link from
 * SharingManager's Open Graph settings and sets the screen source used for analytics. On click,
 * when a SharingManager exists, the button shares that link with the callback and tracks a share
 * of type "fb" triggered by the user.
 */
using Facebook.Unity;
using UnityEngine;

public class UISharingFacebookButton : MonoBehaviour
{
    private    string analyticsShareScreenSource;
    
    /// <summary>
    /// Stays empty until a SetLink method runs, so a click before then shares an empty link.
    /// </summary>
    private string   link            = string.Empty;
	public FacebookDelegate<IShareResult> callback;

    public void OnShareButtonAction()
	{
		if (SharingManager.HasInstance)
		{
			SharingManager.Instance.ShareToFaceBook(link, callback);
			
			TrackShareData trackShareData = new TrackShareData
			{
				type = "fb",
				screenSource = analyticsShareScreenSource,
				triggeredBy = "user"
			};
			
			AnalyticsController.Instance.TrackShare(trackShareData);
		}
	}

    public void SetLinkArea(string enclosure)
    {
        var ogSettings = SharingManager.Instance.ogSettings;
        link = ogSettings.GetLinkArea(enclosure);

        analyticsShareScreenSource = enclosure;
    }
    
    public void SetLinkLocation(string location)
    {
        var ogSettings = SharingManager.Instance.ogSettings;
        link = ogSettings.GetLinkLocation(location);
        
        analyticsShareScreenSource = location;
    }

    public void SetLinkMatch3(string levelKey, Match3Engine.Match3Type levelType, string levelID)
    {
        var ogSettings = SharingManager.Instance.ogSettings;
        link = ogSettings.GetLinkMatch3(levelKey, levelType, levelID);
        
        // Example: levelID "12" gives the screen source "match3_pass_12".
        analyticsShareScreenSource = string.Format("match3_pass_{0}", levelID);
    }
}
