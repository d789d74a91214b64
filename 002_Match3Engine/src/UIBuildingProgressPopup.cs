/*
 * Popup that shows a localized title with either a text-and-small-picture layout or a full-page
 * picture. CloseWindow invokes the stored callback before closing, which is how the cutscene node
 * that opened it finishes.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIBuildingProgressPopup : UIPopupWindow
{
	public TMP_Text TitleText;
	public TMP_Text InfoText;
	public TMP_Text LetterAdittionalTextComponent;
	public GameObject FullPictureBlock;
	public GameObject PictureTextBlock;
	public Image FullPageImage;
	public Image SmallPageImage;

	public override void OpenPopup(Action<PopupCallbackParameters> callback, bool queue = false)
	{
		base.OpenPopup(callback);
		_callback = callback;
	}

	public override void CloseWindow()
	{
		_callback(default(PopupCallbackParameters));
		base.CloseWindow();
	}

	public void UpdateData(string TitleLocKey, string InfoLocKey, Sprite InfSprt)
	{
		TitleText.text = Language.Get(TitleLocKey, "Common");

		// A blank info key switches to the full-picture layout; otherwise the sprite goes to the
		// small image beside the text.
		if (!string.IsNullOrEmpty(InfoLocKey))
		{
			InfoText.text = Language.Get(InfoLocKey, "Common");
			FullPictureBlock.SetActive(false);
			PictureTextBlock.SetActive(true);
			SmallPageImage.sprite = InfSprt;
		}
		else
		{
			FullPictureBlock.SetActive(true);
			PictureTextBlock.SetActive(false);
			FullPageImage.sprite = InfSprt;
		}

		// This runs in both branches, so the full-page image is disabled whenever no sprite is
		// given.
		FullPageImage.enabled = InfSprt != null;
	}
}
