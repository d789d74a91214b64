/*
 * Adapts the game's analytics calls to the BackOffice SDK. Most public tracking methods build a
 * fresh CustomParams, fill it through the typed AddParam overloads and hand it to CustomEvent
 * under a fixed event name. Level attempts and product movements also build the SDK's own
 * LevelAttemptInfo or ProductMovementInfo objects. Every AddParam appends a "key:value" line to
 * the shared log field, and the send helper prints that text when LogEnabled is set and then
 * clears it, so parameters belong to the next event sent. Awake loads the logging and disable
 * flags from analytics settings, and AppOpen chooses the production or develop app key.
 */
using Assets.Scripts.Core;
using Match3Engine;
using UnityEngine;

namespace BackOfficeSDK
{
    /// <summary>
    /// Single scene-wide instance through MonoSingleton, exposed to callers as IAnalyticsSystem and
    /// IAnalyticsEnable. Some methods take all values from their data argument; others also read
    /// level, depositor state and bundle version from GameController, StorageController and
    /// ResourceManager when called.
    /// </summary>
    public class DorberoBackofficeAnalyticsSystem : MonoSingleton<DorberoBackofficeAnalyticsSystem>,
        IAnalyticsSystem, IAnalyticsEnable
    {
        /// <summary>
        /// One log line per parameter, for example key "level_id" and value 12 give "level_id:12"
        /// followed by a newline.
        /// </summary>
        private const string LOG_FORMAT_PARAM = "{0}:{1}\n";
        /// <summary>
        /// Wraps the collected parameter lines under the event name, e.g. "[BackofficeDevs]:
        /// location:" then one line per parameter.
        /// </summary>
        private const string LOG_FORMAT_EVENT = "[BackofficeDevs]: {0}:\n{1}";

        /// <summary>
        /// Text accumulated by the AddLog helpers since the last send; it is reset to empty after
        /// every CustomEvent or ProductMovementEvent call, whether or not logging is on.
        /// </summary>
        private string log = string.Empty;
        /// <summary>
        /// Set from analytics settings in Awake; when true the send helpers print the event and its
        /// parameters with Debug.Log.
        /// </summary>
        public bool LogEnabled { get; set; }
        /// <summary>
        /// Read from analytics settings in Awake; no method in this class reads it.
        /// </summary>
        public bool Disable { get; set; }

        #region helpers
        /// <summary>
        /// Passed to BackOffice.AppOpen when the general settings report a production build; the
        /// develop key below is used otherwise.
        /// </summary>
        private const string PRODUCTION_APP_KEY = "YOUR_PRODUCTION_APP_KEY";
        private const string DEVELOP_APP_KEY = "YOUR_DEVELOP_APP_KEY";

        /// <summary>
        /// Each AddParam overload stores the value in the SDK parameter bag and appends the same
        /// key and value to log; the overload is picked by the static type of the argument, so a
        /// float or bool must be converted before the call.
        /// </summary>
        private void AddParam(CustomParams cep, string key, int value)
        {
            cep.PutInt(key, value);
            AddLogInt(key, value);
        }

        /// <summary>
        /// The AddLog helpers append to log even when LogEnabled is false; the text is simply
        /// discarded at the next send.
        /// </summary>
        private void AddLogInt(string key, int value)
        {
            log += string.Format(LOG_FORMAT_PARAM, key, value);
        }

        /// <summary>
        /// Long values go through PutLong, so the SDK receives them as 64-bit numbers rather than
        /// being narrowed to int.
        /// </summary>
        private void AddParam(CustomParams cep, string key, long value)
        {
            cep.PutLong(key, value);
            AddLogLong(key, value);
        }

        private void AddLogLong(string key, long value)
        {
            log += string.Format(LOG_FORMAT_PARAM, key, value);
        }

        /// <summary>
        /// Used in this class for the level attempt gross value, which is cast to double so this
        /// overload is chosen.
        /// </summary>
        private void AddParam(CustomParams cep, string key, double value)
        {
            cep.PutDouble(key, value);
            AddLogDouble(key, value);
        }

        private void AddLogDouble(string key, double value)
        {
            log += string.Format(LOG_FORMAT_PARAM, key, value);
        }

        /// <summary>
        /// String overload; callers substitute "none" or "main" for null or empty strings before
        /// calling it in most methods.
        /// </summary>
        private void AddParam(CustomParams cep, string key, string value)
        {
            cep.PutString(key, value);
            AddLogString(key, value);
        }

        private void AddLogString(string key, string value)
        {
            log += string.Format(LOG_FORMAT_PARAM, key, value);
        }

        /// <summary>
        /// Sends an event with no parameters; when logging, any collected parameter text is
        /// replaced by the bare event name, so it is printed alone.
        /// </summary>
        private void CustomEvent(string eventName)
        {
            BackOffice.SendEvent(eventName, null);
            if (LogEnabled)
            {
                log = eventName;
                Debug.Log(log);
            }

            log = string.Empty;
        }

        /// <summary>
        /// Main send path: BackOffice.SendEvent gets the filled parameter bag, then the accumulated
        /// lines are wrapped with the event name for the debug log.
        /// </summary>
        private void CustomEvent(string eventName, CustomParams cep)
        {
            BackOffice.SendEvent(eventName, cep);
            if (LogEnabled)
            {
                // Formatting happens after the SDK call, so the printed text is exactly the
                // parameters added since the previous send.
                log = string.Format(LOG_FORMAT_EVENT, eventName, log);
                Debug.Log(log);
            }

            // Clearing here keeps one event's parameter lines out of the next event's log output.
            log = string.Empty;
        }

        /// <summary>
        /// Sends through the SDK's dedicated product movement call instead of SendEvent; log lines
        /// are built only when LogEnabled is set, from the info fields rather than through
        /// AddParam.
        /// </summary>
        private void ProductMovementEvent(ProductMovementInfo productMovementInfo)
        {
            BackOffice.ProductMovement(productMovementInfo);
            if (LogEnabled)
            {
                AddLogString("ProductType", productMovementInfo.ProductType);
                AddLogLong("ProductAmount", productMovementInfo.ProductAmount);
                AddLogLong("ProductBalance", productMovementInfo.ProductBalance);
                AddLogString("Action", productMovementInfo.Action);
                AddLogString("TriggerId", productMovementInfo.TriggerId);
                AddLogString("TriggerSourceId", productMovementInfo.TriggerSourceId);
                AddLogLong("UserCost", productMovementInfo.UserCost);
                AddLogLong("LevelId", productMovementInfo.LevelId);
                AddLogInt("BundleVersion", productMovementInfo.BundleVersion);
                // The flag is logged as 1 or 0 to match how boolean parameters are written
                // elsewhere in this class.
                AddLogInt("IsDepositorClient", productMovementInfo.IsDepositorClient ? 1 : 0);
                log = string.Format(LOG_FORMAT_EVENT, "Product movement", log);
                Debug.Log(log);
            }

            // Reset runs regardless of LogEnabled, same as the CustomEvent overloads.
            log = string.Empty;
        }

        /// <summary>
        /// Unity calls Awake once when the component is created, before the tracking methods can
        /// run; settings are read only here, so later changes to the asset are not picked up.
        /// </summary>
        private void Awake()
        {
            LogEnabled = ResourceManager.GetAnalyticsSettings().LogEnabledBackoffice;
            // Copies the flag to the SDK once; setting LogEnabled afterwards changes only this
            // class's Debug.Log output, not BackOffice.LogEnable.
            BackOffice.LogEnable = LogEnabled;
            Disable = ResourceManager.GetAnalyticsSettings().DisableBackoffice;
        }
        #endregion

        #region IAnalyticsSystem
        /// <summary>
        /// Starts the SDK session with the app key that matches the build type reported by the
        /// general settings.
        /// </summary>
        public void AppOpen()
        {
            if (ResourceManager.GetGeneralSettings().IsProductionBuild())
            {
                BackOffice.AppOpen(PRODUCTION_APP_KEY);
            }
            else
            {
                BackOffice.AppOpen(DEVELOP_APP_KEY);
            }
        }

        /// <summary>
        /// Sends a parameterless event; the userID and isFB arguments are not included in it.
        /// </summary>
        public void AccountEntered(string userID, bool isFB)
        {
            BackOffice.SendEvent("Accout Entered", null);
        }

        /// <summary>
        /// Stores the token on the SDK; no event is sent.
        /// </summary>
        public void SetPushToken(string token)
        {
            BackOffice.PushToken = token;
        }

        /// <summary>
        /// Stores the user id on the SDK; events sent afterwards go through the same BackOffice
        /// class.
        /// </summary>
        public void SetUserID(string userId)
        {
            BackOffice.GameUserId = userId;
        }

        /// <summary>
        /// int step id and string dialog action pick the int and string AddParam overloads
        /// respectively.
        /// </summary>
        public void TutorialSequence(int tutorialStepID, string dialogAction)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "tutorial_step_id", tutorialStepID);
            AddParam(param, "dialog_action", dialogAction);
            CustomEvent("tutor_seq", param);
        }

        /// <summary>
        /// Forwards the purchase directly to the SDK without CustomParams, so nothing is added to
        /// log.
        /// </summary>
        public void Purchase(float amount, string currency, string productId, string transactionId)
        {
            BackOffice.Purchase(amount, currency, productId, transactionId);
        }

        /// <summary>
        /// The parameter names for balances are built at run time from AnalyticsConstants, so one
        /// event can carry a variable number of booster entries depending on the dictionaries'
        /// contents.
        /// </summary>
        public void BuyIAP(TrackBuyIAPData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "purchase_name", data.purchaseName);
            AddParam(param, "price", data.price);
            AddParam(param, "level_id", data.levelId);
            // Null or empty source, level source and item ids are all sent as "none".
            AddParam(param, "source_type_id", !string.IsNullOrEmpty(data.sourceTypeId) ? data.sourceTypeId : "none");
            AddParam(param, "level_source_type_id", !string.IsNullOrEmpty(data.levelSourceTypeId) ? data.levelSourceTypeId : "none");
            AddParam(param, "item_id", !string.IsNullOrEmpty(data.itemId) ? data.itemId : "none");
            // Balance entry 1 is labelled with the Coins currency id; the dictionary or list must
            // contain index 1 or this throws before the event is sent.
            AddParam(param,  $"pre_curr{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Coins)}", data.preCurrencyBalance[1]);
            // One "pre_boost" parameter per entry in the balance before purchase, named by the
            // booster's analytics id.
            foreach (var boost in data.preBoosterBalance)
            {
                AddParam(param, $"pre_boost{AnalyticsConstants.GetBoosterId(boost.Key)}", boost.Value);
            }
            // Same coin lookup on the post-purchase balance, so both balances must contain entry
            // 1.
            AddParam(param, $"post_curr{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Coins)}", data.postCurrencyBalance[1]);
            foreach (var boost in data.postBoosterBalance)
            {
                AddParam(param, $"post_boost{AnalyticsConstants.GetBoosterId(boost.Key)}", boost.Value);
            }
            // Entry 0 of the post-purchase balance is sent under the name "keys".
            AddParam(param, $"keys", data.postCurrencyBalance[0]);
            CustomEvent("BuyIAP", param);
        }

        /// <summary>
        /// Entry 0 of currencySpent is optional and defaults to 0, but currencyBalance must hold
        /// both entries 0 and 1.
        /// </summary>
        public void Quest(TrackQuestData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "task_id", data.taskId);
            AddParam(param, "task_type", data.taskType);
            AddParam(param, "task_action_id", data.taskActionId);
            // ContainsKey guard means a quest with no spending still sends cur_spent1 as 0.
            AddParam(param, "cur_spent1", data.currencySpent.ContainsKey(0) ? data.currencySpent[0] : 0);
            AddParam(param, "level_id", data.levelId);
            // Entry 1 is labelled with the Coins id and entry 0 with the Stars id, the same
            // mapping used by Invite, AskLives, SendLives and Balance.
            AddParam(param, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Coins)}", data.currencyBalance[1]);
            AddParam(param, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Stars)}", data.currencyBalance[0]);
            // Booleans are sent as int 1 or 0 throughout this class.
            AddParam(param, "location_unlocked", data.locationUnlocked ? 1 : 0);
            CustomEvent("event_quest", param);
        }

        public void Location(TrackLocationData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "location_id", data.locationId);
            AddParam(param, "action_id", data.actionId);
            AddParam(param, "level_id", data.levelId);
            CustomEvent("location", param);
        }

        /// <summary>
        /// Connect and disconnect send the same single level_id parameter under different event
        /// names.
        /// </summary>
        public void ConnectToFacebook(int levelId)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "level_id", levelId);
            CustomEvent("fb_connect", param);
        }

        public void DisconnectFacebook(int levelId)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "level_id", levelId);
            CustomEvent("fb_disconnect", param);
        }

        /// <summary>
        /// The screen source field is sent under the name "screen_id", unlike Share and Invite
        /// which use "screen_source".
        /// </summary>
        public void RateApp(TrackRateAppData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "screen_id", data.screenSource);
            AddParam(param, "trig_by", data.triggeredBy);
            AddParam(param, "stars", data.stars);
            AddParam(param, "store_proceed", data.storeProceed);
            AddParam(param, "level_id", data.levelId);
            CustomEvent("rate_app", param);
        }

        public void Share(TrackShareData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "type", data.type);
            AddParam(param, "screen_source", data.screenSource);
            AddParam(param, "trig_by", data.triggeredBy);
            CustomEvent("share", param);
        }

        /// <summary>
        /// Friend count, social source fields, both currency balances, lives and depositor flag go
        /// into one "invite" event.
        /// </summary>
        public void Invite(TrackInviteData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "selected", data.selectedFriendsCount);
            AddParam(param, "screen_source", data.screenSource);
            AddParam(param, "trig_by", data.triggeredBy);
            AddParam(param, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Coins)}", data.currency[1]);
            AddParam(param, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Stars)}", data.currency[0]);
            AddParam(param, "level_id", data.levelId);
            AddParam(param, "lives_balance", data.livesBalance);
            AddParam(param, "is_depositor", data.isDepositor ? 1 : 0);
            CustomEvent("invite", param);
        }

        /// <summary>
        /// The source id is sent under the name "item_id" here, and only level_source_type_id is
        /// defaulted to "none".
        /// </summary>
        public void CoinsSpent(int coinsSpent, TrackCoinsData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "item_id", data.sourceId);
            AddParam(param, "category", data.category);
            AddParam(param, "level_source_type_id", !string.IsNullOrEmpty(data.levelSourceTypeId) ? data.levelSourceTypeId : "none");
            AddParam(param, "coins_spent", coinsSpent);
            AddParam(param, "level_id", data.levelId);
            AddParam(param, "coins_balance", data.coinsBalance);
            CustomEvent("coins_spent", param);
        }

        /// <summary>
        /// Unlike CoinsSpent, source, category and level source are each replaced by "none" when
        /// null or empty.
        /// </summary>
        public void CoinsReceived(int coinsReceived, TrackCoinsData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "source_id", !string.IsNullOrEmpty(data.sourceId) ? data.sourceId : "none");
            AddParam(param, "category", !string.IsNullOrEmpty(data.category) ? data.category : "none");
            AddParam(param, "level_source_type_id", !string.IsNullOrEmpty(data.levelSourceTypeId) ? data.levelSourceTypeId : "none");
            AddParam(param, "coins_received", coinsReceived);
            AddParam(param, "level_id", data.levelId);
            AddParam(param, "coins_balance", data.coinsBalance);
            CustomEvent("coins_received", param);
        }

        /// <summary>
        /// Sends two events for one attempt: the custom "level_attempts" event built here and then
        /// the native LevelAttempt call, both from the same data.
        /// </summary>
        public void LevelAttempts(TrackLevelData data)
        {
            CustomParams param = new CustomParams();
            
            // Bundle version comes from the general settings at call time rather than from data.
            AddParam(param, "bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
            AddParam(param, "level_ver", data.levelVersion);
            // Only null becomes "none"; an empty group name is sent as an empty string, unlike
            // LevelSetup.
            AddParam(param, "abgroup", data.ABGroupName ?? "none");
            AddParam(param, "is_tutorial", data.isTutorial ? 1 : 0);
            string typeString = data.type.ToString();
            // The Default level type is reported as "main"; any other type is sent by its enum
            // name.
            AddParam(param, "type", !typeString.Equals(Match3Type.Default.ToString()) ? typeString : "main");
            AddParam(param, "type_id", !string.IsNullOrEmpty(data.type_id) ? data.type_id : "main");
            AddParam(param, "level_id", data.levelId);
            
            // Always sends exactly two goal and two collected pairs; with one goal of Need 30 and
            // Collected 25, goal_1=30, tiles_rec_1=25 and goal_2=tiles_rec_2=0, and a third goal
            // is ignored.
            for (int i = 0; i < 2; i++)
            {
                AddParam(param, $"goal_{i + 1}", i >= data.goals.Count ? 0 : data.goals[i].Need);
                AddParam(param, $"tiles_rec_{i + 1}", i >= data.goals.Count ? 0 : data.goals[i].Collected);
            }
            
            AddParam(param, "steps_lim", data.movesTotal);
            AddParam(param, "x_booster", data.x_booster_count);
            AddParam(param, "completed", data.completed ? 1 : 0);
            AddParam(param, "type_completed", data.type_completed ? 1 : 0);
            AddParam(param, "adsteps", data.refillCount);
            AddParam(param, "boosts_onlvl", data.BoostUsageOnLevel());
            AddParam(param, "boosts_beforelvl", data.BoostUsageBeforeLevel());
            AddParam(param, "unused_steps", data.movesLeftTotal);
            AddParam(param, "gold_value", data.coinsSpentConverted);
            AddParam(param, "level_deposits", data.depositsCount);
            AddParam(param, "coins_spent", data.coinsSpent);
            AddParam(param, "curr1_received", data.coinsEarned);
            AddParam(param, "curr2_received", data.keysEarned);
            AddParam(param, "new_depositor", data.newDepositor ? 1 : 0);
            AddParam(param, "is_depositor", data.isDepositor ? 1 : 0);
            // Cast selects the double overload so gross is stored with PutDouble.
            AddParam(param, "gross", (double)data.gross);
            
            // Parameter numbers follow the order of AnalyticsConstants.boosterAnalyticsIds, so
            // booster_1 is the first id in that array, not the booster id itself.
            for (var i = 0; i < AnalyticsConstants.boosterAnalyticsIds.Length; i++)
            {
                var booster = AnalyticsConstants.boosterAnalyticsIds[i];
                // Only presence of the key counts; an entry with any value marks the booster as
                // used.
                bool wasUsed = data.boostersUsage.ContainsKey(booster);
                AddParam(param, $"booster_{i + 1}", wasUsed ? 1 : 0);
                
                // Missing boosters report 0 bought; e.g. 2 bought of the third listed booster
                // gives booster_add3=2.
                int boughtAmount = data.boostBought.ContainsKey(booster) ? data.boostBought[booster] : 0;
                AddParam(param, $"booster_add{i + 1}", boughtAmount);
            }
            
            CustomEvent("level_attempts", param);

            // Runs after the custom event has already been sent and log cleared.
            NativeLevelAttempts(data);
        }

        /// <summary>
        /// Fills the SDK's LevelAttemptInfo with the same values as the custom event plus fields
        /// only this path has, such as LevelVerDate, TypeId and Crown.
        /// </summary>
        public void NativeLevelAttempts(TrackLevelData data)
        {
            LevelAttemptInfo levelAttemptInfo = new LevelAttemptInfo();
            levelAttemptInfo.BundleVersion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;
            levelAttemptInfo.LevelVer = data.levelVersion;
            levelAttemptInfo.LevelVerDate = data.levelDate;
            levelAttemptInfo.ABGroup = data.ABGroupName ?? "none";
            levelAttemptInfo.IsTutorial = data.isTutorial;
            levelAttemptInfo.TypeId = data.typeId;
            levelAttemptInfo.LevelId = data.levelId;
            // Same two-goal rule as the custom event: a missing goal becomes 0 instead of indexing
            // past the list.
            levelAttemptInfo.Goal1 = 0 >= data.goals.Count ? 0 : data.goals[0].Need;
            levelAttemptInfo.Goal2 = 1 >= data.goals.Count ? 0 : data.goals[1].Need;
            levelAttemptInfo.TilesRec1 = 0 >= data.goals.Count ? 0 : data.goals[0].Collected;
            levelAttemptInfo.TilesRec2 = 1 >= data.goals.Count ? 0 : data.goals[1].Collected;
            levelAttemptInfo.StepsLim = data.movesTotal;
            levelAttemptInfo.Completed = data.completed;
            levelAttemptInfo.AddSteps = data.refillCount;
            levelAttemptInfo.BoostsOnLvl = data.BoostUsageOnLevel();
            levelAttemptInfo.BoostsBeforeLvl = data.BoostUsageBeforeLevel();
            levelAttemptInfo.UnusedSteps = data.movesLeftTotal;
            levelAttemptInfo.GoldValue = data.coinsSpentConverted;
            levelAttemptInfo.CoinsSpent = data.coinsSpent;
            levelAttemptInfo.NewDepositor = data.newDepositor;
            levelAttemptInfo.Gross = data.gross;
            levelAttemptInfo.IsDepositorClient = data.isDepositor;
            // Crown is set only when the nullable streak step has a value; otherwise it keeps
            // whatever default LevelAttemptInfo gives it.
            if (data.streakStep != null) levelAttemptInfo.Crown = data.streakStep.Value;
            BackOffice.LevelAttempt(levelAttemptInfo);
        }

        /// <summary>
        /// Describes the level as configured rather than its outcome; it shares the type and
        /// type_id mapping with LevelAttempts.
        /// </summary>
        public void LevelSetup(TrackLevelData data)
        {
            CustomParams param = new CustomParams();
            // One ratio parameter per fruit id in AnalyticsConstants, named by the id itself, with
            // 0 for fruits absent from data.ratios.
            for (int i = 0; i < AnalyticsConstants.fruitsAnalyticsIds.Length; i++)
            {
                int fruit = AnalyticsConstants.fruitsAnalyticsIds[i];
                AddParam(param, $"ratio{fruit}", data.ratios.ContainsKey(fruit) ? data.ratios[fruit] : 0);
            }
            AddParam(param, "steps_lim", data.movesTotal);
            AddParam(param, "bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
            AddParam(param, "level_ver", data.levelVersion);
            // Null and empty group names both become "none" here.
            AddParam(param, "abgroup", !string.IsNullOrEmpty(data.ABGroupName) ? data.ABGroupName : "none");
            AddParam(param, "is_tutorial", data.isTutorial ? 1 : 0);
            string typeString = data.type.ToString();
            AddParam(param, "type", !typeString.Equals(Match3Type.Default.ToString()) ? typeString : "main");
            AddParam(param, "type_id", !string.IsNullOrEmpty(data.type_id) ? data.type_id : "main");
            AddParam(param, "level_id", data.levelId);
            AddParam(param, "x_booster_speed", data.x_booster_speed);
            CustomEvent("level_setup", param);
        }

        /// <summary>
        /// Reports a state mismatch: every old and new currency entry is sent, then coin and level
        /// directions are summarised as text.
        /// </summary>
        public void Unsync(TrackUnsyncData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "level_new", data.levelIdNew);
            AddParam(param, "level_last", data.levelIdOld);
            // Keys are shifted by one in the names, so key 0 becomes currency1_last and key 1
            // becomes currency2_last.
            foreach (var currency in data.currencyOld)
            {
                AddParam(param, $"currency{currency.Key + 1}_last", currency.Value);
            }
            foreach (var currency in data.currencyNew)
            {
                AddParam(param, $"currency{currency.Key + 1}_new", currency.Value);
            }
            // Entry 1 of both old and new currency collections must exist for the comparison.
            int currencyBefore = data.currencyOld[1];
            int currencyAfter = data.currencyNew[1];
            int levelBefore = data.levelIdOld;
            int levelAfter = data.levelIdNew;
            // Describes the new value relative to the old; old 100 and new 150 gives "higher", old
            // 150 and new 100 gives "less".
            AddParam(param, "unsync_coins", currencyBefore == currencyAfter ? "equal" : currencyBefore < currencyAfter ? "higher" : "less");
            AddParam(param, "unsync_level_main", levelBefore == levelAfter ? "equal" : levelBefore < levelAfter ? "higher" : "less");
            AddParam(param, "is_depositor", data.isDepositor ? 1 : 0);
            CustomEvent("unsync", param);
        }

        /// <summary>
        /// The lives balance comes from the argument, not from data, and is the only field that
        /// differs from SendLives.
        /// </summary>
        public void AskLives(int livesBalance, TrackFBLivesData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "level_id", data.levelId);
            AddParam(param, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Coins)}", data.currency[1]);
            AddParam(param, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Stars)}", data.currency[0]);
            AddParam(param, "is_depositor", data.isDepositor ? 1 : 0);
            AddParam(param, "lives_balance", livesBalance);
            AddParam(param, "selected", data.selectedFriendsCount);
            AddParam(param, "friends", data.totalFriendsCount);
            CustomEvent("ask_lives", param);
        }

        public void SendLives(TrackFBLivesData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "level_id", data.levelId);
            AddParam(param, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Coins)}", data.currency[1]);
            AddParam(param, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Stars)}", data.currency[0]);
            AddParam(param, "is_depositor", data.isDepositor ? 1 : 0);
            AddParam(param, "selected", data.selectedFriendsCount);
            AddParam(param, "friends", data.totalFriendsCount);
            CustomEvent("send_lives", param);
        }

        /// <summary>
        /// Booster parameters use the booster analytics id in the name, one per entry in
        /// data.booster, so the set of names depends on the dictionary's contents.
        /// </summary>
        public void Balance(TrackBalanceData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "level_id", data.levelId);
            AddParam(param, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Coins)}", data.currency[1]);
            AddParam(param, $"cur_bal{AnalyticsConstants.GetCurrencyByType(SoftCurrencyType.Stars)}", data.currency[0]);
            foreach (var boost in data.booster)
            {
                AddParam(param, $"booster_{AnalyticsConstants.GetBoosterId(boost.Key)}", boost.Value);
            }
            AddParam(param, "friends", data.totalFriendsCount);
            AddParam(param, "is_depositor", data.isDepositor ? 1 : 0);
            CustomEvent("balance", param);
        }

        /// <summary>
        /// Only the level source type is defaulted to "none"; the other strings are passed as
        /// given.
        /// </summary>
        public void Reward(RewardParams rewardParams)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "reward_id", rewardParams.rewardId);
            AddParam(param, "category", rewardParams.category);
            AddParam(param, "source_type_id", rewardParams.sourceTypeId);
            AddParam(param, "level_source_type_id", !string.IsNullOrEmpty(rewardParams.levelSourceTypeId) ? rewardParams.levelSourceTypeId : "none");
            AddParam(param, "amount", rewardParams.amount);
            AddParam(param, "level_id", rewardParams.levelId);
            CustomEvent("reward", param);
        }

        /// <summary>
        /// Three flat parameters, with both booleans sent as 1 or 0.
        /// </summary>
        public void PushPopup(bool accepted, int levelId, bool isDepositor)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "accept", accepted ? 1 : 0);
            AddParam(param, "level_id", levelId);
            AddParam(param, "is_depositor", isDepositor ? 1 : 0);
            CustomEvent("push_popup", param);
        }

        /// <summary>
        /// Reports an ad view including its end state; AdClose sends the same fields without "end".
        /// </summary>
        public void Ad(AdParams adParams)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "target", adParams.target);
            AddParam(param, "end", adParams.end);
            AddParam(param, "reward_type", adParams.rewardType);
            AddParam(param, "reward", adParams.rewardAmount);
            AddParam(param, "source_type_id", adParams.sourceTypeId);
            AddParam(param, "is_depositor", adParams.isDepositor ? 1 : 0);
            AddParam(param, "level_id", adParams.levelId);
            AddParam(param, "lives_balance", adParams.livesBalance);
            AddParam(param, "coins_balance", adParams.coinsBalance);
            CustomEvent("ad", param);
        }

        public void AdClose(AdParams adParams)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "target", adParams.target);
            AddParam(param, "reward_type", adParams.rewardType);
            AddParam(param, "reward", adParams.rewardAmount);
            AddParam(param, "source_type_id", adParams.sourceTypeId);
            AddParam(param, "is_depositor", adParams.isDepositor ? 1 : 0);
            AddParam(param, "level_id", adParams.levelId);
            AddParam(param, "lives_balance", adParams.livesBalance);
            AddParam(param, "coins_balance", adParams.coinsBalance);
            CustomEvent("ad_close", param);
        }

        /// <summary>
        /// Copies the caller's movement fields and adds user cost, current Match3 level, bundle
        /// version and depositor state read at call time.
        /// </summary>
        public void ProductMovement(ProductMovementData data)
        {
            ProductMovementInfo info = new ProductMovementInfo();
            info.ProductType = data.productType;
            info.ProductAmount = data.productAmount;
            info.ProductBalance = data.productBalance;
            info.Action = data.action;
            info.TriggerId = data.triggerId;
            info.TriggerSourceId = data.triggerSourceId;
            // GameController, StorageController and ResourceManager must be initialised before
            // this is called, since their instances are read directly.
            info.UserCost = GameController.Instance.GetUserCost();
            info.LevelId = GameController.Instance.GetProgress().Match3Level;
            info.BundleVersion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;
            info.IsDepositorClient = StorageController.Instance.IAPHistory.IsDepositor();
            ProductMovementEvent(info);
        }

        /// <summary>
        /// Describes the bank screen when opened; offers, segments, triggers and global state go
        /// into one "bank_open" event.
        /// </summary>
        public void BankOpen(ShopOpenData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "special_offer_avalible", data.isSpecialOfferAvailable ? 1 : 0);
            // Sends one parameter per shown offer with no upper limit, so four offers produce
            // offers_showed_1 through offers_showed_4; empty entries become "none".
            for (int i = 0; i < data.offersShowed.Count; i++)
            {
                if (string.IsNullOrEmpty(data.offersShowed[i])) AddParam(param, $"offers_showed_{i + 1}", "none");
                else AddParam(param, $"offers_showed_{i + 1}", data.offersShowed[i]);
            }
            AddParam(param, "time_to_end", data.timeToEnd);
            // Always three segment parameters: ids of the first three segments parsed as int, with
            // -1 for missing slots.
            for (int i = 0; i < 3; i++)
            {
                // int.Parse throws FormatException for a non-numeric Id, which stops the method
                // before the event is sent.
                AddParam(param, $"segment_{i + 1}", i < data.segments.Count ? int.Parse(data.segments[i].Id) : -1);
            }
            AddParam(param, "is_auto", data.isAuto);
            AddParam(param, "trigger_id", data.triggerId);
            AddParam(param, "trigger_source_id", data.triggerSourceId);
            AddParam(param, "level_id", GameController.Instance.GetProgress().Match3Level);
            AddParam(param, "is_depositor", StorageController.Instance.IAPHistory.IsDepositor() ? 1 : 0);
            AddParam(param, "bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
            CustomEvent("bank_open", param);
        }

        /// <summary>
        /// Piggy bank state plus the shared level, depositor and bundle version fields read from
        /// the game controllers.
        /// </summary>
        public void PiggyBankProgress(PiggyBankProgressData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "type", data.type);
            AddParam(param, "special_offer_avalible", data.isSpecialOfferAvailable ? 1 : 0);
            AddParam(param, "progress", data.progress);
            AddParam(param, "is_avaliable", data.isPurchaseAvailable ? 1 : 0);
            AddParam(param, "time_to_end", data.timeToEnd);
            AddParam(param, "level_id", GameController.Instance.GetProgress().Match3Level);
            AddParam(param, "is_depositor", StorageController.Instance.IAPHistory.IsDepositor() ? 1 : 0);
            AddParam(param, "bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
            CustomEvent("piggy_bank_progress", param);
        }

        /// <summary>
        /// Segments and offers are both padded to exactly three slots, with -1 and "none" for
        /// missing entries.
        /// </summary>
        public void OfferShowUp(OfferShowUpData data)
        {
            CustomParams param = new CustomParams();
            for (int i = 0; i < 3; i++)
            {
                AddParam(param, $"segment_{i + 1}", i < data.segments.Count ? int.Parse(data.segments[i].Id) : -1);
            }
            // Unlike BankOpen, extra offers beyond three are dropped and null entries inside the
            // first three are sent as given.
            for (int i = 0; i < 3; i++)
            {
                AddParam(param, $"offers_showed_{i + 1}", i < data.offerShowed.Count ? data.offerShowed[i] : "none");
            }
            AddParam(param, "time_to_end", data.timeToEnd);
            AddParam(param, "is_auto", data.isAuto ? 1 : 0);
            AddParam(param, "level_id", GameController.Instance.GetProgress().Match3Level);
            AddParam(param, "is_depositor", StorageController.Instance.IAPHistory.IsDepositor() ? 1 : 0);
            AddParam(param, "bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
            CustomEvent("offer_show_up", param);
        }

        /// <summary>
        /// Purchase outcome for the piggy bank, carrying price, progress and result along with the
        /// shared state fields.
        /// </summary>
        public void PiggyBankPurchase(PiggyBankPurchaseData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "price", data.price);
            AddParam(param, "type", data.type);
            AddParam(param, "special_offer_avalible", data.isSpecialOfferAvailable ? 1 : 0);
            AddParam(param, "progress", data.progress);
            AddParam(param, "time_to_end", data.timeToEnd);
            AddParam(param, "is_auto", data.isAuto ? 1 : 0);
            AddParam(param, "result", data.result);
            AddParam(param, "new_depositor", data.isNewDepositor ? 1 : 0);
            AddParam(param, "level_id", GameController.Instance.GetProgress().Match3Level);
            AddParam(param, "is_depositor", StorageController.Instance.IAPHistory.IsDepositor() ? 1 : 0);
            AddParam(param, "bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
            CustomEvent("piggy_bank_purchase", param);
        }

        /// <summary>
        /// Parrot progress with time left, level and depositor state; no bundle version is added
        /// here.
        /// </summary>
        public void ParrotProgress(ParrotProgressData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "time_to_end", data.timeToEnd);
            AddParam(param, "level_id", GameController.Instance.GetProgress().Match3Level);
            AddParam(param, "is_depositor", StorageController.Instance.IAPHistory.IsDepositor() ? 1 : 0);
            AddParam(param, "type", data.type);
            AddParam(param, "progress", data.progress);
            CustomEvent("parrot_progress", param);
        }

        /// <summary>
        /// Combines the BuyIAP name and price fields with the three-slot segment and offer layout
        /// used by OfferShowUp.
        /// </summary>
        public void OfferPurchase(OfferPurchaseData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "purchase_name", data.purchaseName);
            AddParam(param, "price", data.price);
            for (int i = 0; i < 3; i++)
            {
                AddParam(param, $"segment_{i + 1}", i < data.segments.Count ? int.Parse(data.segments[i].Id) : -1);
            }
            for (int i = 0; i < 3; i++)
            {
                AddParam(param, $"offers_showed_{i + 1}", i < data.offerShowed.Count ? data.offerShowed[i] : "none");
            }
            AddParam(param, "time_to_end", data.timeToEnd);
            AddParam(param, "is_auto", data.isAuto ? 1 : 0);
            AddParam(param, "result", data.result);
            AddParam(param, "new_depositor", data.isNewDepositor ? 1 : 0);
            AddParam(param, "level_id", GameController.Instance.GetProgress().Match3Level);
            AddParam(param, "is_depositor", StorageController.Instance.IAPHistory.IsDepositor() ? 1 : 0);
            AddParam(param, "bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
            CustomEvent("offer_purchase", param);
        }

        /// <summary>
        /// isAuto is passed as given rather than converted to 1 or 0, so the overload matching its
        /// declared type is used.
        /// </summary>
        public void ParrotShowUp(ParrotShowUpData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "is_auto", data.isAuto);
            AddParam(param, "time_to_end", data.timeToEnd);
            AddParam(param, "level_id", GameController.Instance.GetProgress().Match3Level);
            AddParam(param, "is_depositor", StorageController.Instance.IAPHistory.IsDepositor() ? 1 : 0);
            // The parrot type is a fixed string here rather than taken from data.
            AddParam(param, "parrot_type", "white");
            CustomEvent("parrot_show_up", param);
        }

        /// <summary>
        /// Same three-segment layout as BankOpen, plus the full_shop flag and the purchase result.
        /// </summary>
        public void BankPurchase(BankPurchaseData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "purchase_name", data.purchaseName);
            AddParam(param, "price", data.price);
            AddParam(param, "special_offer_avalible", data.isSpecialOfferAvailable ? 1 : 0);
            AddParam(param, "time_to_end", data.timeToEnd);
            for (int i = 0; i < 3; i++)
            {
                AddParam(param, $"segment_{i + 1}", i < data.segments.Count ? int.Parse(data.segments[i].Id) : -1);
            }
            AddParam(param, "is_auto", data.isAuto ? 1 : 0);
            AddParam(param, "full_shop", data.fullShop ? 1 : 0);
            AddParam(param, "trigger_source_id", data.triggerSourceId);
            AddParam(param, "trigger_id", data.triggerId);
            AddParam(param, "result", data.result);
            AddParam(param, "new_depositor", data.isNewDepositor ? 1 : 0);
            AddParam(param, "level_id", GameController.Instance.GetProgress().Match3Level);
            AddParam(param, "is_depositor", StorageController.Instance.IAPHistory.IsDepositor() ? 1 : 0);
            AddParam(param, "bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
            CustomEvent("bank_purchase", param);
        }

        /// <summary>
        /// Follows BankOpen's segment and trigger layout without the offers list; isAuto is again
        /// passed without conversion.
        /// </summary>
        public void BankOpenMore(BankOpenMoreData data)
        {
            CustomParams param = new CustomParams();
            AddParam(param, "special_offer_avalible", data.isSpecialOfferAvailable ? 1 : 0);
            AddParam(param, "time_to_end", data.timeToEnd);
            for (int i = 0; i < 3; i++)
            {
                AddParam(param, $"segment_{i + 1}", i < data.segments.Count ? int.Parse(data.segments[i].Id) : -1);
            }
            AddParam(param, "is_auto", data.isAuto);
            AddParam(param, "trigger_source_id", data.triggerSourceId);
            AddParam(param, "trigger_id", data.triggerId);
            AddParam(param, "level_id", GameController.Instance.GetProgress().Match3Level);
            AddParam(param, "is_depositor", StorageController.Instance.IAPHistory.IsDepositor() ? 1 : 0);
            AddParam(param, "bundle_ver", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
            CustomEvent("bank_open_more", param);
        }

        #endregion
    }
}
