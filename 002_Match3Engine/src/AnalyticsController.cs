/*
 * Fans game events out to every analytics component on the same object, with a settings asset
 * deciding which of them are active. On Start, the controller collects all IAnalyticsSystem
 * components and swaps each one reporting Disable for a DummyAnalyticsSystem. It then sets a ready
 * flag that gates nearly every Track method. Most methods loop over the list and hand the same
 * data to each system; a few also push to MarketingAnalyticsController or call the DevToDev
 * component directly. Snapshot methods such as BankOpen send records that callers must first write
 * into analyticsDataCollector. In production builds, most of the settings' disable and log getters
 * return false.
 */
using System;
using DTDEditor;
using DevToDev;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core;

#region AnalyticsSettings

/// <summary>
/// Serialized asset holding the analytics on/off and logging switches, plus per-platform,
/// AppsFlyer, Facebook and tutorial-step data; the getters below turn the raw flags into effective
/// values.
/// </summary>
public class AnalyticsSettings : ScriptableObject
{
	[SerializeField]
	private bool disable = true;

	[SerializeField]
	private bool disableBackoffice = true;

	[SerializeField]
	private bool disableDevToDev = true;

	[SerializeField]
	private bool disableAppsflyer = true;

	[SerializeField]
	private bool disableFacebook = true;

	[SerializeField]
	private bool disableComplexityAnalytics = true;

	[SerializeField]
	private bool logEnabled;

	[SerializeField]
	private bool logEnabledBackoffice;

	[SerializeField]
	private bool logEnabledDevToDev;

	[SerializeField]
	private bool logEnabledAppsflyer;

	[SerializeField]
	private bool logEnabledFacebook;
	
	public MarketingAnalyticsSettings marketingAnaliticsSettings;


	[SerializeField]
	private PlatformSettings[] _platformSettings;

	[SerializeField]
	private SoomlaTraceBackSettings _soomlaTraceBackSettings;

	[SerializeField]
	public AppsFlyerSettings appsFlyerSettings;

	[SerializeField]
	public FacebookAnalyticsSettings facebookAnalyticsSettings;

	[SerializeField]
	public List<Match3LevelTutorialStep> match3TutorialSteps;

	/// <summary>
	/// Production builds always get false here, so analytics cannot be switched off there;
	/// otherwise the serialized master flag is returned.
	/// </summary>
	public bool Disable
	{
		get
		{
			if (ResourceManager.GetGeneralSettings().IsProductionBuild())
			{
				return false;
			}
			return disable;
		}
	}

	public bool DisableBackoffice
	{
		get
		{
			if (ResourceManager.GetGeneralSettings().IsProductionBuild())
			{
				return false;
			}
			// The master flag wins: with disable true this returns true whatever disableBackoffice
			// holds, and only with it false does the per-system flag decide. DevToDev, Appsflyer
			// and Facebook below follow the same rule.
			return disable ? disable : disableBackoffice;
		}
	}

	public bool DisableDevToDev
	{
		get
		{
			if (ResourceManager.GetGeneralSettings().IsProductionBuild())
			{
				return false;
			}
			return disable ? disable : disableDevToDev;
		}
	}

	public bool DisableAppsflyer
	{
		get
		{
			if (ResourceManager.GetGeneralSettings().IsProductionBuild())
			{
				return false;
			}
			return disable ? disable : disableAppsflyer;
		}
	}

	public bool DisableFacebook
	{
		get
		{
			if (ResourceManager.GetGeneralSettings().IsProductionBuild())
			{
				return false;
			}
			return disable ? disable : disableFacebook;
		}
	}

	/// <summary>
	/// Unlike the other switches, this one is not forced off in production builds; the serialized
	/// value is returned as is.
	/// </summary>
	public bool DisableComplexityAnalytics
	{
		get
		{
			return disableComplexityAnalytics;
		}
	}

	public bool LogEnabled
	{
		get
		{
			if (ResourceManager.GetGeneralSettings().IsProductionBuild())
			{
				return false;
			}
			return logEnabled;
		}
	}

	public bool LogEnabledBackoffice
	{
		get
		{
			if (ResourceManager.GetGeneralSettings().IsProductionBuild())
			{
				return false;
			}
			// Per-system logging needs both flags: logEnabled false gives false, and logEnabled
			// true passes logEnabledBackoffice through. The three getters below follow the same
			// rule.
			return logEnabled ? logEnabledBackoffice : logEnabled;
		}
	}

