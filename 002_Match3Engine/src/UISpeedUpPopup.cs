/*
 * Popup offering to skip a quest's timer. It shows localized texts, with per-quest keys taking
 * priority over common ones, a live countdown with skip price, and an optional character prefab.
 * Accepting tries to skip the timer and closes as Accepted; if the skip fails, the bank opens
 * instead. The character image is a spawned instance under characterImageRoot that is replaced or
 * removed on each opening.
 */
using System;
using Assets.Scripts.Quests;
using TMPro;
using UnityEngine;

public class UISpeedUpPopup : UIPopupWindow
{
    public TMP_Text titleTextElement;
    public TMP_Text descriptionTextElement;
    public TMP_Text timerTextElement;
    public TMP_Text buttonTextElement;
    public TMP_Text skipPriceTextElement;
    public UIUpdater timerUpdater;
    public Transform characterImageRoot;

    /// <summary>
    /// Set on every opening; UpdateTimer and the accept button read it.
    /// </summary>
    private Quest _targetQuest;
    private string _prevCharacterImageName;
    private GameObject _goCharacterImage;

    public void OpenPopup(Action<PopupCallbackParameters> callback, Quest targetQuest)
    {
        // Example: quest Id "Q7" looks up "Q7.SpeedUpPopup.Title" in "Quests" and falls back to
        // the common "SpeedUpPopup.Title" when that key is missing.
        string titleKey = string.Format("{0}.SpeedUpPopup.Title", targetQuest.Id);
        string titleText = Language.Has(titleKey, "Quests") ? Language.Get(titleKey, "Quests") : Language.Get("SpeedUpPopup.Title", "Common");
        string descriptionKey = string.Format("{0}.SpeedUpPopup.Text", targetQuest.Id);
        string descriptionText = Language.Has(descriptionKey, "Quests") ? Language.Get(descriptionKey, "Quests") : Language.Get("SpeedUpPopup.Text", "Common");
        string buttonText = Language.Get("SpeedUpPopup.ButtonText", "Common");
        OpenPopup(callback, targetQuest, titleText, descriptionText, buttonText);
    }

    public void OpenPopup(Action<PopupCallbackParameters> callback, Quest targetQuest, string titleText, string descriptionText, string buttonText)
    {
        // The base popup opens first. _targetQuest is set before the updater starts because
        // UpdateTimer reads it.
        OpenPopup(callback, false);

        _targetQuest = targetQuest;

        titleTextElement.text = titleText;
        descriptionTextElement.text = descriptionText;
        buttonTextElement.text = buttonText;
        timerUpdater.StartUpdater(UpdateTimer, 0f);

        UpdateCharacterImage();
    }

    public void OnAcceptButtonClick()
    {
        // A false result means the skip did not happen, so the popup stays open and the bank is
        // offered.
        bool result = _targetQuest.SkipTimer();
        if (result)
        {
            CloseWindow(new PopupCallbackParameters
            {
                CallbackType = PopupCallbackType.Accepted
            });
        }
        else
        {
            UIBankPopup uiBankPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
            uiBankPopup.OpenPopup("journal", "speed_up", "none", delegate { });
        }
    }

    private void UpdateTimer()
    {
        int remainingTime = _targetQuest.GetRemainingTime();
        // At zero or below, the timer text keeps its last value, but the skip price is still
        // refreshed on every tick.
        if (remainingTime > 0)
        {
            timerTextElement.text = TextUtils.SecondsToText(remainingTime);
        }

        int skipPrice = _targetQuest.GetSkipPrice();
        skipPriceTextElement.text = skipPrice.ToString();
    }

    private void UpdateCharacterImage()
    {
        // A quest with no speed-up character removes any image left from an earlier opening.
        if (string.IsNullOrEmpty(_targetQuest.SpeedupCharacter))
        {
            RemovePreviousCharacterImage();
            return;
        }

        if (_targetQuest.SpeedupCharacter.Equals(_prevCharacterImageName))
        {
            return;
        }

        RemovePreviousCharacterImage();

        // If the prefab cannot be found in the asset bundle, no image is shown and the old one is
        // already gone.
        GameObject resourceAsset = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<GameObject>("commonresources", "DialoguePrefabs", _targetQuest.SpeedupCharacter, "prefab", false);
        if (!(resourceAsset == null))
        {
            _goCharacterImage = Instantiate(resourceAsset);
            _goCharacterImage.transform.SetParent(characterImageRoot, false);
            SetCharacterImageDirty();
        }
    }

    private void RemovePreviousCharacterImage()
    {
        if (_goCharacterImage != null)
        {
            Destroy(_goCharacterImage);
            _goCharacterImage = null;
        }
    }

    private void SetCharacterImageDirty()
    {
        // Turning the root off and on again runs OnDisable and OnEnable on it and its children,
        // including the new instance.
        characterImageRoot.gameObject.SetActive(false);
        characterImageRoot.gameObject.SetActive(true);
    }
}
