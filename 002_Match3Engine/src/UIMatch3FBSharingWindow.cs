/*
 * Window for sharing a match3 level to Facebook. Call SetLevelInfo before OpenWindow, because
 * opening passes the stored key, type and ID to the share button. Opening also hides the HUD,
 * shows the inventory, disables buttons and loads the title from the sharing settings. The
 * callback runs once, on a share result or on escape, and is then cleared.
 */
using Facebook.Unity;
using Match3Engine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIMatch3FBSharingWindow : UIBaseWindow
{
	public UISharingFacebookButton shareButton;
	public TMP_Text title;
	public Image match3Image;
	/// <summary>
	/// One-shot action, invoked via EventHelper.SafeCall and then set to null.
	/// </summary>
	public UnityEngine.Events.UnityAction callback;
	
	private string levelID = string.Empty;
	private string levelKey = string.Empty;
	private Match3Type levelType;
	
	private OpenGraphSharingInfoItem item;

	public override void OpenWindow()
	{
		MonoSingleton<HUDController>.Instance.HideHUD();
		MonoSingleton<HUDController>.Instance.ShowInventory();
		MonoSingleton<HUDController>.Instance.DisableButtons();
		
		SetItem();
		
		SetShareButton();
		
		base.OpenWindow();
	}

	public override void TryCloseWindowByEscapeButton()
	{
		EventHelper.SafeCall(callback);
		// Cleared after the call so a later share result or escape does not run it again.
		callback = null;
	}

	public void SetLevelInfo(string levelKey, Match3Type levelType, string levelID)
	{
		this.levelKey = levelKey;
		this.levelType = levelType;
		this.levelID = levelID;

		var icon = SharingManager.Instance.ogSettings.GetMatch3Icon(levelType, levelKey);
		// If no icon is configured for this type and key, the image keeps its current sprite.
		if (icon != null)
		{
			match3Image.sprite = icon.match3Icon;
		}
	}

	void SetItem()
	{
		item = SharingManager.Instance.ogSettings.GetItem(SharingManager.SharingType.Match3);

		title.text = Language.Get(item.ogTitle, "Facebook");
	}

	void SetShareButton()
	{
		if (shareButton)
		{
			shareButton.SetLinkMatch3(levelKey, levelType, levelID);
			// Fires for any share result, success or not, and consumes the callback.
			shareButton.callback = (IShareResult result) =>
			{
				EventHelper.SafeCall(callback);
				callback = null;
			};
		}
	}
}