	public bool LogEnabledDevToDev
	{
		get
		{
			if (ResourceManager.GetGeneralSettings().IsProductionBuild())
			{
				return false;
			}
			return logEnabled ? logEnabledDevToDev : logEnabled;
		}
	}

	public bool LogEnabledAppsflyer
	{
		get
		{
			if (ResourceManager.GetGeneralSettings().IsProductionBuild())
			{
				return false;
			}
			return logEnabled ? logEnabledAppsflyer : logEnabled;
		}
	}

	public bool LogEnabledFacebook
	{
		get
		{
			if (ResourceManager.GetGeneralSettings().IsProductionBuild())
			{
				return false;
			}
			return logEnabled ? logEnabledFacebook : logEnabled;
		}
	}

	public PlatformSettings GetPlatformSettings(string platformId)
	{
		// Returns the first entry whose platformId equals the argument, or null when none matches;
		// platformId must not be null because Equals is called on it.
		return _platformSettings.FirstOrDefault(x => platformId.Equals(x.platformId));
	}

	public MarketingAnalyticsSettings GetMarketingAnalyticsSettings()
	{
		return marketingAnaliticsSettings;
	}

	public SoomlaTraceBackSettings GetSoomlaTraceBackSettings()
	{
		return _soomlaTraceBackSettings;
	}

	#region Nested type: PlatformSettings

	[Serializable]
	public class Match3LevelTutorialStep
	{
		public int level;
		public Match3Engine.Match3Type match3Type;
		public string key;
		public int tutorialStepStart;
		public int tutorialStepFinish;
	}

	[Serializable]
	public class PlatformSettings
	{
		public string platformId;
		public int gameId;
		public AnalyticsEnums.SNTypeEnum snType;
		public AnalyticsEnums.ClientType clientType;
	}

	#endregion

	#region Nested type: SoomlaTraceBackSettings

	[Serializable]
	public class SoomlaTraceBackSettings
	{
		public string appKey = "YOUR_SOOMLA_TRACEBACK_APP_KEY";
	}

	#endregion

	#region Nested type: AppsFlyerSettings

	[Serializable]
	public class AppsFlyerSettings
	{
		[Serializable]
		public class TrackData
		{
			public List<int> trackData;
			public bool IsDataInList(int value)
			{
				if (trackData.Contains(value))
				{
					return true;
				}

				return false;
			}
		}

		public TrackData trackReachedLevel;
		public TrackData trackCountRewardedVideo;
		public TrackData trackRetentionDay;
		public TrackData trackDepositCount;
		public TrackData trackSessionsOnInstallDay;
		public TrackData trackCompleteTutorial;
	}

	#endregion

	#region Nested type: FacebookAnalyticsSettings

	[Serializable]
	public class FacebookAnalyticsSettings
	{
		public bool useNativeEvents = true;
	}

	#endregion
}

#endregion

/// <summary>
/// Singleton that survives scene loads and routes analytics events; its dispatch state is set up
/// once in Start.
/// </summary>
public class AnalyticsController : MonoSingleton<AnalyticsController>
{
	/// <summary>
	/// Built in Start from the attached IAnalyticsSystem components; disabled entries are replaced
	/// in place by DummyAnalyticsSystem, so the array length stays the same.
	/// </summary>
	private IAnalyticsSystem[] _analyticsList;
	private DevToDevAnalyticsSystem _devToDevSystem;
	private DevToDevAnalyticsSystem DevToDevSystem
	{
		get
		{
			// Fetched from this object with GetComponent on first use and then cached; the direct
			// DevToDev calls near the end go through it and bypass _analyticsReady.
			return _devToDevSystem != null ? _devToDevSystem : (_devToDevSystem = GetComponent<DevToDevAnalyticsSystem>());
		}
	}

	/// <summary>
	/// True only when at least one system exists and Settings.Disable is false; every dispatch that
	/// checks it does nothing otherwise.
	/// </summary>
	private bool _analyticsReady;
	private bool _isAccountCreated;

	public AnalyticsDataCollector analyticsDataCollector = new AnalyticsDataCollector();
	/// <summary>
	/// Snapshot of _analyticsList.Length taken in CheckAnalyticsDisable; the dispatch loops use it
	/// as their bound.
	/// </summary>
	private int analyticsCount;

	public string UserId;
	public string PushToken;

	private AnalyticsSettings settings;

	public AnalyticsSettings Settings
	{
		get
		{
			// Loaded from ResourceManager on first access and cached.
			return settings != null ? settings : (settings = ResourceManager.GetAnalyticsSettings());
		}
	}

