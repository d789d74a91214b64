/*
 * Popup that announces an unlocked booster. SetData picks that booster's sprite from one of four
 * asset-bundle sprites, and the continue button closes the popup with an Accepted result.
 */
using Match3Engine;
using UnityEngine;
using UnityEngine.UI;

public class UIBoosterUnlockedWindow : UIPopupWindow {
    RectTransform m_booster;

    public TMPro.TMP_Text titleText;
    public AssetBundleSprite swapRocketImage;
    public AssetBundleSprite lightningImage;
    public AssetBundleSprite dynamiteAndLightningImage;
    public AssetBundleSprite hammerImage;
    public Image boosterImage;

    /// <summary>
    /// Any type other than the four listed leaves the previous sprite in place; the window is
    /// returned so the call can be chained.
    /// </summary>
    public UIPopupWindow SetData(BoosterType boosterType) {

        if (boosterType == BoosterType.TwoBombs) {
            boosterImage.sprite = swapRocketImage.GetSource();
        } else if (boosterType == BoosterType.Lightning) {
            boosterImage.sprite = lightningImage.GetSource();
        } else if (boosterType == BoosterType.DynamiteAndLightning) {
            boosterImage.sprite = dynamiteAndLightningImage.GetSource();
        } else if (boosterType == BoosterType.Hammer) {
            boosterImage.sprite = hammerImage.GetSource();
        }


        return this;
    }

    public void OnContinueButtonClick() {
        CloseWindow(new PopupCallbackParameters() { CallbackType = PopupCallbackType.Accepted });
    }

}
