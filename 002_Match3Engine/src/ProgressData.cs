/*
 * Holds the player's saved progress: hearts, levels, boosters, currencies, social flags and extra
 * match-3 modes. Currencies live in a dictionary at runtime and are mirrored into a serialized
 * list, which Update fills before saving and Apply reads back after loading. The constructor,
 * Update and Apply all add any match-3 mode from settings that is missing from the saved list,
 * keyed by type and key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ProgressData : BaseData
{
	[Serializable]
	public class CurrencyData
	{
		public SoftCurrencyType type;

		public int value;
	}

	[Serializable]
	public struct AchievementData
	{
		public SocialServices.AchievementIds id;

		public bool value;
	}

	[Serializable]
	public struct DevToDev
	{
		public int lastSaveTime;

		public int coinsSpent;
	}

	public int Hearts;

	public bool gdpr = false;

	public int Match3Level;

	public int Fails;

	public int LastRewardChestMatch3Level;

	public bool Match3LevelStarted;

	public bool Match3Entered;

	public string mk;

	[NonSerialized]
	public Dictionary<int, int> Currency = new Dictionary<int, int>();

	[SerializeField]
	private List<CurrencyData> Currencys = new List<CurrencyData>();

	public bool IsChestCutSceneShown;

	public List<string> ScheduledFUEs = new List<string>();

	public bool WaitingForNextHeart;

	public int NextHeartRecoveryTime;

	public int InfinityLivesStartTime;

	public int InfinityLivesFinishTime;

	public int SaveTime;

	public int WinningStreak;

	public int LosingStreak;

	public bool UsedMessegesEver;

	public List<AdditionalMatch3Data> additionalMatch3Levels = new List<AdditionalMatch3Data>();

	public int InviteFriendsAttemtsCount;

	public int LastLevelWithInviteFriends;

	public int LastLevelWithFacebookReminder;

	public int FacebookReminderAttemtsCount;

	public int LevelsInRowWithOutFail;

	public int[] Boosters = new int[0];

	public int[] BoostsUsedCounter = new int[0];

	public List<AchievementData> CompletedAchievements = new List<AchievementData>();

	public int LastLevelCompleted;

	public bool EverLoginToFacebook;

	public bool GiveFBGift;

	public bool EverRatedUs;

	public bool EverFollowUs;

	public int BuildNumber;

	public string syncValue;

	public string did;

	public DevToDev devToDev;

	public long LastSaveDate { get; set; }

	public ProgressData()
	{
		// The constructor sets starting values for a new profile: full hearts, level 1 and one
		// booster slot per booster type.
		Hearts = ResourceManager.GetGameSettings().maxHearts;
		Match3Level = 1;
		BuildNumber = ResourceManager.GetGeneralSettings().GetBuildNumber();
		Boosters = new int[Enum.GetValues(typeof(BoosterType)).Length];
		BoostsUsedCounter = new int[Enum.GetValues(typeof(BoosterType)).Length];
		devToDev = default(DevToDev);
		CurrencySettings currencySettings = ResourceManager.GetCurrencySettings();
		foreach (CurrencySettings.CurrencySettingsItem item in currencySettings.availableCurrency)
		{
			// Seeds each configured currency with its start value. A currency type listed twice in
			// settings makes Add throw.
			Currency.Add((int)item.type, item.startValue);
		}
		foreach (AdditionalMatch3Data second in ResourceManager.GetMatch3Settings().match3List)
		{
			// Entries are matched on both type and key, so a mode already present keeps its saved
			// level.
			if (additionalMatch3Levels.Find((AdditionalMatch3Data x) => x.type == second.type && x.key == second.key) == null)
			{
				additionalMatch3Levels.Add(new AdditionalMatch3Data
				{
					key = second.key,
					type = second.type,
					level = second.level
				});
			}
		}
	}

	public void SpendDevToDevCoins(int coins)
	{
		// Adds to the spent-coin counter in place inside the stored struct.
		ref DevToDev reference = ref devToDev;
		int coinsSpent = devToDev.coinsSpent;
		reference.coinsSpent = coinsSpent + coins;
	}

	public void ResetDevToDevStats()
	{
		devToDev.coinsSpent = 0;
		devToDev.lastSaveTime = 0;
	}

	public void UpdateSyncValue()
	{
		// Stores a random integer from int.MinValue up to int.MaxValue minus one, as a string.
		syncValue = UnityEngine.Random.Range(int.MinValue, int.MaxValue).ToString();
	}

	public AdditionalMatch3Data GetMatch3Data(string key)
	{
		// Returns null when no entry has that key, and the first match when several share it.
		return additionalMatch3Levels.Find((AdditionalMatch3Data x) => x.key == key);
	}

	public AdditionalMatch3Data GetMatch3Data(string key, Match3Engine.Match3Type type)
	{
		AdditionalMatch3Data additionalMatch3Data = additionalMatch3Levels.Find((AdditionalMatch3Data x) => x.key == key && x.type == type);
		if (additionalMatch3Data == null)
		{
			// On a miss, a new entry at level 1 is created and stored, so this overload never
			// returns null.
			additionalMatch3Data = AddMatch3Data(key, type);
		}
		return additionalMatch3Data;
	}

	public AdditionalMatch3Data AddMatch3Data(string key, Match3Engine.Match3Type type)
	{
		additionalMatch3Levels.Add(new AdditionalMatch3Data
		{
			type = type,
			key = key,
			level = 1
		});
		// The entry just appended is the last one, so that is the one returned.
		return additionalMatch3Levels[additionalMatch3Levels.Count - 1];
	}

	public override void Update()
	{
		SaveTime = DateTimeUtils.GetCurrentTime();
		did = AppUtils.GetDeviceId();
		mk = Match3Engine.LevelLoadController.LevelKey;
		// The list is rebuilt from the dictionary on each save, so currencies dropped from the
		// dictionary also drop from the save.
		Currencys.Clear();
		foreach (KeyValuePair<int, int> entry in Currency)
		{
			Currencys.Add(new CurrencyData
			{
				type = (SoftCurrencyType)entry.Key,
				value = entry.Value
			});
		}
		foreach (AdditionalMatch3Data second in ResourceManager.GetMatch3Settings().match3List)
		{
			if (additionalMatch3Levels.Find((AdditionalMatch3Data x) => x.type == second.type && x.key == second.key) == null)
			{
				additionalMatch3Levels.Add(new AdditionalMatch3Data
				{
					key = second.key,
					type = second.type,
					level = second.level
				});
			}
		}
		gdpr = PrivacyPolicyUtils.IsPrivacyPolicyShown;
	}

	public override void Apply()
	{
		base.Apply();
		int currentTime = DateTimeUtils.GetCurrentTime();
		// If the device clock reads earlier than the last save time, the infinite-lives window is
		// cleared rather than trusted.
		if (currentTime < SaveTime)
		{
			InfinityLivesFinishTime = 0;
			InfinityLivesStartTime = 0;
		}
		for (int i = 0; i < Currencys.Count; i++)
		{
			SoftCurrencyType type = Currencys[i].type;
			CurrencySettings currencySettings = ResourceManager.GetCurrencySettings();
			// Only currencies whose settings item has a sprite are restored; a type missing from
			// settings finds the default item, which has no sprite, and is skipped.
			if (currencySettings.availableCurrency.Find((CurrencySettings.CurrencySettingsItem x) => x.type == type).sprite != null)
			{
				// SetAndAddCurrency adds keys that the constructor did not seed, so saved
				// currencies come back either way.
				SetAndAddCurrency(Currencys[i].value, Currencys[i].type);
			}
		}
		foreach (AdditionalMatch3Data second in ResourceManager.GetMatch3Settings().match3List)
		{
			if (additionalMatch3Levels.Find((AdditionalMatch3Data x) => x.type == second.type && x.key == second.key) == null)
			{
				additionalMatch3Levels.Add(new AdditionalMatch3Data
				{
					key = second.key,
					type = second.type,
					level = second.level
				});
			}
		}
	}

	public int Stars => GetCurrency();

	public int Coins => GetCurrency(SoftCurrencyType.Coins);

	public int SavedCoins
	{
		get
		{
			// Read from the serialized list, so this returns the stored coin count rather than
			// unsaved changes, and leaves those changes in place.
			CurrencyData coins = Currencys.Find((CurrencyData x) => x.type == SoftCurrencyType.Coins);
			return coins != null ? coins.value : GetCurrency(SoftCurrencyType.Coins);
		}
	}

	public int[] GetBoosters()
	{
		return Boosters;
	}

	public bool HasAnyBooster()
	{
		// True when at least one booster count is above zero. An empty array gives false.
		return Boosters.Any((int x) => x > 0);
	}

	public int GetBooster(BoosterType type)
	{
		// The array is indexed by booster enum value, so it must have at least as many slots as
		// the booster type read.
		return Boosters[(int)type];
	}

	public int AddBooster(BoosterType type, int value)
	{
		// Returns the count after adding. A negative value subtracts.
		return Boosters[(int)type] += value;
	}

	public bool HasCurrency(SoftCurrencyType type = SoftCurrencyType.Stars)
	{
		return Currency.ContainsKey((int)type);
	}

	public int GetCurrency(SoftCurrencyType type = SoftCurrencyType.Stars)
	{
		// Throws when the currency was never added, so check HasCurrency first for types that are
		// not in settings.
		return Currency[(int)type];
	}

	public void AddCurrency(int value, SoftCurrencyType type = SoftCurrencyType.Stars)
	{
		Dictionary<int, int> currency = Currency;
		int key = (int)type;
		int oldValue = currency[(int)type];
		// Also throws on a missing key, because the old value is read before writing.
		currency[key] = oldValue + value;
	}

	public void SetCurrency(int value, SoftCurrencyType type = SoftCurrencyType.Stars)
	{
		Currency[(int)type] = value;
	}

	/// <summary>
	/// Works whether or not the currency is present, adding it or overwriting its value.
	/// </summary>
	public void SetAndAddCurrency(int value, SoftCurrencyType type = SoftCurrencyType.Stars)
	{
		if (!HasCurrency(type))
		{
			Currency.Add((int)type, value);
		}
		else
		{
			SetCurrency(value, type);
		}
	}

	public void SetHiddenCurrency(int value, SoftCurrencyType type = SoftCurrencyType.Stars)
	{
		// An entry already in the serialized list wins over the passed value. For example, with
		// Coins stored as 50, calling this with 10 sets the runtime Coins to 50, and 10 is used
		// only when no Coins entry exists.
		CurrencyData currencyData = Currencys.Find((CurrencyData x) => x.type == type);
		if (currencyData == null)
		{
			currencyData = new CurrencyData
			{
				type = type,
				value = value
			};
			Currencys.Add(currencyData);
		}
		if (!HasCurrency(type))
		{
			Currency.Add((int)type, currencyData.value);
		}
		else
		{
			SetCurrency(currencyData.value, type);
		}
	}
}
