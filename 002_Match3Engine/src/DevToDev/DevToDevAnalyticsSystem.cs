/*
 * Sends game analytics to the DevToDev SDK's Analytics class and can also print each custom event
 * to the Unity console. Most public methods build a CustomEventParams through the private AddParam
 * overloads. Each AddParam call adds the parameter and appends a "key:value" line to the shared
 * log string. CustomEvent then puts the event name in front of that text, sends the event, prints
 * it when LogEnabled is set and clears the buffer. Because log is one instance field, the AddParam
 * calls for an event must be followed by that event's CustomEvent before another event is built.
 * Awake loads LogEnabled and Disable from the analytics settings; the level, in-game purchase and
 * progression methods near the end check Disable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DevToDev
{
	public class DevToDevAnalyticsSystem : MonoSingleton<DevToDevAnalyticsSystem>, IAnalyticsSystem, IAnalyticsEnable
	{
		private const string LOG_FORMAT_PARAM = "{0}:{1}\n";

		private const string LOG_FORMAT_EVENT = "[DevToDev]: {0}:\n{1}";

		/// <summary>
		/// When true, every custom event and the level and progression calls print a line through
		/// Debug.Log.
		/// </summary>
		public bool LogEnabled { get; set; }

		/// <summary>
		/// When true, SetLevel, LevelUp, InGamePurchase, PlayLevel and both progression methods
		/// return without calling the SDK.
		/// </summary>
		public bool Disable { get; set; }

		/// <summary>
		/// Holds the text of the event being built. AddParam appends to it, and CustomEvent uses it
		/// and then resets it, so it contains only the parameters added since the last CustomEvent.
		/// </summary>
		private string log = string.Empty;

		/// <summary>
		/// Each overload passes the value to the SDK parameter set and adds it to log as one line.
		/// For example, key "level_id" with 12 appends "level_id:12" and a newline. The overloads
		/// differ only in the value type given to CustomEventParams.
		/// </summary>
		private void AddParam(CustomEventParams cep, string key, int value)
		{
			cep.AddParam(key, value);
			log += $"{key}:{value}\n";
		}

		private void AddParam(CustomEventParams cep, string key, long value)
		{
			cep.AddParam(key, value);
			log += $"{key}:{value}\n";
		}

		private void AddParam(CustomEventParams cep, string key, double value)
		{
			cep.AddParam(key, value);
			log += $"{key}:{value}\n";
		}

		private void AddParam(CustomEventParams cep, string key, string value)
		{
			cep.AddParam(key, value);
			log += $"{key}:{value}\n";
		}

		/// <summary>
		/// For a parameterless event, log is overwritten with just the event name rather than
		/// prefixed, so any leftover text is dropped. It is cleared after the optional console
		/// print.
		/// </summary>
		private void CustomEvent(string eventName)
		{
			log = eventName;
			Analytics.CustomEvent(eventName);
			if (LogEnabled)
			{
				Debug.Log(log);
			}
			log = string.Empty;
		}

		/// <summary>
		/// Puts a header before the collected parameter lines. For example, event "location" with
		/// one parameter gives "[DevToDev]: location:" followed by "location_id:3". The event is
		/// sent together with cep, and log is emptied for the next event.
		/// </summary>
		private void CustomEvent(string eventName, CustomEventParams cep)
		{
			log = $"[DevToDev]: {eventName}:\n{log}";
			Analytics.CustomEvent(eventName, cep);
			if (LogEnabled)
			{
				Debug.Log(log);
			}
			log = string.Empty;
		}

		/// <summary>
		/// Both flags are read from the settings when the component wakes, so values assigned
		/// earlier are overwritten.
		/// </summary>
		private void Awake()
		{
			LogEnabled = ResourceManager.GetAnalyticsSettings().LogEnabledDevToDev;
			Disable = ResourceManager.GetAnalyticsSettings().DisableDevToDev;
		}

		public void AppOpen()
		{
			Analytics.StartSession();
		}

		/// <summary>
		/// Recorded as a parameterless custom event through the single-argument CustomEvent.
		/// </summary>
		public void AccountEntered(string userID, bool isFB)
		{
			CustomEvent("Accout Entered");
		}

		public void SetPushToken(string token)
		{
		}

		public void SetUserID(string userId)
		{
			Analytics.UserId = userId;
		}

		/// <summary>
		/// Sends the custom tutor_seq event first, then the SDK's built-in tutorial-step call with
		/// the same step id.
		/// </summary>
		public void TutorialSequence(int tutorialStepID, string dialogAction)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "tutorial_step_id", tutorialStepID);
			AddParam(customEventParams, "dialog_action", dialogAction);
			CustomEvent("tutor_seq", customEventParams);
			Analytics.Tutorial(tutorialStepID);
		}

		/// <summary>
		/// Reports the real-money payment through RealPayment with the transaction id, the amount
		/// and the product id.
		/// </summary>
		public void Purchase(float amount, string currency, string productId, string transactionId)
		{
			Analytics.RealPayment(transactionId, amount, productId, "USD");
		}

		/// <summary>
		/// Null or empty source, level-source and item ids are sent as "none", so the same keys are
		/// present on every BuyIAP event. After the event, the coin reward of data.iapProduct is
		/// reported as a Purchased currency accrual.
		/// </summary>
		public void BuyIAP(TrackBuyIAPData data)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "purchase_name", data.purchaseName);
			AddParam(customEventParams, "price", data.price);
			AddParam(customEventParams, "level_id", data.levelId);
			AddParam(customEventParams, "source_type_id", (!string.IsNullOrEmpty(data.sourceTypeId)) ? data.sourceTypeId : "none");
			AddParam(customEventParams, "level_source_type_id", (!string.IsNullOrEmpty(data.levelSourceTypeId)) ? data.levelSourceTypeId : "none");
			AddParam(customEventParams, "item_id", (!string.IsNullOrEmpty(data.itemId)) ? data.itemId : "none");
			CustomEvent("BuyIAP", customEventParams);
			Analytics.CurrencyAccrual(data.iapProduct.RewardsList.GetCoinsRewardValue(), "Coins", AccrualType.Purchased);
		}

		public void EarnCoins(int amount)
		{
			Analytics.CurrencyAccrual(amount, "Coins", AccrualType.Earned);
		}

		/// <summary>
		/// currencySpent falls back to 0 when key 0 is missing. The interpolated constant produces
		/// the fixed key "cur_spent1".
		/// </summary>
		public void Quest(TrackQuestData data)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "task_id", data.taskId);
			AddParam(customEventParams, "task_type", data.taskType);
			AddParam(customEventParams, "task_action_id", data.taskActionId);
			AddParam(customEventParams, $"cur_spent{1}", data.currencySpent.ContainsKey(0) ? data.currencySpent[0] : 0);
			// currencyBalance is indexed at 1 for coins and at 0 for stars, so both entries must
			// exist.
			AddParam(customEventParams, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Coins)}", data.currencyBalance[1]);
			AddParam(customEventParams, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Stars)}", data.currencyBalance[0]);
			CustomEvent("event_quest", customEventParams);
		}

		public void Location(TrackLocationData data)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "location_id", data.locationId);
			AddParam(customEventParams, "action_id", data.actionId);
			AddParam(customEventParams, "level_id", data.levelId);
			CustomEvent("location", customEventParams);
		}

		public void ConnectToFacebook(int levelId)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "level_id", levelId);
			CustomEvent("fb_connect", customEventParams);
		}

		public void DisconnectFacebook(int levelId)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "level_id", levelId);
			CustomEvent("fb_disconnect", customEventParams);
		}

		public void RateApp(TrackRateAppData data)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "screen_id", data.screenSource);
			AddParam(customEventParams, "trig_by", data.triggeredBy);
			AddParam(customEventParams, "stars", data.stars);
			AddParam(customEventParams, "store_proceed", data.storeProceed);
			AddParam(customEventParams, "level_id", data.levelId);
			CustomEvent("rate_app", customEventParams);
		}

		public void Share(TrackShareData data)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "type", data.type);
			AddParam(customEventParams, "screen_source", data.screenSource);
			AddParam(customEventParams, "trig_by", data.triggeredBy);
			CustomEvent("share", customEventParams);
		}

		/// <summary>
		/// Booleans are sent as 1 or 0. The currency collection uses the same indexing as Quest: 1
		/// is coins and 0 is stars.
		/// </summary>
		public void Invite(TrackInviteData data)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "selected", data.selectedFriendsCount);
			AddParam(customEventParams, "screen_source", data.screenSource);
			AddParam(customEventParams, "trig_by", data.triggeredBy);
			AddParam(customEventParams, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Coins)}", data.currency[1]);
			AddParam(customEventParams, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Stars)}", data.currency[0]);
			AddParam(customEventParams, "level_id", data.levelId);
			AddParam(customEventParams, "lives_balance", data.livesBalance);
			AddParam(customEventParams, "is_depositor", data.isDepositor ? 1 : 0);
			CustomEvent("invite", customEventParams);
		}

		/// <summary>
		/// item_id takes sourceId as given, while an empty level source id becomes "none".
		/// </summary>
		public void CoinsSpent(int coinsSpent, TrackCoinsData data)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "item_id", data.sourceId);
			AddParam(customEventParams, "category", data.category);
			AddParam(customEventParams, "level_source_type_id", (!string.IsNullOrEmpty(data.levelSourceTypeId)) ? data.levelSourceTypeId : "none");
			AddParam(customEventParams, "coins_spent", coinsSpent);
			AddParam(customEventParams, "level_id", data.levelId);
			AddParam(customEventParams, "coins_balance", data.coinsBalance);
			CustomEvent("coins_spent", customEventParams);
		}

		/// <summary>
		/// Every string id here falls back to "none" when it is null or empty.
		/// </summary>
		public void CoinsReceived(int coinsReceived, TrackCoinsData data)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "source_id", (!string.IsNullOrEmpty(data.sourceId)) ? data.sourceId : "none");
			AddParam(customEventParams, "category", (!string.IsNullOrEmpty(data.category)) ? data.category : "none");
			AddParam(customEventParams, "level_source_type_id", (!string.IsNullOrEmpty(data.levelSourceTypeId)) ? data.levelSourceTypeId : "none");
			AddParam(customEventParams, "coins_received", coinsReceived);
			AddParam(customEventParams, "level_id", data.levelId);
			AddParam(customEventParams, "coins_balance", data.coinsBalance);
			CustomEvent("coins_received", customEventParams);
		}

		public void LevelAttempts(TrackLevelData data)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "level_ver", data.levelVersion);
			// Only a null group name becomes "none" here; an empty name is sent unchanged.
			AddParam(customEventParams, "abgroup", data.ABGroupName ?? "none");
			string typeName = data.type.ToString();
			// The type is compared by enum name, so Match3Type.Default is reported as "main" and
			// every other type under its own name.
			AddParam(customEventParams, "type", (!typeName.Equals(Match3Engine.Match3Type.Default.ToString())) ? typeName : "main");
			AddParam(customEventParams, "type_id", (!string.IsNullOrEmpty(data.type_id)) ? data.type_id : "main");
			AddParam(customEventParams, "level_id", data.levelId);
			// Exactly two tiles_rec keys are always sent and padded with 0. For example, one goal
			// with 15 collected gives tiles_rec_1=15 and tiles_rec_2=0. Goals after the second are
			// not reported.
			for (int i = 0; i < 2; i++)
			{
				AddParam(customEventParams, $"tiles_rec_{i + 1}", (i < data.goals.Count) ? data.goals[i].Collected : 0);
			}
			AddParam(customEventParams, "completed", data.completed ? 1 : 0);
			AddParam(customEventParams, "level_deposits", data.depositsCount);
			AddParam(customEventParams, "gross", data.gross);
			CustomEvent("level_attempts", customEventParams);
		}

		public void LevelSetup(TrackLevelData data)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "steps_lim", data.movesTotal);
			// The bundle version comes from the general settings, not from the level data.
			AddParam(customEventParams, "bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
			AddParam(customEventParams, "level_ver", data.levelVersion);
			AddParam(customEventParams, "abgroup", (!string.IsNullOrEmpty(data.ABGroupName)) ? data.ABGroupName : "none");
			AddParam(customEventParams, "is_tutorial", data.isTutorial ? 1 : 0);
			string typeName = data.type.ToString();
			AddParam(customEventParams, "type", (!typeName.Equals(Match3Engine.Match3Type.Default.ToString())) ? typeName : "main");
			AddParam(customEventParams, "type_id", (!string.IsNullOrEmpty(data.type_id)) ? data.type_id : "main");
			AddParam(customEventParams, "level_id", data.levelId);
			AddParam(customEventParams, "x_booster_speed", data.x_booster_speed);
			CustomEvent("level_setup", customEventParams);
		}

		public void Unsync(TrackUnsyncData data)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "level_new", data.levelIdNew);
			AddParam(customEventParams, "level_last", data.levelIdOld);
			// Each currency key is shifted up by one in the parameter name. For example, key 1
			// becomes "currency2_new".
			foreach (KeyValuePair<int, int> newCurrency in data.currencyNew)
			{
				AddParam(customEventParams, $"currency{newCurrency.Key + 1}_new", newCurrency.Value);
			}
			foreach (KeyValuePair<int, int> oldCurrency in data.currencyOld)
			{
				AddParam(customEventParams, $"currency{oldCurrency.Key + 1}_last", oldCurrency.Value);
			}
			// Both dictionaries must contain key 1, or the indexer throws.
			int coinsNew = data.currencyNew[1];
			int coinsOld = data.currencyOld[1];
			int levelNew = data.levelIdNew;
			int levelOld = data.levelIdOld;
			// The labels describe the new value relative to the old one. For example, old 100 and
			// new 150 gives "higher", while old 200 and new 150 gives "less".
			AddParam(customEventParams, "unsync_coins", (coinsOld == coinsNew) ? "equal" : ((coinsOld <= coinsNew) ? "higher" : "less"));
			AddParam(customEventParams, "unsync_level_main", (levelOld == levelNew) ? "equal" : ((levelOld <= levelNew) ? "higher" : "less"));
			AddParam(customEventParams, "is_depositor", data.isDepositor ? 1 : 0);
			CustomEvent("unsync", customEventParams);
		}

		/// <summary>
		/// livesBalance comes in as an argument rather than from data. The remaining fields follow
		/// the same layout as SendLives.
		/// </summary>
		public void AskLives(int livesBalance, TrackFBLivesData data)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "level_id", data.levelId);
			AddParam(customEventParams, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Coins)}", data.currency[1]);
			AddParam(customEventParams, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Stars)}", data.currency[0]);
			AddParam(customEventParams, "is_depositor", data.isDepositor ? 1 : 0);
			AddParam(customEventParams, "lives_balance", livesBalance);
			AddParam(customEventParams, "selected", data.selectedFriendsCount);
			AddParam(customEventParams, "friends", data.totalFriendsCount);
			CustomEvent("ask_lives", customEventParams);
		}

		public void SendLives(TrackFBLivesData data)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "level_id", data.levelId);
			AddParam(customEventParams, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Coins)}", data.currency[1]);
			AddParam(customEventParams, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Stars)}", data.currency[0]);
			AddParam(customEventParams, "is_depositor", data.isDepositor ? 1 : 0);
			AddParam(customEventParams, "selected", data.selectedFriendsCount);
			AddParam(customEventParams, "friends", data.totalFriendsCount);
			CustomEvent("send_lives", customEventParams);
		}

		/// <summary>
		/// Each booster entry becomes its own "booster_" key, using the id that
		/// AnalyticsConstants.GetBoosterId returns for that type.
		/// </summary>
		public void Balance(TrackBalanceData data)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "level_id", data.levelId);
			AddParam(customEventParams, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Coins)}", data.currency[1]);
			AddParam(customEventParams, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Stars)}", data.currency[0]);
			foreach (KeyValuePair<BoosterType, int> booster in data.booster)
			{
				AddParam(customEventParams, $"booster_{AnalyticsConstants.GetBoosterId(booster.Key)}", booster.Value);
			}
			AddParam(customEventParams, "friends", data.totalFriendsCount);
			AddParam(customEventParams, "is_depositor", data.isDepositor ? 1 : 0);
			CustomEvent("balance", customEventParams);
		}

		public void Reward(RewardParams rewardParams)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "reward_id", rewardParams.rewardId);
			AddParam(customEventParams, "category", rewardParams.category);
			AddParam(customEventParams, "source_type_id", rewardParams.sourceTypeId);
			AddParam(customEventParams, "level_source_type_id", (!string.IsNullOrEmpty(rewardParams.levelSourceTypeId)) ? rewardParams.levelSourceTypeId : "none");
			AddParam(customEventParams, "amount", rewardParams.amount);
			AddParam(customEventParams, "level_id", rewardParams.levelId);
			CustomEvent("reward", customEventParams);
		}

		public void PushPopup(bool accepted, int levelId, bool isDepositor)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "accept", accepted ? 1 : 0);
			AddParam(customEventParams, "level_id", levelId);
			AddParam(customEventParams, "is_depositor", isDepositor ? 1 : 0);
			CustomEvent("push_popup", customEventParams);
		}

		/// <summary>
		/// Ad and AdClose send the same fields, except that only Ad includes "end".
		/// </summary>
		public void Ad(AdParams adParams)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "target", adParams.target);
			AddParam(customEventParams, "end", adParams.end);
			AddParam(customEventParams, "reward_type", adParams.rewardType);
			AddParam(customEventParams, "reward", adParams.rewardAmount);
			AddParam(customEventParams, "source_type_id", adParams.sourceTypeId);
			AddParam(customEventParams, "is_depositor", adParams.isDepositor ? 1 : 0);
			AddParam(customEventParams, "level_id", adParams.levelId);
			AddParam(customEventParams, "lives_balance", adParams.livesBalance);
			AddParam(customEventParams, "coins_balance", adParams.coinsBalance);
			CustomEvent("ad", customEventParams);
		}

		public void AdClose(AdParams adParams)
		{
			CustomEventParams customEventParams = new CustomEventParams();
			AddParam(customEventParams, "target", adParams.target);
			AddParam(customEventParams, "reward_type", adParams.rewardType);
			AddParam(customEventParams, "reward", adParams.rewardAmount);
			AddParam(customEventParams, "source_type_id", adParams.sourceTypeId);
			AddParam(customEventParams, "is_depositor", adParams.isDepositor ? 1 : 0);
			AddParam(customEventParams, "level_id", adParams.levelId);
			AddParam(customEventParams, "lives_balance", adParams.livesBalance);
			AddParam(customEventParams, "coins_balance", adParams.coinsBalance);
			CustomEvent("ad_close", customEventParams);
		}

		/// <summary>
		/// The interface events from here through BankOpenMore are accepted but send nothing to
		/// DevToDev.
		/// </summary>
		public void ProductMovement(ProductMovementData data)
		{
		}

		public void BankOpen(ShopOpenData data)
		{
		}

		public void PiggyBankProgress(PiggyBankProgressData data)
		{
		}

		public void OfferShowUp(OfferShowUpData data)
		{
		}

		public void PiggyBankPurchase(PiggyBankPurchaseData data)
		{
		}

		public void ParrotProgress(ParrotProgressData data)
		{
		}

		public void OfferPurchase(OfferPurchaseData data)
		{
		}

		public void ParrotShowUp(ParrotShowUpData data)
		{
		}

		public void BankPurchase(BankPurchaseData data)
		{
		}

		public void BankOpenMore(BankOpenMoreData data)
		{
		}

		public void SetLevel(int level)
		{
			if (!Disable)
			{
				if (LogEnabled)
				{
					Debug.Log("DevToDev: Current Level");
				}
				Analytics.CurrentLevel(level);
			}
		}

		public void LevelUp(int levelId, Dictionary<string, int> resources)
		{
			if (!Disable)
			{
				if (LogEnabled)
				{
					Debug.Log("DevToDev: Level Up");
				}
				Analytics.LevelUp(levelId, resources);
			}
		}

		/// <summary>
		/// The SDK call takes the amount before the price, so the arguments are reordered when they
		/// are passed on.
		/// </summary>
		public void InGamePurchase(string itemName, string purchaseType, int purchasePrice, string purchaseCurrency = "Coins", int purchaseAmount = 1)
		{
			if (!Disable)
			{
				Analytics.InAppPurchase(itemName, purchaseType, purchaseAmount, purchasePrice, purchaseCurrency);
			}
		}

		/// <summary>
		/// Only Match3Type.Default levels start a progression event; every other type is ignored.
		/// </summary>
		public void PlayLevel(int levelID, Match3Engine.Match3Type match3Type)
		{
			if (!Disable && match3Type == Match3Engine.Match3Type.Default)
			{
				ProgressionStartLevel(levelID);
			}
		}

		/// <summary>
		/// The level id turned into a string is the progression key, so ProgressionEndLevel must
		/// get the same id to close this event.
		/// </summary>
		public void ProgressionStartLevel(int levelID)
		{
			if (!Disable)
			{
				if (LogEnabled)
				{
					Debug.Log("DevToDev: Progression Start Level");
				}
				LocationEventParams locationEventParams = new LocationEventParams();
				Analytics.StartProgressionEvent(levelID.ToString(), locationEventParams);
			}
		}

		/// <summary>
		/// Closes the progression opened by ProgressionStartLevel with its completion flag,
		/// duration, earned coins and spent resources.
		/// </summary>
		public void ProgressionEndLevel(int levelID, bool complete, TrackLevelData data)
		{
			if (!Disable)
			{
				if (LogEnabled)
				{
					Debug.Log("DevToDev: Progression End Level");
				}
				LocationEventParams locationEventParams = new LocationEventParams();
				locationEventParams.SetSuccessfulCompletion(complete);
				locationEventParams.SetDuration(data.durationSeconds);
				Dictionary<string, int> earned = new Dictionary<string, int>();
				earned.Add("Coins", data.coinsEarned);
				locationEventParams.SetEarned(earned);
				// spent holds "Coins" plus one entry for each mapped booster. GetBoosterParamName
				// returns distinct names that differ from "Coins", so Add never gets a duplicate
				// key.
				Dictionary<string, int> spent = new Dictionary<string, int>();
				spent.Add("Coins", data.coinsSpent);
				foreach (KeyValuePair<BoosterType, int> booster in data.boostersUsage)
				{
					string boosterParamName = GetBoosterParamName(booster.Key);
					// Boosters with no mapped name are left out of the spent totals.
					if (boosterParamName != null)
					{
						spent.Add(boosterParamName, booster.Value);
					}
				}
				locationEventParams.SetSpent(spent);
				Analytics.EndProgressionEvent(levelID.ToString(), locationEventParams);
			}
		}

		/// <summary>
		/// Maps four booster types to the resource names DevToDev receives and returns null for all
		/// others.
		/// </summary>
		private string GetBoosterParamName(BoosterType type)
		{
			switch (type)
			{
			case BoosterType.Lightning:
				return "BoosterFlower";
			case BoosterType.TwoBombs:
				return "BoosterTwoToucans";
			case BoosterType.DynamiteAndLightning:
				return "BoosterDynamiteAndFlower";
			case BoosterType.Hammer:
				return "BoosterShovel";
			default:
				return null;
			}
		}
	}
}
