/*
 * Holds tunable game values as a ScriptableObject: hearts, invite and reminder pacing, fail deals,
 * speed-up prices and per-mode match-3 level caps. A few accessors combine stored flags with the
 * current environment or match-3 mode. Lookups over the lists and arrays depend on entry order and
 * on exact key matches.
 */
using System.Collections.Generic;
using Match3Engine;
using UnityEngine;

public class GameSettings : ScriptableObject
{
	public int maxHearts;
	public int oneHeartPrice;
	public int heartRecoveryTime;

	// invite friends
	public int inviteFriendsMinLevel;
	public int levels_between_invite_friends;
	public int max_display_attempts_invite_friends;
	
	// reward coins for play login facebook
	public int facebook_login_reward_coins;
	
	// play login facebook reminder
	public int facebook_reminder_min_level;
	public int levels_between_facebook_reminder;
	public int max_display_attempts_facebook_reminder;
	public int facebook_reminder_button_lifetime;
	
	/// <summary>
	/// Server test mode forces true first; otherwise a Production environment forces false, and
	/// only in other environments does the serialized testFunctionality flag decide.
	/// </summary>
	public bool IsTest
	{
		get
		{
			//for testing environment
			if (ResourceManager.GetGeneralSettings().serverTestMode)
				return true;

			//для продакшена всегда будет выключено
			if (ResourceManager.GetGeneralSettings().environment == GeneralSettings.Environment.Production)
				return false;

			return testFunctionality;
		}
	}

	[SerializeField]
	private bool useNextButtonInMatch3;
	public bool useNextButtonInMatch3InTraining;
	public bool useNextButtonInMatch3InPuzzle;

	/// <summary>
	/// True if the general flag is set, or if the training or puzzle flag is set while
	/// LevelLoadController reports that same mode; for example, with only the puzzle flag set and
	/// the mode Training, the result is false.
	/// </summary>
	public bool UseNextButtonInMatch3 { get { return useNextButtonInMatch3 || UseNextButtonInMatch3InTraining || UseNextButtonInMatch3InPuzzle; } }
	public bool UseNextButtonInMatch3InTraining { get { return useNextButtonInMatch3InTraining && LevelLoadController.Match3Type == Match3Type.Training; } }
	public bool UseNextButtonInMatch3InPuzzle
	{
		get { return useNextButtonInMatch3InPuzzle && LevelLoadController.Match3Type == Match3Type.Puzzle; }
	}

	public string maxQuest;
	public List<AdditionalMatch3Data> maxMatch3Levels;

	[SerializeField]
	private bool testFunctionality;

	// Fue Recustomization
	public string fueRecustomizationName;
	public int fueRecustomizationMatch3Level;
	public string fueRecustomizationBuildingName;

	// Fue History Photos
	public string fueHistoryPhotosName;
	public int fueHistoryPhotosMatch3Level;

	public string BundlesPostfixHD = string.Empty;
	public string BundlesPostfixSD = "sd";

	public SharingInfo sharingSettings;

	public int PlayDaysStrick = 1;
	
	public int[] rewardDays;

    [System.Serializable]
    public struct DealForFail
    {
        public int PackageIndex;
        public int BombsCount;
        public int DynamiteCount;
        public int WarheadsCount;
        public int LightningCount;
        public int HammerCount;

        public int price;
        public float time;
        public int moves;
    }

    public DealForFail[] failDeals;
    public DealForFail[] lostLizardDeals;

    [System.Serializable]
    public struct SpeedUpPrice
    {
        public int timeLeft;
        public int priceValue;
    }


    public SpeedUpPrice[] speedUpPrices;
    public bool ScreenNeverSleep = false;

    public int GetMaxMatch3Level(Match3Engine.Match3Type type, string key = "")
	{
		// The key must match exactly, so the default empty key only finds entries stored with an
		// empty key; no match logs an error and returns 0.
		var data = maxMatch3Levels.Find(x => x.type == type && x.key == key);
		if (data != null)
		{
			return data.level;
		}

		Debug.LogError("Not Found max Match3 level");
		return 0;
	}

	public void AddMaxMatch3Level(Match3Engine.Match3Type type, string key, int maxLevel)
	{
		var add = new AdditionalMatch3Data()
		{
			key = key,
			type = type,
			level = maxLevel
		};
		// Entries are appended without checking for an existing type and key, and
		// GetMaxMatch3Level returns the earliest match.
		maxMatch3Levels.Add(add);
	}

	public int GetSpeedUpPrice(int timeLeft)
	{
		// Returns the price of the first entry, in array order, whose timeLeft is at or below the
		// given time; with thresholds 600 then 300, a time of 400 skips 600 and takes the 300
		// entry's price, and a time below every threshold costs 0.
		for (int i = 0; i < speedUpPrices.Length; i++)
		{
			if (timeLeft >= speedUpPrices[i].timeLeft)
			{
				return speedUpPrices[i].priceValue;
			}
		}
		return 0;
	}

	[System.Serializable]
	public struct SharingInfo
	{
		public bool enableShare;
		public bool enableFBShare;
		public bool enableMatch3Share;
		public bool enableZooShare;
	}
}
