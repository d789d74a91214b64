/*
 * Shows a special offer with prices, a discount percent, an optional countdown and reward prefabs
 * loaded from asset bundles. Passing a different offer object to OpenWindow or Init rebuilds the
 * reward objects, while UpdateElements refreshes the button label, old and new price, percent and
 * timer. When the offer is timed, the timer updater is started with UpdateTimerText, which closes
 * the window once the offer has expired. Rewards are laid out either in fixed placement slots,
 * with coins shown as a formatted number in a separate text, or in a layout group, optionally with
 * a plus prefab before each reward.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// UI special offer popup.
/// </summary>
public class UISpecialOfferPopup : UIBaseSpecialOfferPopup
{
    /// <summary>
    /// Provider for format numbers.
    /// </summary>
    public static readonly NumberFormatInfo PROVIDER = new NumberFormatInfo { NumberGroupSeparator = " " };
    /// <summary>
    /// Format for coins.
    /// </summary>
    public static readonly string COINS_FORMAT = "N0";

    [SerializeField]
    private TMP_Text _buttonTextElement;
    [SerializeField]
    private GameObject _oldPriceElement;
    [SerializeField]
    private TMP_Text _oldPriceTextElement;
    [SerializeField]
    private TMP_Text _newPriceTextElement;
    [SerializeField]
    private GameObject _percentRoot;
    [SerializeField]
    private TMP_Text _percentTextElement1;
    [SerializeField]
    private TMP_Text _percentTextElement2;
    [SerializeField]
    protected TMP_Text _coinsTextElement;
    [SerializeField]
    private UIElementPlacement _rewardElementsPlacement;
    [SerializeField]
    private UIAdvancedLayoutGroup _rewardsLayourGroup;
    [SerializeField]
    private GameObject _timerElement;
    [SerializeField]
    private UIUpdater _timerUpdater;
    [SerializeField]
    private TMP_Text _timerTextElement;
    /// <summary>
    /// When true, a plus prefab is instantiated before every reward in the layout group branch.
    /// </summary>
    [SerializeField]
    private bool _usePlusPrefab = true;

    /// <summary>
    /// Reward components placed in the fixed slots; they are destroyed and replaced on each
    /// rebuild.
    /// </summary>
    private List<UISpecialOfferReward> _rewards = new List<UISpecialOfferReward>();
    /// <summary>
    /// Every object put into the layout group, plus separators included, so that a rebuild can
    /// destroy them all.
    /// </summary>
    private List<GameObject> _layoutElements = new List<GameObject>();
    
    /// <summary>
    /// Show with selected content.
    /// </summary>
    /// <param name="specialOffer">Special offer data.</param>
    /// <param name="specialOfferSO">Special offer scriptable object setting.</param>
    public override void OpenWindow(ISpecialOffer specialOffer, SpecialOfferSO specialOfferSO)
    {
        // A reference comparison after the base call decides whether the offer changed; only then
        // are the reward objects rebuilt.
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

        // The old price counts as present only when its localized text is non-empty; otherwise the
        // old-price text is left untouched and its element is hidden.
        bool isOffer = !string.IsNullOrEmpty(_specialOffer.GetLocalizedOldPriceText());

        _buttonTextElement.text = _specialOfferSO.GetLocalizedButtonText();

        if (isOffer)
        {
            _oldPriceTextElement.text = _specialOffer.GetLocalizedOldPriceText();
        }

        if (_oldPriceElement != null)
        {
            _oldPriceElement.SetActive(isOffer);
        }
        _newPriceTextElement.text = _specialOffer.GetLocalizedNewPriceText();

        UpdatePercentElements();

        UpdateTimerElemets();
    }

    /// <summary>
    /// Update percent elements.
    /// </summary>
    private void UpdatePercentElements()
    {
        if (_percentRoot != null)
        {
            // The percent text is written even when it is hidden: Percent 25 shows "25%", and
            // Percent 0 hides the root.
            _percentRoot.SetActive(_specialOffer.Percent > 0);
            _percentTextElement1.text = string.Format("{0}%", _specialOffer.Percent);
        }

        if (_percentTextElement2 != null)
        {
            _percentTextElement2.text = _specialOfferSO.GetLocalizedPercentText();
        }
    }

    /// <summary>
    /// Update timer elements.
    /// </summary>
    private void UpdateTimerElemets()
    {
        if (_timerElement != null)
        {
            // A non-timed offer stops any updater left running from a previous offer and hides the
            // timer.
            if (_specialOffer.IsTimedOffer())
            {
                // UpdateTimerText is handed to the updater with 1f, and the timer element is shown
                // only in this branch.
                _timerUpdater.StartUpdater(UpdateTimerText, 1f);
                _timerElement.SetActive(true);
            }
            else
            {
                _timerUpdater.StopUpdater();
                _timerElement.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Update timer text on timer elements.
    /// </summary>
    private void UpdateTimerText()
    {
        // An expired offer closes the window instead of showing a zero or negative time.
        if (_specialOffer.Expired)
        {
            CloseWindow();

            return;
        }

        int secondsLeft = _specialOffer.GetSecondsLeft();
        // A negative count leaves the previous text in place.
        if (secondsLeft >= 0)
        {
            TimeSpan timeSpan = new TimeSpan(0, 0, secondsLeft);
            // Hours come from TotalHours, so they do not wrap at a day: 90061 seconds is 1 day
            // 1:01:01, which gives TotalHours 25.017 and the text "25:01:01".
            int totalHours = (int)Math.Floor(timeSpan.TotalHours);
            _timerTextElement.text = string.Format("{0:00}:{1:00}:{2:00}", totalHours, timeSpan.Minutes, timeSpan.Seconds);
        }
    }

    /// <summary>
    /// Call on buy button click.
    /// </summary>
    public override void OnBuyButtonClick()
    {
        base.OnBuyButtonClick();

        // The window closes right after the base click handling.
        CloseWindow();
    }

    /// <summary>
    /// Update rewards elements.
    /// </summary>
    private void UpdateRewardsElements()
    {
        if (_rewardElementsPlacement != null)
        {
            for (int i = 0; i < _rewards.Count; i++)
            {
                DestroyImmediate(_rewards[i].gameObject);
            }
            _rewards = new List<UISpecialOfferReward>();

            // Coins are excluded here and shown separately below. Slot i of the placement holds
            // reward i, so positions needs at least as many entries as non-coins rewards, and
            // unlike GetPosition this indexing does not activate the slot.
            List<BaseReward> rewards = _specialOffer.RewardsList.Rewards.Where(x => !(x is CoinsReward)).ToList();
            for (int i = 0; i < rewards.Count; i++)
            {
                string prefabName = string.Format(_specialOfferSO.rewardPrefabNameTemplate, rewards[i].GetUIPrefabNameSpecialOffers());
                
                GameObject prefab = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", prefabName);
                UISpecialOfferReward reward = Instantiate(prefab, _rewardElementsPlacement.positions[i]).GetComponent<UISpecialOfferReward>();
                _rewards.Add(reward);
                // Zeroing the local position puts the instance at its slot's origin, whatever
                // offset the prefab carries.
                reward.transform.localPosition = Vector3.zero;
                reward.SetAmount(rewards[i].GetAmount());
            }

            CoinsReward coinsReward = _specialOffer.RewardsList.GetCoinsReward();
            // N0 with PROVIDER's space separator turns 12500 into "12 500".
            _coinsTextElement.text = coinsReward.GetAmount().ToString(COINS_FORMAT, PROVIDER);
        }

        if (_rewardsLayourGroup != null)
        {
            for (int i = 0; i < _layoutElements.Count; i++)
            {
                DestroyImmediate(_layoutElements[i].gameObject);
            }
            _layoutElements.Clear();

            var rewards = _specialOffer.RewardsList.Rewards.Where(x => !(x is CoinsReward)).ToList();
            _rewards = new List<UISpecialOfferReward>();
            int rewardIndex = 0;
            foreach (BaseReward reward in rewards)
            {
                // With plus prefabs on, two rewards give the sequence plus, reward, plus, reward,
                // so a plus also comes before the first reward.
                if (_usePlusPrefab)
                {
                    string plusPrefabName = string.Format(_specialOfferSO.rewardPrefabNameTemplate, "plus");
                    GameObject plusPrefab = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", plusPrefabName);
                    GameObject plusObject = Instantiate(plusPrefab, _rewardsLayourGroup.transform);
                    AssetReferenceUtils.LoadAssets(plusObject);
                    _layoutElements.Add(plusObject);
                }
                string rewardPrefabName = string.Format(_specialOfferSO.rewardPrefabNameTemplate, reward.GetUIPrefabNameSpecialOffers());

                GameObject rewardPrefab = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", rewardPrefabName);
                UISpecialOfferReward offerReward = Instantiate(rewardPrefab, _rewardsLayourGroup.transform).GetComponent<UISpecialOfferReward>();
                AssetReferenceUtils.LoadAssets(offerReward.gameObject);
                offerReward.SetAmount(reward.GetAmount());

                _layoutElements.Add(offerReward.gameObject);
                rewardIndex++;
            }
            // Rebuilt once, after every child exists, so the group lays out the new children.
            _rewardsLayourGroup.RebuildLayout();
        }
    }
}