	private void Start()
	{
		// Order matters: the list must exist before CheckAnalyticsDisable, and
		// CheckAnalyticsDisable must set _analyticsReady before AppOpen, or the app-open event
		// would be skipped.
		_analyticsList = GetComponents<IAnalyticsSystem>();
		CheckAnalyticsDisable();
		DontDestroyOnLoad(gameObject);
		AppOpen();
		SceneLoader.Instance.OnSceneChanged += OnSceneChanged;
		FacebookActions.OnFbLogout += TrackFacebookDisconnect;
	}

	private void CheckAnalyticsDisable()
	{
		for (int i = 0; i < _analyticsList.Length; i++)
		{
			if (_analyticsList[i].Disable)
			{
				// The dummy keeps the slot filled, so the loops can call every entry without
				// checking each system.
				_analyticsList[i] = new DummyAnalyticsSystem();
			}
		}
		analyticsCount = _analyticsList.Length;

		if (analyticsCount > 0)
		{
			_analyticsReady = true;
		}

		// The master switch overrides a non-empty list; in production builds Settings.Disable is
		// false, so this never clears the flag there.
		if (Settings.Disable)
		{
			_analyticsReady = false;
		}
	}

	private void OnSceneChanged(string lastScene, string currentScene)
	{
		if (!_analyticsReady)
		{
			return;
		}

		// Only entering the match-3 scene matters: the first tutorial step matching the current
		// level number, type and key has its start step reported through TutorialStep.
		if (currentScene == "Match3Scene")
		{
			var tutorialStep = Settings.match3TutorialSteps.Find(
				x =>
					x.level == Match3Engine.LevelLoadController.CurrentLevel
					&& x.match3Type == Match3Engine.LevelLoadController.Match3Type && x.key == Match3Engine.LevelLoadController.LevelKey);
			if (tutorialStep != null)
			{
				TutorialStep(tutorialStep.tutorialStepStart);
			}
		}
	}

