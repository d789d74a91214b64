/*
 * Builds store special offers from JSON and decides whether each one may be shown. The static
 * factory picks a concrete subclass from the "type" field and fills the shared fields through
 * InitByJSON, which also works out Expired from the end timestamp. IsAvailableOnLocation runs a
 * chain of checks against the player's level and purchase history. The timing helpers combine a
 * show time stored in the purchase history with hours read from the offer's config object, which
 * is fetched through GameController.
 */
using System.Collections.Generic;
using Assets.Scripts.Core;
using SimpleJSON;
using UnityEngine;

public abstract class SpecialOffer : ISpecialOffer
{
	public string Id { get; private set; }
	public CurrencyType CurrencyType { get; private set; }
	public RewardsList RewardsList { get; private set; }

	public string AssetName { get; private set; }
	public SpecialOfferLocation LocationFlags { get; private set; }
	public int Percent { get; private set; }
	public int MinLevel { get; private set; }
	public bool OneTimePurchase { get; private set; }
	public int DaysWithoutPurchase { get; private set; }
	public int DaysWithoutPurchaseFromLaunch { get; private set; }
	public float WastedMoney { get; private set; }
	public int MinWastedMoney { get; private set; }
	public int MaxWastedMoney { get; private set; }
	public string PurchasedOffer { get; private set; }

	public List<SegmentPriority> segmentPriorities;
	private int _defaultPriority;

	/// <summary>
	/// The first entry in segmentPriorities whose segment is active supplies the value, so list
	/// order decides when several are active. With none active, the JSON "priority" value is used.
	/// The setter only writes that default.
	/// </summary>
	public int Priority
	{
		get
		{
			foreach (var pSegment in segmentPriorities)
			{
				if (pSegment.offerSegment.IsActive()) {
					return pSegment.priority;
				}
			}

			return _defaultPriority;
		}
		private set
		{
			_defaultPriority = value;
		}
	}

	public int LastRecoveryTime { get; private set; }
	
	/// <summary>
	/// The version for changing offers
	/// </summary>
	public int OfferVersion { get; private set; }
	public int StartTime { get; private set; }
	public int EndTime { get; private set; }
	public bool Expired { get; private set; }

	public int NextAvailableTimeLimit
	{
		get
		{
			// Gives -1 when no config object is found for this offer.
			if (OfferSO != null) {
				return OfferSO.hoursToNextShowing;
			}
			return -1;
		}
	}

	/// <summary>
	/// Looked up again on every access; nothing is cached.
	/// </summary>
	public SpecialOfferSO OfferSO { get { return MonoSingleton<GameController>.Instance.SpecialOffers.GetSpecialOfferSO(this); } }

	public static SpecialOffer CreateSpecialOfferByJSON(JSONNode json)
	{
		CurrencyType currencyType = CurrencyTypeExtensions.GetCurrencyType((string) json["type"]);
		switch (currencyType)
		{
			case CurrencyType.Money:
			{
				// Money offers with a non-empty "segments" array get the advanced subclass.
				var offer = json["segments"].Count > 0 ? new AdvancedStoreSpecialOffer() : new StoreSpecialOffer();
				offer.InitByJSON(json);
				return offer;
			}
			case CurrencyType.GameMoney:
			{
				var offer = new GameSpecialOffer();
				offer.InitByJSON(json);
				return offer;
			}
			case CurrencyType.Group:
			{
				var offer = new CombinedSpecialOffer();
				offer.InitByJSON(json);
				return offer;
			}
		}

		// An unrecognised type returns null, so callers must check the result.
		return null;
	}

	public virtual string GetLocalizedOldPriceText()
	{
		return "old";
	}

	public virtual string GetLocalizedNewPriceText()
	{
		return "new";
	}

	public virtual string GetPercentText()
	{
		// For example, a Percent of 30 gives "30%".
		return string.Format ("{0}%", Percent);
	}

	public virtual bool IsAvailableOnLocation(SpecialOfferLocation location)
	{
		// LocationFlags is a flag set, so the offer matches when it shares any bit with the
		// requested location. Every check must pass.
		if ((LocationFlags & location) == 0) return false;
		if (MonoSingleton<GameController>.Instance.GetMatch3Level() < MinLevel) return false;
		if (!CheckWastedMoney()) return false;
		if (!CheckDays()) return false;
		if (!CheckPurchasedOffer()) return false;
		if (Expired) return false;
		return true;
	}

	/// <summary>
	/// EndTime stays 0 when "end" is missing or cannot be parsed, which means the offer has no end
	/// date.
	/// </summary>
	public bool IsTimedOffer() { return EndTime > 0; }

	public bool IsInTimedList()
	{
		var timedOffer = MonoSingleton<StorageController>.Instance.IAPHistory.GetTimedOffer(this);
		if(timedOffer == null) {
			return false;
		}
		return true;
	}

	public bool IsShowingHoursPassed()
	{
		var timedOffer = MonoSingleton<StorageController>.Instance.IAPHistory.GetTimedOffer(this);
		if(timedOffer == null) {
			return true;
		}

		var so = MonoSingleton<GameController>.Instance.SpecialOffers.GetSpecialOfferSO(this);
		// The window length is converted from hours to seconds. For example, a showTime of 1000
		// with 2 hours ends at 8200, and the hours count as passed only when the current time is
		// after 8200. An offer with no stored record counts as passed.
		if(timedOffer.showTime + (60 * 60 * so.hoursToShowing) < DateTimeUtils.GetCurrentTime()) {
			return true;
		}
		return false;
	}

