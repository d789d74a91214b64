using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using Match3Engine.Builder.Resource;

/// <summary>
/// Popup to danote that content is locked
/// </summary>
public class UIContentLockedPopup : UIPopupWindow
{
    /// <summary>
    /// Header text
    /// </summary>
    public TextMeshProUGUI titleText;

    /// <summary>
    /// Content text
    /// </summary>
    public TextMeshProUGUI contentText;

    /// <summary>
    /// Content icon
    /// </summary>
    public Image contentView;

    private Sprite _contentSprite = null;
    private string _localizationTopKey;
    private string _localizationContentKey;

    /// <summary>
    /// Init popup and open
    /// </summary>
    /// <param name="path">Path to content setup asset</param>
    /// <param name="callback">Callback after close</param>
    public void InitAndOpen(string path, Action<PopupCallbackParameters> callback = null)
    {
        SetPopupContent(path);
        _callback = callback;
        OpenWindow();
    }

    /// <summary>
    /// The default path is used when no content was set before opening, so the popup always has
    /// some text to show.
    /// </summary>
    private void SetPopupContent(string contentPath = "Assets/SettingsBundles/ContentLockedData/DefaultContent.asset")
    {
        ContentLockedData data = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAsset<ContentLockedData>("settings", contentPath);

        data.SetContentData(
            out _localizationTopKey,
            out  _localizationContentKey,
            out _contentSprite
            );
    }

    /// <summary>
    /// Opens the window and displays it
    /// </summary>
    public override void OpenWindow()
    {
        // An empty top key means InitAndOpen was not used, so the default content is loaded before
        // the texts are filled.
        if (string.IsNullOrEmpty(_localizationTopKey))
        {
            SetPopupContent();
        }
        base.OpenWindow();
        titleText.text = Language.Get(_localizationTopKey, "Common");
        contentText.text = Language.Get(_localizationContentKey, "Common");
        contentView.sprite = _contentSprite;
        // The image is disabled when there is no sprite, so an empty image frame is not drawn.
        contentView.enabled = _contentSprite != null;
    }

    /// <summary>
    /// Closes the window and hides it
    /// </summary>
    public override void CloseWindow()
    {
        // The callback runs before the base close, with default parameters, every time the window
        // closes.
        EventHelper.SafeCall(_callback, default(PopupCallbackParameters));
        base.CloseWindow();
    }
}
