/*
 * A purchase popup. SetData fills in the price and, for four booster types, the icon and localized
 * title; the two buttons close the window as accepted or denied.
 */
using TMPro;

using UnityEngine;
using UnityEngine.UI;

public class UIBuyBoosterWindow : UIPopupWindow
{
	public RectTransform BoosterContainer;

	public TMP_Text CoinsCount;
	public TMP_Text titleText;

	private RectTransform _booster;

	public AssetBundleSprite swapRocketImage;
	public AssetBundleSprite lightningImage;
	public AssetBundleSprite dynamiteAndLightningImage;
	public AssetBundleSprite hammerImage;
	public UnityEngine.UI.Image boosterImage;

	public UIPopupWindow SetData(BoosterType boosterType, int coins)
	{
		// The coin count is always written. A booster type outside the four branches leaves the
		// previous sprite and title in place.
		CoinsCount.text = coins.ToString();

		if (boosterType == BoosterType.TwoBombs)
		{
			boosterImage.sprite = swapRocketImage.GetSource();
			titleText.text = Language.Get("RewardType.BoosterTwoBombs", "Match3");
		}
		else if (boosterType == BoosterType.Lightning)
		{
			boosterImage.sprite = lightningImage.GetSource();
			titleText.text = Language.Get("RewardType.BoosterLightning", "Match3");
		}
		else if (boosterType == BoosterType.DynamiteAndLightning)
		{
			boosterImage.sprite = dynamiteAndLightningImage.GetSource();
			titleText.text = Language.Get("RewardType.BoosterDynamiteAndLightning", "Match3");
		}
		else if (boosterType == BoosterType.Hammer)
		{
			boosterImage.sprite = hammerImage.GetSource();
			titleText.text = Language.Get("RewardType.BoosterHammer", "Match3");
		}

		// Returning the window lets callers chain SetData with further popup calls.
		return this;
	}

	public void ButtonBuyAction()
	{
		// Buy and close differ only in the callback type passed to CloseWindow.
		CloseWindow(new PopupCallbackParameters
		{
			CallbackType = PopupCallbackType.Accepted,
		});
	}

	public void ButtonCloseAction()
	{
		CloseWindow(new PopupCallbackParameters
		{
			CallbackType = PopupCallbackType.Denied,
		});
	}
}
