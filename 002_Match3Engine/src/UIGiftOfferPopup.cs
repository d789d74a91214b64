/*
 * Shows a gift special offer whose rewards are built from asset-bundle prefabs. Opening or
 * initializing with a different offer object calls UpdateRewardsElements, which destroys the
 * previous reward objects and instantiates one prefab per reward. The prefabs go either into fixed
 * placement slots or into an advanced layout group, depending on which serialized reference is
 * set. Opening also reports the window state to the special offers controller. A buy click records
 * an offer view in the purchase history before the base purchase flow runs.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Assets.Scripts.Core;
using TMPro;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// UI gift offer popup.
/// </summary>
public class UIGiftOfferPopup : UIBaseSpecialOfferPopup
{
    [SerializeField]
    private TMP_Text _buttonTextElement;
    [SerializeField]
    private UIElementPlacement _rewardElementsPlacement;
    [SerializeField]
    private UIAdvancedLayoutGroup _rewardsLayourGroup;

    /// <summary>
    /// Reward components created in the placement slots; it starts empty so the first rebuild has
    /// nothing to destroy.
    /// </summary>
    private UISpecialOfferReward[] _rewards = new UISpecialOfferReward[0];
    /// <summary>
    /// Objects instantiated into the layout group, destroyed and cleared on every rebuild.
    /// </summary>
    private List<GameObject> _layoutElements = new List<GameObject>();
    
    /// <summary>
    /// Show popup.
    /// </summary>
    public override void OpenWindow()
    {
        base.OpenWindow();

        MonoSingleton<GameController>.Instance.SpecialOffers.ReportSpecialOfferWindowStateChange(true);
    }

    /// <summary>
    /// Show with selected content.
    /// </summary>
    /// <param name="specialOffer">Special offer data.</param>
    /// <param name="specialOfferSO">Special offer scriptable object setting.</param>
    public override void OpenWindow(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO)
    {
        // Captured before the base call so that a reference comparison afterwards shows whether a
        // different offer was assigned; reopening with the same object keeps the existing reward
        // objects.
        ISpecialOffer lastSpecialOffer = _specialOffer;
        base.OpenWindow(specialOffer, specialOfferSO);
        if (lastSpecialOffer != _specialOffer)
        {
            UpdateRewardsElements();
        }
    }

    /// <summary>
    /// Initilizaze with selected content.
    /// </summary>
    /// <param name="specialOffer">Special offer data.</param>
    /// <param name="specialOfferSO">Special offer scriptable object setting.</param>
    public override void Init(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO)
    {
        ISpecialOffer lastSpecialOffer = _specialOffer;
        base.Init(specialOffer, specialOfferSO);
        if (lastSpecialOffer != _specialOffer)
        {
            UpdateRewardsElements();
        }
    }

    /// <summary>
    /// Update popup elements.
    /// </summary>
    public override void UpdateElements()
    {
        base.UpdateElements();

        _buttonTextElement.text = _specialOfferSO.GetLocalizedButtonText();
    }

    /// <summary>
    /// Call on buy button click.
    /// </summary>
    public override void OnBuyButtonClick()
    {
        StorageController.Instance.IAPHistory.AddOfferView(_specialOffer as SpecialOffer);
        
        base.OnBuyButtonClick();
    }

    /// <summary>
    /// Update rewards elements.
    /// </summary>
    private void UpdateRewardsElements()
    {
        // Both branches run when both references are assigned, and each rebuilds only its own set
        // of objects.
        if (_rewardElementsPlacement != null)
        {
            for (int i = 0; i < _rewards.Length; i++)
            {
                DestroyImmediate(_rewards[i].gameObject);
            }
            // Sized to every reward including coins, and reward i goes to placement slot i, so the
            // placement needs at least as many positions as rewards; for a missing slot
            // GetPosition logs an exception and returns a new RectTransform.
            _rewards = new UISpecialOfferReward[_specialOffer.RewardsList.Rewards.Count];

            for (int i = 0; i < _rewards.Length; i++)
            {
                BaseReward reward = _specialOffer.RewardsList.Rewards[i];

                // The template's placeholder takes the reward's UI name: a template "Offer_{0}"
                // with the name "Lives" yields "Offer_Lives", which is looked up in the "uibundle"
                // bundle.
                string prefabName = string.Format(_specialOfferSO.rewardPrefabNameTemplate, reward.GetUIPrefabNameSpecialOffers());

                GameObject prefab = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", prefabName);
                _rewards[i] = Instantiate(prefab, _rewardElementsPlacement.GetPosition(i)).GetComponent<UISpecialOfferReward>();
                AssetReferenceUtils.LoadAssets(_rewards[i].gameObject);
                _rewards[i].SetAmount(reward.GetAmount());
            }
        }

        if (_rewardsLayourGroup != null)
        {
            for (int i = 0; i < _layoutElements.Count; i++)
            {
                DestroyImmediate(_layoutElements[i].gameObject);
            }
            _layoutElements.Clear();

            // Coins rewards are left out of the layout group, so three rewards that include one
            // coins reward produce two elements.
            List<BaseReward> rewards = _specialOffer.RewardsList.Rewards.Where(x => !(x is CoinsReward)).ToList();
            _rewards = new UISpecialOfferReward[rewards.Count];

            int rewardIndex = 0;
            foreach (BaseReward reward in rewards)
            {                            
                string prefabName = string.Format(_specialOfferSO.rewardPrefabNameTemplate, reward.GetUIPrefabNameSpecialOffers());
            
                GameObject prefab = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", prefabName);
                UISpecialOfferReward offerReward = Instantiate(prefab, _rewardsLayourGroup.transform).GetComponent<UISpecialOfferReward>();
                AssetReferenceUtils.LoadAssets(offerReward.gameObject);
                offerReward.SetAmount(reward.GetAmount());

                _layoutElements.Add(offerReward.gameObject);
                rewardIndex++;
            }
            // Rebuilt once, after all elements exist, so the group positions the new children.
            _rewardsLayourGroup.RebuildLayout();
        }
    }
}
