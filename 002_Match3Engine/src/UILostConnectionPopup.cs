/*
 * Shows a single popup window with variants for lost connection, first load, a Facebook
 * connection, failed store setup, generic errors, a long absence and a full disk. Each public
 * method first lays out the window through SetPopupCondition. It then passes the base class
 * OpenPopup the callback plus a message and a button label taken from the Common localization
 * table.
 */
using System;
using UnityEngine;
using Spine.Unity;

public class UILostConnectionPopup : UISimplePopupWindow {
    [Header("LostConnectionPopup")]
    public SkeletonGraphic characterAnim;
    [SerializeField] RectTransform textBlock;
    [SerializeField] Vector3 defaultTextBlockPosition;
    [SerializeField] Vector3 additionalTextBlockPosition;

	public void OpenPopupCheckConnection(Action<PopupCallbackParameters> callback)
    {
        SetPopupCondition();
        // Uses the try-again label, as does the first-load variant, while the other variants use
        // OK or their own button text.
        OpenPopup(callback, Language.Get("LostConnectionPopup.CheckConnection", "Common"), Language.Get("LostConnectionPopup.TryAgain", "Common"));
	}

	public void OpenPopupFirstLoad(Action<PopupCallbackParameters> callback) {
        SetPopupCondition();
        OpenPopup(callback, Language.Get("LostConnectionPopup.FirstLoad", "Common"), Language.Get("LostConnectionPopup.TryAgain", "Common"));
	}

	public void OpenPopupCheckConnectionFB(Action<PopupCallbackParameters> callback)
    {
        SetPopupCondition();
        OpenPopup(callback, Language.Get("LostConnectionPopup.CheckConnectionFB", "Common"), Language.Get("LostConnectionPopup.OK", "Common"));
	}

	public void OpenPopupWaitForIAPInitialized(Action<PopupCallbackParameters> callback)
    {
        SetPopupCondition();
        OpenPopup(callback, Language.Get("LostConnectionPopup.IAPInitFailed", "Common"), Language.Get("LostConnectionPopup.OK", "Common"));
	}

	public void OpenPopupSomethingWentWrong(Action<PopupCallbackParameters> callback)
    {
        SetPopupCondition();
        OpenPopup(callback, Language.Get("LostConnectionPopup.SomethingWentWrong", "Common"), Language.Get("LostConnectionPopup.OK", "Common"));
	}

	public void OpenPopupMissingForNDaysTooltip(Action<PopupCallbackParameters> callback)
    {
        SetPopupCondition();
        OpenPopup(callback, Language.Get("MissingForNDaysPopup.Tooltip", "Common"), Language.Get("MissingForNDaysPopup.Tooltip.Button", "Common"));
	}

	public void OpenPopupDiskFullTooltip(Action<PopupCallbackParameters> callback)
    {
        SetPopupCondition();
        OpenPopup(callback, Language.Get("DiskFullPopup.Desctiption", "Common"), Language.Get("LostConnectionPopup.OK", "Common"));
	}

	/// <summary>
	/// Runs before OpenPopup so the layout is set before the window shows. When skeleton data is
	/// assigned, the character is shown and the text moves to additionalTextBlockPosition.
	/// Otherwise the character is hidden and the text sits at defaultTextBlockPosition.
	/// </summary>
	private void SetPopupCondition()
	{
        // characterAnim must be assigned, or this throws NullReferenceException.
        if (characterAnim.SkeletonDataAsset == null)
        {
            textBlock.transform.localPosition = defaultTextBlockPosition;
            characterAnim.gameObject.SetActive(false);
        }
        else
        {
            characterAnim.gameObject.SetActive(true);
            textBlock.transform.localPosition = additionalTextBlockPosition;
        }
	}
}
