/*
 * Base view for special-offer packs. It shows the new price, the coins amount with space-grouped
 * digits and an optional description banner, and it builds one reward widget per non-coin reward
 * inside a controlled layout. OpenWindow and Init rebuild the widgets and additional images only
 * when _specialOffer differs after the base call, so reopening the same offer keeps the existing
 * widgets. This class owns the widget array: old entries are removed from the layout and destroyed
 * before new ones are created.
 */
using ControlledLayout;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UISpecialPack : UIBaseSpecialOfferPopup, IWithLayout
{
    /// <summary>
    /// N0 prints no decimals and groups digits with a space, so 1234567 prints as 1 234 567.
    /// </summary>
    public static readonly NumberFormatInfo PROVIDER = new NumberFormatInfo { NumberGroupSeparator = " " };
    public static readonly string COINS_FORMAT = "N0";
    public TMPro.TMP_Text _newPriceTextElement;
    public TMPro.TMP_Text _coinsTextElement;
    public UIControlledLayout _layout;
    public GameObject _banner;

    public List<Image> additionalImages = new List<Image>();

    private UISpecialOfferReward[] _rewards = new UISpecialOfferReward[0];

    public override void OpenWindow(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO)
    {
        // The offer is captured before the base call, so comparing afterwards shows whether that
        // call changed _specialOffer.
        ISpecialOffer prevOffer = _specialOffer;

        base.OpenWindow(specialOffer, specialOfferSO);

        if (prevOffer != _specialOffer)
        {
            UpdateRewardsElements();
            UpdateAdditionalImages();
        }
    }

    public override void Init(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO)
    {
        ISpecialOffer prevOffer = _specialOffer;

        base.Init(specialOffer, specialOfferSO);

        if (prevOffer != _specialOffer)
        {
            UpdateRewardsElements();
            UpdateAdditionalImages();
        }
    }

    public override void UpdateElements()
    {
        base.UpdateElements();

        _newPriceTextElement.text = _specialOffer.GetLocalizedNewPriceText();

        CoinsReward coinsreward = _specialOffer.RewardsList.GetCoinsReward();

        _coinsTextElement.text = coinsreward.GetAmount().ToString(COINS_FORMAT, PROVIDER);

        string description = _specialOfferSO.GetLocalizedDescriptionText();

        if (_banner != null)
        {
            if (!string.IsNullOrEmpty(description))
            {
                _descriptionTextElement.text = description;

                _banner.SetActive(true);
                // The banner object must carry an Image component, because the result of
                // GetComponent is used without a check.
                _banner.GetComponent<Image>().color = _specialOfferSO.bannerColor;
            }
            else
            {
                _banner.SetActive(false);
            }
        }
    }

    private void UpdateRewardsElements()
    {
        if (_layout != null)
        {
            List<BaseReward> rewards = _specialOffer.RewardsList.Rewards;
            // Coins are shown in _coinsTextElement, so only the other rewards get widgets. For
            // example, rewards [coins, X, Y] create two widgets.
            var other = rewards.Where(x => !(x is CoinsReward)).ToList();

            foreach (var oldReward in _rewards)
            {
                // Entries that compare equal to null, including Unity objects that were already
                // destroyed, are skipped.
                if (oldReward != null)
                {
                    _layout.RemoveChild(oldReward.transform as RectTransform);
                    Destroy(oldReward.gameObject);
                }
            }

            // The array is sized here and filled in this loop.
            _rewards = new UISpecialOfferReward[other.Count];
            int rewardIndex = 0;

            foreach (var item in other)
            {
                // The prefab name fills the offer's template with the reward's special-offer
                // prefab name and is loaded from the uibundle bundle.
                string prefabName = string.Format(_specialOfferSO.rewardPrefabNameTemplate, item.GetUIPrefabNameSpecialOffers());

                var asset = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", prefabName);

                UISpecialOfferReward reward = Instantiate(asset, _layout.transform, false).GetComponent<UISpecialOfferReward>();
                _rewards[rewardIndex++] = reward;

                reward.SetAmount(item.GetAmount());

                _layout.AddChild(reward.transform as RectTransform);
            }

            // The layout is recalculated once, after all the children have been added.
            _layout.CalculateLayout();
        }
    }

    public void UpdateAdditionalImages()
    {
        // Sprites are assigned only up to the smaller of the two counts. For example, 3 sprites
        // and 2 images set two images, and any extra images keep their current sprites.
        int countSprites = _specialOfferSO.additionalImages.Count();
        var countImages = additionalImages.Count();

        for (int i = 0; i < Math.Min(countSprites, countImages); i++)
        {
            additionalImages[i].sprite = _specialOfferSO.additionalImages[i];
        }
    }

    public void CalculateLayout()
    {
        _layout.CalculateLayout();
    }
}
