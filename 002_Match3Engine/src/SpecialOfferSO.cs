/*
 * Holds the inspector-configured look and text keys of one special offer type and turns them into
 * UI. Popups are loaded by name from the "uibundle" asset bundle. Offers not tied to the Game
 * location get their own popup instance, registered with the window controller under a per-offer
 * name and added to the bank popup. Game-location offers reuse one shared window. All localized
 * text getters look keys up in the "SpecialOffers" category.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SpecialOfferSO : ScriptableObject
{
	public string popupName;
	public string titleTextKey;
	public string descriptionTextKey;
	public string buttonTextKey;
	public string soldOutButtonTextKey;
	public string percentTextKey;
	public string saleNotificationName;
	public string saleTextKey;
	public string rewardPrefabNameTemplate;

	public Color bannerColor;

	[Space(10)]
	public bool isPermanent;

	/// <summary>
	/// The inspector limits this to 1 to 1000 hours; hoursToShowing has no such limit.
	/// </summary>
	[Range(1, 1000)]
	public int hoursToNextShowing;
	public int hoursToShowing;
	public List<Sprite> additionalImages = new List<Sprite>();
	[Constants("BuyIapSourceTypes")]
	[Header("Analytics")]
	public IntConstant buySourceTypeId;
	[Constants("BuyIapSources")]
	public IntConstant buySourceId;

    public void ShowPopup(SpecialOffer specialOffer)
    {
        UIBaseSpecialOfferPopup popup = GetSpecialOfferPopup(specialOffer);
        popup.OpenWindow(specialOffer, this);
    }

    public void AddToBank(SpecialOffer specialOffer)
    {
        // Only fetching the popup matters here. For offers outside the Game location, that
        // creates, registers and initializes a pack in the bank popup without opening it.
        UIBaseSpecialOfferPopup popup = GetSpecialOfferPopup(specialOffer);
	}

    public void ShowNotificationItem(SpecialOffer specialOffer)
    {
        UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        window.notificationsPanel.saleNotificationContainer.ShowNotification(specialOffer);
    }

    public UISaleNotificationElement GetNotificationElementPrefab()
    {
        return MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", saleNotificationName).GetComponent<UISaleNotificationElement>();
    }

	public string GetLocalizedTitleText()
	{
		return Language.Get(titleTextKey, "SpecialOffers");
	}

	public string GetLocalizedDescriptionText()
	{
		// An empty or null description key yields an empty string instead of a lookup; the other
		// getters pass their keys through unchanged.
		return string.IsNullOrEmpty(descriptionTextKey) ? string.Empty : Language.Get(descriptionTextKey, "SpecialOffers");
	}

	public string GetLocalizedButtonText()
	{
		return Language.Get(buttonTextKey, "SpecialOffers");
	}

	public string GetLocalizedSoldOutButtonText()
	{
        return Language.Get(soldOutButtonTextKey, "SpecialOffers");
	}

	public string GetLocalizedPercentText()
	{
		return Language.Get(percentTextKey, "SpecialOffers");
	}

	public string GetLocalizedSaleText()
	{
		return Language.Get(saleTextKey, "SpecialOffers");
	}

	public UIBaseSpecialOfferPopup GetSpecialOfferPopup(ISpecialOffer specialOffer)
	{
		GameObject prefab = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<GameObject>("uibundle", popupName);
		UIBaseSpecialOfferPopup popupPrefab = null;
		if (prefab != null)
			popupPrefab = prefab.GetComponent<UIBaseSpecialOfferPopup>();

		string nameId = string.Empty;
		string oldNameId = string.Empty;

		// The window name combines the prefab's nameId with the offer Id, so each offer gets its
		// own window. For example, "Popup" and "12" give "Popup12". The prefab is renamed only for
		// the duration of this call.
		if (popupPrefab != null)
		{
			nameId = popupPrefab.nameId + specialOffer.Id;
			oldNameId = popupPrefab.nameId;
			popupPrefab.nameId = nameId;
		}

		UIBaseSpecialOfferPopup popup;
        if (!MonoSingleton<UIMainController>.Instance.HasWindow(nameId))
        {
			if (specialOffer.LocationFlags != SpecialOfferLocation.Game)
			{
				var bankPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
				popup = Instantiate<GameObject>(popupPrefab.gameObject).GetComponent<UIBaseSpecialOfferPopup>();
				popup.nameId = nameId;
				MonoSingleton<UIMainController>.Instance.AddWindow(popup);
				bankPopup.AddPack(popup);
				popup.Init(specialOffer, this);
			}
			else
			{
				popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIBaseSpecialOfferPopup>(popupName);
				popup.Init(specialOffer, this);
			}
        }
        else
        {
            // An existing window is returned as is, without calling Init again.
            popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIBaseSpecialOfferPopup>(nameId);
        }

		if (!string.IsNullOrEmpty(oldNameId))
		{
			popupPrefab.nameId = oldNameId;
		}

		return popup;
	}
}