	public int GetTimedSecondsLeft()
	{
		var timedOffer = MonoSingleton<StorageController>.Instance.IAPHistory.GetTimedOffer(this);
		if(timedOffer == null) {
			return 0;
		}

		var so = MonoSingleton<GameController>.Instance.SpecialOffers.GetSpecialOfferSO(this);
		var endTime = timedOffer.showTime + (60 * 60 * so.hoursToShowing);
		var leftTime = endTime - DateTimeUtils.GetCurrentTime();
		// The clamp makes a finished window read 0 instead of a negative number.
		return Mathf.Clamp(leftTime, 0, int.MaxValue);
	}

	public int GetSecondsLeft()
	{
		// This is not clamped. It goes negative once EndTime has passed, and it is also negative
		// when EndTime is 0.
		return EndTime - DateTimeUtils.GetCurrentTime();
	}

	public bool IsTimedOfferNeedToSaveTime()
	{
		var timedOffer = MonoSingleton<StorageController>.Instance.IAPHistory.GetTimedOffer(this);
		if(timedOffer == null) {
			return true;
		}

		// The time should be saved again only when there is no record or the stored window has run
		// out.
		if(GetTimedSecondsLeft() > 0) {
			return false;
		}
		return true;
	}

	public bool CheckExpiredNow()
	{
		// Returns true only on the call that switches Expired from false to true. Expired never
		// switches back, so later calls return false and callers see the change once.
		if(!Expired) {
			RecalculateExpired();
			return Expired;
		}
		return false;
	}

	public bool IsPermanent()
	{
		var so = MonoSingleton<GameController>.Instance.SpecialOffers.GetSpecialOfferSO(this);
		return so.isPermanent;
	}
	
	private bool CheckWastedMoney()
	{
		// A bound of 0 or less is skipped. Spending is rounded up, so with a minimum of 5, a spend
		// of 4.2 rounds to 5 and passes.
		if (MinWastedMoney > 0 && MonoSingleton<StorageController>.Instance.IAPHistory.GetTotalMoneySpentCeil() < MinWastedMoney)
			return false;

		if (MaxWastedMoney > 0 && MonoSingleton<StorageController>.Instance.IAPHistory.GetTotalMoneySpentCeil() > MaxWastedMoney)
			return false;
			
		return true;
	}

	private bool CheckDays()
	{
		int daysWithoutPurchase = MonoSingleton<StorageController>.Instance.IAPHistory.GetDaysWithoutPurchase();

		if(daysWithoutPurchase < this.DaysWithoutPurchase)
		{
			return false;
		}

		// A positive launch threshold also shuts out every player who has ever made a deposit.
		if(DaysWithoutPurchaseFromLaunch > 0)
		{
			if (MonoSingleton<StorageController>.Instance.IAPHistory.IsDepositor())
				return false;

			if (daysWithoutPurchase < DaysWithoutPurchaseFromLaunch)
				return false;
		}

		return true;
	}

	private bool CheckPurchasedOffer()
	{
		// With no required product the check passes. Otherwise the offer appears only after that
		// product has been bought.
		if (string.IsNullOrEmpty (PurchasedOffer))
			return true;

		var product = MonoSingleton<IapController>.Instance.ProductsStorage.GetItemByProductKey(PurchasedOffer);
		var isPurchased = MonoSingleton<StorageController>.Instance.IAPHistory.IsProductPurchased (product);

		return isPurchased;
	}

	private void RecalculateExpired()
	{
		// An EndTime equal to the current time already counts as expired.
		Expired = EndTime > 0 && EndTime <= DateTimeUtils.GetCurrentTime();
	}

	protected virtual void InitByJSON(JSONNode json)
	{
		Id = (string)json["id"];
		CurrencyType = CurrencyTypeExtensions.GetCurrencyType((string)json["type"]);
		RewardsList = new RewardsList(json["rewards"].AsArray);
		AssetName = (string)json["asset"];
		// The match ignores case. Enum.Parse throws when the value is missing or unknown.
		LocationFlags = (SpecialOfferLocation)System.Enum.Parse(typeof(SpecialOfferLocation), (string)json["location"], true);
		Percent = json["percent"].AsInt;
		MinLevel = json["lvl"].AsInt;
		// Only the exact lowercase string "one-time" sets this flag.
		OneTimePurchase = "one-time".Equals((string)json["purchase"]);
		DaysWithoutPurchase = json["mdwp"].AsInt;
		DaysWithoutPurchaseFromLaunch = json["dwpfl"].AsInt;
		OfferVersion = json["reset"].AsInt;
		WastedMoney = json["wastedMoney"].AsFloat;
		// Reads the same "wastedMoney" key as WastedMoney, but as an integer.
		MinWastedMoney = json["wastedMoney"].AsInt;
		MaxWastedMoney = json["wastedMoneyTo"].AsInt;
		PurchasedOffer = (string)json["purchasedOffer"];
		Priority = json["priority"].AsInt;

		segmentPriorities = new List<SegmentPriority>();
		JSONNode pSegments = json["pSegments"];
		// The order of pSegments is kept, and the Priority getter depends on that order.
		for(int i = 0; i < pSegments.Count; i++)
		{
			SegmentPriority segmentPriority = new SegmentPriority();
			segmentPriority.offerSegment = MonoSingleton<GameController>.Instance.SpecialOffers.GetSegmentById((string)pSegments[i]["id"]);
			segmentPriority.priority = pSegments[i]["amount"].AsInt;

			segmentPriorities.Add(segmentPriority);
		}
		
		long timeStamp;
		if (long.TryParse ((string)json ["start"], out timeStamp)) 
		{
			// Timestamps arrive in milliseconds and are stored as seconds. If parsing fails, the
			// property keeps its previous value.
			StartTime = (int)(timeStamp / 1000);
		}

		if (long.TryParse ((string)json ["end"], out timeStamp)) 
		{
			EndTime = (int)(timeStamp / 1000);
		}

		RecalculateExpired();
	}

	public abstract void Use();
}