	public void AppOpen()
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].AppOpen();
			}
		}
	}

	public void SetPushToken(string token)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].SetPushToken(token);
			}
		}
		// The token is stored whether or not analytics is ready.
		PushToken = token;
	}

	public void SetUserId(string userId)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].SetUserID(userId);
			}
		}
	}

	/// <summary>
	/// Step ids the journal-tab tutorials report; the puzzle tutorial goes on with 2017 (PuzzleController).
	/// </summary>
	public enum Tutorial
	{
		OpeningTrainingTab = 2011,
		TrainingTaskIsSent = 2012,
		OpeningPuzzlesTab = 2015,
		PuzzleTaskIsSent = 2016
	}

	public void TutorialStep(int tutorialId)
	{
		// Goes only to MarketingAnalyticsController, when an instance exists, and does not depend
		// on _analyticsReady.
		if(MarketingAnalyticsController.Instance){
			MarketingAnalyticsController.Instance.TutorialStep = tutorialId;
		}
	}

	public void TutorialStep(int tutorialId, string dialogAction)
	{

	}

	public void TrackIAP(TrackBuyIAPData data)
	{
		// Test purchases are dropped before anything is reported, including the marketing
		// purchase.
		if (data.test)
		{
			return;
		}

		if (MarketingAnalyticsController.Instance)
		{
			MarketingAnalyticsController.Instance.TrackPurchase(data.product);
		}

		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].BuyIAP(data);
				// Each system gets both BuyIAP and a Purchase call; the price is always passed
				// with currency "USD".
				_analyticsList[i].Purchase(data.price, "USD", data.iapProduct.Key, data.transactionId);
			}
		}
	}

	public void TrackQuestComplete(TrackQuestData data)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].Quest(data);
			}
		}
	}

	public void TrackLocation(TrackLocationData data)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].Location(data);
			}
		}
	}

	public void TrackFacebookConnect(bool success)
	{
		if (_analyticsReady)
		{
			// Failed connects are not reported.
			if (success)
			{
				for (int i = 0; i < analyticsCount; ++i)
				{
					_analyticsList[i].ConnectToFacebook(GetLevelID());
				}
			}
		}
	}

	/// <summary>
	/// Subscribed to FacebookActions.OnFbLogout in Start; reports the current Match3 level from
	/// progress.
	/// </summary>
	public void TrackFacebookDisconnect()
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].DisconnectFacebook(GetLevelID());
			}
		}
	}

	public void TrackRateApp(TrackRateAppData data)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].RateApp(data);
			}
		}
	}

	public void TrackShare(TrackShareData data)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].Share(data);
			}
		}
	}

	public void TrackInviteFriends(TrackInviteData data)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].Invite(data);
			}
		}
	}

	#region DevToDev

	public void TrackCoinsSpent(int coinsSpent, TrackCoinsData data)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].CoinsSpent(coinsSpent, data);
			}

			// After the per-system loop, the spend also goes to DevToDev as an in-game purchase
			// named by sourceId and category; this happens only when ready.
			TrackInGamePurchase(data.sourceId, data.category, coinsSpent);
		}
	}

	public void TrackCoinsReceived(int coinsReceived, TrackCoinsData data)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].CoinsReceived(coinsReceived, data);
			}
		}
	}


	#endregion

	/// <summary>
	/// Reports a finished level attempt: systems get LevelAttempts and then LevelSetup, earned
	/// coins and keys become rewards, and Main levels also update DevToDev progression.
	/// </summary>
	public void LevelAttempts(TrackLevelData data)
	{
		// Runs before the readiness check, so the marketing level is updated for completed Main
		// levels even with analytics disabled.
		if (data.type == Match3Engine.Match3Type.Main && data.completed && MarketingAnalyticsController.Instance)
		{
			MarketingAnalyticsController.Instance.Level = data.levelId;
		}
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].LevelAttempts(data);
				_analyticsList[i].LevelSetup(data);
			}

			// For levelId 12 this gives "level_12", the reward source for both coins and keys.
			string levelSourceTypeId = string.Format("level_{0}", data.levelId.ToString());

			if (data.coinsEarned > 0)
			{
				TrackReward("coins", data.coinsEarned, levelSourceTypeId, string.Format("match3_{0}", AnalyticsConstants.GetMatch3SourceTypeID(data.type.ToString()).ToLower()), AnalyticsConstants.GetMatch3LevelSourceTypeId(data.type, data.type_id));
				// The shared productMovementData is overwritten with the coin amount and current
				// balance, then ProductMovement sends that snapshot; the call must follow SetData,
				// or an old record would be sent.
				analyticsDataCollector.productMovementData.SetData("coins", data.coinsEarned, GameController.Instance.GetCoins(), "received", data.levelId.ToString(), AnalyticsConstants.GetMatch3LevelSourceTypeId(Match3Engine.LevelLoadController.Match3Type, Match3Engine.LevelLoadController.LevelKey));
				ProductMovement();
			}
			if (data.keysEarned > 0)
			{
				TrackReward("keys", data.keysEarned, levelSourceTypeId, string.Format("match3_{0}", AnalyticsConstants.GetMatch3SourceTypeID(data.type.ToString()).ToLower()), AnalyticsConstants.GetMatch3LevelSourceTypeId(data.type, data.type_id));
			}
			// Only Main levels reach DevToDev progression: LevelUp with a Coins profile on
			// completion, and ProgressionEndLevel for every attempt, won or lost.
			if (data.type == Match3Engine.Match3Type.Main)
			{
				if (data.completed)
				{
					Dictionary<string, int> profile = new Dictionary<string, int>();
					profile.Add("Coins", StorageController.Instance.Progress.Coins);
					DevToDevSystem.LevelUp(data.levelId, profile);
				}
				DevToDevSystem.ProgressionEndLevel(data.levelId, data.completed, data);
			}
		}
	}

	public void LevelSetup(TrackLevelData data)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].LevelSetup(data);
			}
		}
	}

	public void TrackUnsync(TrackUnsyncData data)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].Unsync(data);
			}
		}
	}

	public void TrackAskLives(int livesBalance, TrackFBLivesData data)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].AskLives(livesBalance, data);
			}
		}
	}

	public void TrackSendLives(TrackFBLivesData data)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].SendLives(data);
			}
		}
	}

	public void TrackBalance(TrackBalanceData data)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].Balance(data);
			}
		}
	}

	public void TrackReward(RewardsList rl, string sourceTypeId, string category, string triggerSourceId)
	{
		// Each reward is reported twice: as a Reward event with the default level id, then as a
		// "transaction" product movement carrying its balance. SetData and ProductMovement run per
		// reward, so each snapshot is sent before the next one overwrites it.
		for (int i = 0; i < rl.Rewards.Count; i++)
		{
			TrackReward(rl.Rewards[i].GetAnalyticsName(), rl.Rewards[i].GetAmount(), sourceTypeId, category);
			analyticsDataCollector.productMovementData.SetData(rl.Rewards[i].GetAnalyticsName(), rl.Rewards[i].GetAmount(), rl.Rewards[i].GetBalance(), "transaction", sourceTypeId, triggerSourceId);
			ProductMovement();
		}
	}

	public void TrackReward(BaseReward br, string sourceTypeId, string category)
	{
		TrackReward(br.GetAnalyticsName(), br.GetAmount(), sourceTypeId, category);
	}

	public void TrackReward(string rewardId, int amount, string sourceTypeId, string category, string levelSourceTypeId = "none")
	{
		// Fills levelId from the player's current Match3 progress level.
		TrackReward(rewardId, amount, sourceTypeId, category, GetLevelID(), levelSourceTypeId);
	}

	public void TrackReward(string rewardId, int amount, string sourceTypeId, string category, int levelId, string levelSourceTypeId = "none")
	{
		if (_analyticsReady)
		{
			// All fields go into one RewardParams, and that same object is handed to each system.
			RewardParams rp = new RewardParams();
			rp.rewardId = rewardId;
			rp.amount = amount;
			rp.sourceTypeId = sourceTypeId;
			rp.category = category;
			rp.levelSourceTypeId = levelSourceTypeId;
			rp.levelId = levelId;

			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].Reward(rp);
			}
		}
	}

	public void TrackPushPopup(bool accepted, int levelId, bool isDepositor)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].PushPopup(accepted, levelId, isDepositor);
			}
		}
	}

	public void TrackAd(AdParams adParams)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].Ad(adParams);
			}
		}
	}

	public void TrackAdClose(AdParams adParams)
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].AdClose(adParams);
			}
		}
	}

	/// <summary>
	/// Sends whatever productMovementData holds at the moment; callers set it through
	/// analyticsDataCollector first.
	/// </summary>
	public void ProductMovement()
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].ProductMovement(analyticsDataCollector.productMovementData);
			}
		}
	}

	/// <summary>
	/// This and the snapshot methods below each forward one record from analyticsDataCollector as
	/// it stands, so the caller fills that record before calling.
	/// </summary>
	public void BankOpen()
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].BankOpen(analyticsDataCollector.shopOpenData);
			}
		}
	}

	public void PiggyBankProgress()
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].PiggyBankProgress(analyticsDataCollector.piggyBankProgressData);
			}
		}
	}

	public void OfferShowUp()
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].OfferShowUp(analyticsDataCollector.offerShowUpData);
			}
		}
	}

	public void PiggyBankPurchase()
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].PiggyBankPurchase(analyticsDataCollector.piggyBankPurchaseData);
			}
		}
	}

	public void ParrotProgress()
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].ParrotProgress(analyticsDataCollector.parrotProgressData);
			}
		}
	}

	public void OfferPurchase()
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].OfferPurchase(analyticsDataCollector.offerPurchaseData);
			}
		}
	}

	public void ParrotShowUp()
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].ParrotShowUp(analyticsDataCollector.parrotShowUpData);
			}
		}
	}

	public void BankPurchase()
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].BankPurchase(analyticsDataCollector.bankPurchaseData);
			}
		}
	}

	public void BankOpenMore()
	{
		if (_analyticsReady)
		{
			for (int i = 0; i < analyticsCount; ++i)
			{
				_analyticsList[i].BankOpenMore(analyticsDataCollector.shopOpenMoreData);
			}
		}
	}

	/// <summary>
	/// This and the next three methods call the DevToDev component directly without checking
	/// _analyticsReady, so the calls are made even when analytics is disabled.
	/// </summary>
	public void TrackEarnCoins(int amount)
	{
		DevToDevSystem.EarnCoins(amount);
	}

	public void SetLevel(int level)
	{
		DevToDevSystem.SetLevel(level);
	}

	public void TrackInGamePurchase(string itemName, string purchaseType, int coinsAmount, int purchaseAmount = 1)
	{
		// Currency is always "Coins"; purchaseAmount defaults to 1.
		DevToDevSystem.InGamePurchase(itemName, purchaseType, coinsAmount, "Coins", purchaseAmount);
	}

	public void TrackLevelStart(int levelId, Match3Engine.Match3Type match3Type)
	{
		DevToDevSystem.PlayLevel(levelId, match3Type);
	}

	/// <summary>
	/// Current Match3 level from game progress; used as the default level id for rewards and
	/// Facebook events.
	/// </summary>
	private int GetLevelID()
	{
		return GameController.Instance.GetProgress().Match3Level;
	}

	private string GetUserID()
	{
		return UserAccountController.Instance.GetActualUserId();
	}
}
