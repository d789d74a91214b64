/*
 * Shows an area photo and a currency reward, and pays the stored reward through GameController
 * when the window closes. SetData must run first so rewardValue and currencyType are set.
 * CloseWindow grants the amount and then zeroes it, so a second close adds nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAreaRewardPopup : UIPopupWindow
{
    public Image areaImage;
    public TMPro.TMP_Text titleTextElement;
    public TMPro.TMP_Text textElements;
    public TMPro.TMP_Text buttonTextElement;
    public UICurrencyItem currencyItem;

    private int rewardValue;
    private SoftCurrencyType currencyType;

    public override void OpenWindow()
    {
        base.OpenWindow();
    }
    public override void CloseWindow()
    {
        if (rewardValue > 0)
        {
            MonoSingleton<GameController>.Instance.AddRewardCurrency(rewardValue, currencyType);
            rewardValue = 0;
        }
        base.CloseWindow();
    }


    public void SetData(string areaID, int value, SoftCurrencyType type)
    {
        rewardValue = value;
        currencyType = type;
        // The sprite name is "photo_" plus the area ID, so areaID "3" loads photo_3.png from
        // UI/AreasPhoto in commonresources.
        areaImage.sprite = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>(
            "commonresources", "UI/AreasPhoto", "photo_" + areaID, "png");
        currencyItem.gameObject.SetActive(true);
        currencyItem.SetText(value.ToString());
        currencyItem.SetType(type);
    }
}
