/*
 * Serializable record of a player's in-app purchases and of which special offers they have seen or
 * had on a timer, kept in Unity-serialized lists plus running deposit totals. The AddNewPurchase
 * overload that takes moneySpent is the full entry point. It logs the item per product and scene,
 * counts the deposit as in-level or before-level, updates the spend totals, recomputes
 * LastPurchaseUnixTime and can save through StorageController. The viewed and timed offer lists
 * are keyed by offer id and are checked to decide whether an offer was seen or may show again.
 * ClearBeforeLevels resets the per-level deposit counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class IAPHistory
{
	[Serializable]
	public class IAPHistoryItem
	{
		public string ProductKey;

		public int PurchaseCount;

		/// <summary>
		/// Unix seconds of the latest purchase; AddPurchase only ever moves it forward.
		/// </summary>
		public int LastPurchaseUnixTime;

		public int OfferVersion;

		/// <summary>
		/// Scene that was active at purchase time. Entries are matched on product key and scene, so
		/// one product can have several entries.
		/// </summary>
		public string sceneName;

		public IAPHistoryItem(string key, int count, int lasttime, int offerVersion)
		{
			ProductKey = key;
			PurchaseCount = count;
			LastPurchaseUnixTime = lasttime;
			OfferVersion = offerVersion;
		}

		public void AddPurchase(int count, int lastTime, int offerVersion)
		{
			PurchaseCount += count;
			LastPurchaseUnixTime = Mathf.Max(lastTime, LastPurchaseUnixTime);
			OfferVersion = Mathf.Max(OfferVersion, offerVersion);
		}
	}

	[Serializable]
	public class IAPHistoryViewedOffer
	{
		public string Id;

		public int OfferVersion;

		public IAPHistoryViewedOffer(string id, int offerVersion)
		{
			Id = id;
			OfferVersion = offerVersion;
		}
	}

	[Serializable]
	public class IAPHistoryTimedOffer
	{
		public string Id;

		/// <summary>
		/// Unix seconds when the offer was first recorded or last refreshed.
		/// </summary>
		public int showTime;

		public IAPHistoryTimedOffer(string id, int time)
		{
			Id = id;
			showTime = time;
		}
	}

	[SerializeField]
	private List<IAPHistoryItem> _itemsList = new List<IAPHistoryItem>();

	[SerializeField]
	private List<IAPHistoryViewedOffer> _viewedOffersList = new List<IAPHistoryViewedOffer>();

	[SerializeField]
	private List<IAPHistoryTimedOffer> _timedOffersList = new List<IAPHistoryTimedOffer>();

	[SerializeField]
	private int _firstLaunchUnixTime;

	public float TotalMoneySpent;

	public int LastPurchaseUnixTime;

	/// <summary>
	/// Before-level deposits go through CalculateDepositsBeforeLevel, while DepositsOnLvl counts
	/// match3-sourced purchases made inside Match3Scene.
	/// </summary>
	public int DepositsBeforeLevel;

	public int DepositsOnLvl;

	public float Gross;

	public float LastDepositValue;

	public float MaxDepositValue;

	public bool NewDepositBeforeLevel { get; private set; }

	public float GrossBeforeLevel { get; private set; }

	/// <summary>
	/// The setter ignores zero and negative values, so the construction-time stamp stays unless a
	/// positive time replaces it.
	/// </summary>
	public int FirstLaunchUnixTime
	{
		get
		{
			return _firstLaunchUnixTime;
		}
		set
		{
			if (value > 0)
			{
				_firstLaunchUnixTime = value;
			}
		}
	}

	public bool HasNoTimedOffers
	{
		get
		{
			return _timedOffersList.Count < 1;
		}
	}

	public IAPHistory()
	{
		_firstLaunchUnixTime = DateTimeUtils.GetCurrentTime();
	}

	/// <summary>
	/// Merges the purchase into an existing entry for the same product and scene, or adds a new
	/// entry. The deposit total is counted after this, so a value of 1 means this is the first
	/// purchase ever.
	/// </summary>
	public void AddNewPurchase(string productKey, int count, int lastTime, int offerVersion)
	{
		string sceneName = MonoSingleton<SceneLoader>.Instance.CurrentSceneName;
		IAPHistoryItem iAPHistoryItem = _itemsList.Find((IAPHistoryItem x) => x.ProductKey == productKey && x.sceneName == sceneName);
		if (iAPHistoryItem != null)
		{
			iAPHistoryItem.AddPurchase(count, lastTime, offerVersion);
		}
		else
		{
			IAPHistoryItem iAPHistoryItem2 = new IAPHistoryItem(productKey, count, lastTime, offerVersion);
			iAPHistoryItem2.sceneName = sceneName;
			_itemsList.Add(iAPHistoryItem2);
		}
		int totalDepositsCount = GetTotalDepositsCount();
		if (MonoSingleton<IapController>.Instance.CurrentSourceTypeID == null)
		{
			CalculateDepositsBeforeLevel(count, totalDepositsCount);
			return;
		}
		// A match3 source adds the product's USD price to Gross and counts an in-level deposit
		// only in Match3Scene. A null or other source counts as a deposit before the level.
		if (MonoSingleton<IapController>.Instance.CurrentSourceTypeID.Contains("match3"))
		{
			IAPProduct itemByProductKey = MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(productKey);
			if (itemByProductKey != null)
			{
				Gross += itemByProductKey.PriceUSD;
			}
			if (sceneName == "Match3Scene")
			{
				DepositsOnLvl++;
			}
			else
			{
				CalculateDepositsBeforeLevel(count, totalDepositsCount);
			}
		}
		else
		{
			CalculateDepositsBeforeLevel(count, totalDepositsCount);
		}
	}

	/// <summary>
	/// NewDepositBeforeLevel is set when the total has just reached 1 and stays true until
	/// ClearBeforeLevels. GrossBeforeLevel grows by the purchase count that is passed in.
	/// </summary>
	private void CalculateDepositsBeforeLevel(int count, int depositsCount)
	{
		DepositsBeforeLevel++;
		NewDepositBeforeLevel |= depositsCount == 1;
		GrossBeforeLevel += count;
	}

	/// <summary>
	/// Records a single purchase stamped with the current time, then updates the money totals.
	/// Recalculate must run after the entry is added so LastPurchaseUnixTime includes it.
	/// </summary>
	public void AddNewPurchase(string productKey, float moneySpent, int offerVersion, bool save = true)
	{
		AddNewPurchase(productKey, 1, DateTimeUtils.GetCurrentTime(), offerVersion);
		TotalMoneySpent += moneySpent;
		LastDepositValue = moneySpent;
		MaxDepositValue = Mathf.Max(MaxDepositValue, moneySpent);
		Recalculate();
		if (save)
		{
			MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll(false);
		}
	}

	public void AddOfferView(SpecialOffer offer)
	{
		if (!(offer == null))
		{
			AddOfferView(offer.Id, offer.OfferVersion);
		}
	}

	/// <summary>
	/// A repeated view keeps the higher offer version, so views of older versions never lower it.
	/// </summary>
	public void AddOfferView(string offerId, int offerVersion)
	{
		IAPHistoryViewedOffer iAPHistoryViewedOffer = _viewedOffersList.Find((IAPHistoryViewedOffer x) => x.Id.Equals(offerId));
		if (iAPHistoryViewedOffer != null)
		{
			iAPHistoryViewedOffer.OfferVersion = Mathf.Max(iAPHistoryViewedOffer.OfferVersion, offerVersion);
		}
		else
		{
			_viewedOffersList.Add(new IAPHistoryViewedOffer(offerId, offerVersion));
		}
	}

	public void AddOfferTimed(SpecialOffer offer)
	{
		// Only offers with a NextAvailableTimeLimit of at least 1 that the offer itself does not
		// report as timed are tracked. An existing entry's time is reset only when the offer asks
		// for it.
		if (offer != null && offer.NextAvailableTimeLimit >= 1 && !offer.IsTimedOffer())
		{
			IAPHistoryTimedOffer iAPHistoryTimedOffer = _timedOffersList.Find((IAPHistoryTimedOffer x) => x.Id.Equals(offer.Id));
			if (iAPHistoryTimedOffer != null)
			{
				if (offer.IsTimedOfferNeedToSaveTime())
				{
					iAPHistoryTimedOffer.showTime = DateTimeUtils.GetCurrentTime();
				}
			}
			else
			{
				_timedOffersList.Add(new IAPHistoryTimedOffer(offer.Id, DateTimeUtils.GetCurrentTime()));
			}
		}
	}

	public IAPHistoryTimedOffer GetTimedOffer(SpecialOffer offer)
	{
		return _timedOffersList.Find((IAPHistoryTimedOffer x) => x.Id.Equals(offer.Id));
	}

	public bool IsOfferViewed(SpecialOffer offer)
	{
		return IsOfferViewed(offer.Id, offer.OfferVersion);
	}

	/// <summary>
	/// True only when a stored view is at least the requested version. For example, a stored
	/// version 2 queried with 3 gives false.
	/// </summary>
	public bool IsOfferViewed(string offerId, int offerVersion)
	{
		IAPHistoryViewedOffer iAPHistoryViewedOffer = _viewedOffersList.Find((IAPHistoryViewedOffer x) => x.Id.Equals(offerId));
		return iAPHistoryViewedOffer != null && iAPHistoryViewedOffer.OfferVersion >= offerVersion;
	}

	/// <summary>
	/// Compares whole hours since showTime with the offer's limit. For example, shown 30 hours ago
	/// with a limit of 24 gives true.
	/// </summary>
	public bool IsOfferTimedAvailable(SpecialOffer offer)
	{
		if (!IsTimedOffer(offer))
		{
			return false;
		}
		IAPHistoryTimedOffer iAPHistoryTimedOffer = _timedOffersList.Find((IAPHistoryTimedOffer x) => x.Id.Equals(offer.Id));
		return GetTimedItemTimeLeft(iAPHistoryTimedOffer.showTime) >= offer.NextAvailableTimeLimit;
	}

	private bool IsTimedOffer(SpecialOffer offer)
	{
		IAPHistoryTimedOffer iAPHistoryTimedOffer = _timedOffersList.Find((IAPHistoryTimedOffer x) => x.Id.Equals(offer.Id));
		if (iAPHistoryTimedOffer != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only offer products count. The highest OfferVersion among entries whose key equals
	/// HistoryKey, or 0 when none match, must reach the product's version.
	/// </summary>
	public bool IsProductPurchased(IAPProduct product)
	{
		if (product == null)
		{
			return false;
		}
		if (_itemsList.Count == 0)
		{
			return false;
		}
		if (!product.IsOfferProduct)
		{
			return false;
		}
		int num = _itemsList.Max((IAPHistoryItem x) => (!x.ProductKey.Equals(product.HistoryKey)) ? 0 : x.OfferVersion);
		return num >= product.OfferVersion;
	}

	public int GetProductPurchasesCount(IAPProduct product)
	{
		// Reads only the first entry whose key matches product.Key.
		IAPHistoryItem iAPHistoryItem = _itemsList.Find((IAPHistoryItem x) => x.ProductKey == product.Key);
		return (iAPHistoryItem != null) ? iAPHistoryItem.PurchaseCount : 0;
	}

	public List<IAPHistoryViewedOffer> GetViewedOffers()
	{
		return _viewedOffersList;
	}

	public List<IAPHistoryItem> GetItems()
	{
		return _itemsList;
	}

	public int GetDaysWithoutPurchase()
	{
		// Measured from the later of the last purchase and the first launch. For example, 200000
		// seconds elapsed gives 2 days, and zero or a negative value gives 0.
		int num = DateTimeUtils.GetCurrentTime() - Mathf.Max(LastPurchaseUnixTime, FirstLaunchUnixTime);
		if (num > 0)
		{
			TimeSpan timeSpan = new TimeSpan(0, 0, num);
			return timeSpan.Days;
		}
		return 0;
	}

	public bool IsDepositor()
	{
		return _itemsList.Count > 0;
	}

	public void Recalculate()
	{
		if (_itemsList.Count > 0)
		{
			LastPurchaseUnixTime = _itemsList.Max((IAPHistoryItem x) => x.LastPurchaseUnixTime);
		}
	}

	public int GetTotalMoneySpentCeil()
	{
		return Mathf.CeilToInt(TotalMoneySpent);
	}

	public int GetTotalDepositsCount()
	{
		if (_itemsList.Count <= 0)
		{
			return 0;
		}
		return _itemsList.Sum((IAPHistoryItem x) => x.PurchaseCount);
	}

	/// <summary>
	/// Returns the whole hours elapsed since time, truncated. For example, 90 minutes gives 1.
	/// </summary>
	public int GetTimedItemTimeLeft(int time)
	{
		DateTime d = DateTimeUtils.UnixTimeToDateTime(DateTimeUtils.GetCurrentTime());
		double totalHours = (d - DateTimeUtils.UnixTimeToDateTime(time)).TotalHours;
		return (int)totalHours;
	}

	public void ClearBeforeLevels()
	{
		DepositsBeforeLevel = 0;
		NewDepositBeforeLevel = false;
		GrossBeforeLevel = 0f;
		DepositsOnLvl = 0;
	}

	/// <summary>
	/// Returns the server's value whatever its status, and logs the status in debug mode when the
	/// status is not Reliable.
	/// </summary>
	private int GetServerTime()
	{
		GameServerTimerResult serverTime = GameServer.Instance.GetServerTime();
		int value = serverTime.value;
		if (serverTime.status != GameServerTimerStatus.Reliable)
		{
			if (ResourceManager.GetGeneralSettings().DebugMode)
			{
				Debug.LogFormat("GameServerTimerStatus: {0}", serverTime.status);
			}
			return value;
		}
		return value;
	}
}
