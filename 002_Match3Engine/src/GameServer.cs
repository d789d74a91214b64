/*
 * Keeps one lazily created connection to the game backend for the current player account. The
 * first access to Instance builds it from the stored id and token, starts the updater and begins a
 * periodic "state.check" poll. Login, linking of social services, save upload and load, purchase
 * validation and event tracking are each sent as a POST through GameServerAPI. A callback then
 * updates the shared account, the online flag, the server clock or the save queue. Save uploads
 * are handled one at a time per account: a save made while another is in flight waits as a delayed
 * request and is sent from the upload callback. Login and upload hand account or save mismatches
 * to SavesConflictResolver instead of overwriting data.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core;
using Tournaments;
using Tournaments.Network;
using UnityEngine;

public class GameServer
    {
        public event Action OnCheckServerUpdate;

        /// <summary>
        /// Single shared instance, created on first read of Instance.
        /// </summary>
        private static GameServer _instance;

        private string _gameToken;
        private UserAccountData _accountData;
        /// <summary>
        /// Account used for every request except login; ChangeAccount and OnFirstLogin replace it,
        /// and its id and token are written to local storage whenever they change.
        /// </summary>
        private GameServerAccount _currentAccount;
        /// <summary>
        /// Server-side account returned by a login whose token differs from the stored one; it is
        /// passed to the resolver and cleared by ChangeAccount or LinkService.
        /// </summary>
        private GameServerAccount _conflictAccount;
        /// <summary>
        /// Set to true by any Ok login and overwritten by each check response.
        /// </summary>
        private bool _isOnline;

        private SavesConflictResolver _conflictResolver = new SavesConflictResolver();
        private SessionTracker _sessionTracker = new SessionTracker();
        private List<string> _ABTestGroupIds = new List<string>();

        private GameServerTimer _gsTimer = new GameServerTimer();

        /// <summary>
        /// Private so that instances are only made through Instance. A missing stored id or token
        /// becomes an empty string. The account starts without a session, so it is not authorized
        /// until a login succeeds.
        /// </summary>
        private GameServer()
        {
            var gameId = GlobalStorageController.Instance.LocalStorage.GetGameId() ?? string.Empty;
            var gameToken = GlobalStorageController.Instance.LocalStorage.GetGameToken() ?? string.Empty;

            _accountData = new UserAccountData();
            _currentAccount = new GameServerAccount(gameId, gameToken, null);
            
            // float.MaxValue stands for "no check scheduled" until EnableAutoChecker or a check
            // response sets a real time.
            NextCheckTime = float.MaxValue;

            TournamentServer = new TournamentGameServer(this);
        }

        public List<string> GetABTestGroupIds()
        {
            // Returns the field itself. A login replaces the field with a new list, so a reference
            // taken earlier keeps the old groups.
            return _ABTestGroupIds;
        }

        public static GameServer Instance
        {
            get
            {
                // StartUpdater runs only after the instance is stored in _instance. Code reached
                // from it that reads Instance therefore gets this object and does not build a
                // second one.
                if (_instance == null)
                {
                    _instance = new GameServer();
                    _instance.StartUpdater();
                }
                return _instance;
            }
        }

        public UserAccountData CurrentUserAccountData 
        {
            get { return _accountData; }
        }

        public GameServerAccount CurrentServerAcountData
        {
            get { return _currentAccount; }
        }

        public GameServerAPI API 
        {
            get { return GameServerAPI.Instance; }
        }

        public string GetActualId
        {
            get { return _currentAccount.Id; }
        }

        /// <summary>
        /// Seconds between automatic checks; zero or less turns the checker off.
        /// </summary>
        public int AutoCheckerInterval { get; private set; }

        /// <summary>
        /// Time.time value at which the next check is due.
        /// </summary>
        public float NextCheckTime { get; private set; }

        /// <summary>
        /// Earliest Time.time at which OnCheckServerUpdate may fire again.
        /// </summary>
        public float NextCheckTimeServerUpdate { get; private set; }

        public bool IsAutoCheckerEnabled
        {
            get { return AutoCheckerInterval > 0; }
        }

        public SessionTracker SessionTracker
        {
            get { return _sessionTracker; }
        }

        public string GetCurrentSessionId()
        {
            // Until a session exists, the literal "UNAUTH" is returned in place of a session id.
            return !_currentAccount.IsAuthorized(GameServerAuthType.Session) 
                ? "UNAUTH" 
                : _currentAccount.Session;
        }

        public bool IsOnline()
        {
            return _isOnline;
        }

        public TournamentGameServer TournamentServer { get; protected set; }

        public void TryLogin(Action callback, Action responceCallback)
        {
            Login(callback, responceCallback);
        }

        public void UpdateAccountData()
        {
            // While a login request is outstanding, a second login would be skipped anyway, so the
            // comparison is not made.
            if (_currentAccount.LinkingState == AccountLinkingState.Linking)
            {
                return;
            }

            // A fresh UserAccountData is compared with the one used for the last login. If the
            // linked services differ, the account is unlinked and logged in again so the server
            // sees the new service data.
            var newData = new UserAccountData();
            if (_accountData.IsChanged(newData))
            {
                _accountData = newData;
                _currentAccount.Unlink();
                Login(() => { }, null);
            }
        }

        public void LoadSave(GameServerAccount account, Action<SaveResponce> callback)
        {
            // The response goes through OnLoadSave, which always invokes the callback, even if
            // handling the response throws.
            var request = new GameServerPostRequest<string, SaveResponce>();

            request.path = "state.load";
            request.callback = x => OnLoadSave(x, callback);

            API.Post(request, account, GameServerAuthType.Session);
        }

        public void UploadSave(SaveUserData data)
        {
            UploadSave(_currentAccount, data);
        }

        public void UploadSavePublic(GameServerAccount account, SaveUserData data)
        {
            UploadSave(account, data);
        }

        public void LinkService(GameServerAccount conflictAccount, string reason)
        {
            // The conflictAccount argument is not read; the stored conflict account is cleared
            // before the service is linked.
            _conflictAccount = null;
            LinkService(reason);
        }

        public void ChangeAccount(GameServerAccount newAccount)
        {
            // The switch is recorded as an offline session event before the account is replaced,
            // with the new account's id.
            _sessionTracker.AddEvent(
                GameServerOfflineEventType.ChangingLinkedServer,
                new Dictionary<string, object>() {{"linked_player_id", newAccount.Id}}
            );

            _currentAccount = newAccount;
            GlobalStorageController.Instance.LocalStorage.SaveGameId(_currentAccount.Id);
            GlobalStorageController.Instance.LocalStorage.SaveGameToken(_currentAccount.Token);
            _conflictAccount = null;
        }

        public void CheckServer()
        {
            // Without a session no check can be sent. A login is tried instead, except on the
            // "GameStart" scene, and the next check is pushed one interval ahead so polling
            // continues.
            if (!_currentAccount.IsAuthorized(GameServerAuthType.Session))
            {
                if (SceneLoader.Instance.CurrentSceneName != "GameStart")
                {
                    TryLogin(() => { }, null);
                }
                
                if (IsAutoCheckerEnabled)
                {
                    NextCheckTime = Time.time + AutoCheckerInterval;
                }
                return;
            }
            
            var request = new GameServerPostRequest<string, CheckResponce>();
            
            request.path = "state.check";
            request.callback = OnCheckServer;
            
            // No new check is scheduled while this one is in flight; OnCheckServer sets the next
            // time when the response arrives.
            NextCheckTime = float.MaxValue;
            
            API.Post(request, _currentAccount, GameServerAuthType.Session);
        }

        private void UpdateServerTS(long ts)
        {
            _gsTimer.UpdateServerTS(ts);
        }

        /// <summary>
        /// Defaults to 30 seconds and fires a check at once, so the first poll does not wait a full
        /// interval.
        /// </summary>
        public void EnableAutoChecker(int interval = 30)
        {
            AutoCheckerInterval = interval;
            CheckServer();
        }

        public void DisableAutoChecker()
        {
            AutoCheckerInterval = 0;
            // Besides zeroing the interval, clearing the scheduled time cancels a check that is
            // already pending.
            NextCheckTime = float.MaxValue;
        }
        
        public void DelayedCheck(float time)
        {
            // Overrides any scheduled time. For example, at Time.time 50 a delay of 5 makes the
            // next check due at 55.
            NextCheckTime = Time.time + time;
        }

        [Obsolete("REMOVE IT AT NEXT UPDATE")]
        public GameServerAccount GetAccount()
        {
            return _currentAccount;
        }

        public void SendFBRequest(string path, JSONObject json, GameServerResponseDataType respDataType = GameServerResponseDataType.JSONClass, Action<GameServerResponse> callback = null)
        {
            // Session auth is preferred, with Facebook auth as the fallback. If the account has
            // neither, the request is dropped and the callback is never called.
            var authType = GameServerAuthType.Session;
            if (!_currentAccount.IsAuthorized(GameServerAuthType.Session))
            {
                if (_currentAccount.IsAuthorized(GameServerAuthType.Facebook))
                {
                    authType = GameServerAuthType.Facebook;
                }
                else
                {
                    return;
                }
            }
            
            var request = new GameServerPostRequest<string, GameServerResponse>();
            
            request.path = path;
            request.callback = x => OnSendFBRequest(path, x, callback);
            request.postData = json.ToString();
            
            API.Post(request, _currentAccount, authType);
        }

        public void ScheduleFBNotification(string key, int timeInSeconds = 0)
        {
            // The template key is always sent; "timeout" is added only for a positive delay, so
            // the default of 0 sends none.
            SendFBRequest("notifications.enqueue", GetFBNotificationPostData(key, timeInSeconds));
        }

        public void ValidatePurchase(DepositDTO depositData, Action<ValidationResult> onValidateCallback)
        {
            GameServerPostRequest<string, ValidationResponse> request = new GameServerPostRequest<string, ValidationResponse>();

            request.path = "track.deposit";
            // The deposit DTO is serialized with Unity's JsonUtility. The result is mapped to a
            // ValidationResult in OnValidatePurchase.
            request.postData = JsonUtility.ToJson(depositData);
            request.callback = x => OnValidatePurchase(x, onValidateCallback);

            API.Post(request, _currentAccount, GameServerAuthType.Session);
        }

        public void TrackEvent(JSONObject eventData)
        {
            // Unlike the overload below, this one posts without checking that a session exists.
            var request = new GameServerPostRequest<string, BaseServerResponce>();

            request.path = "track";
            request.postData = eventData.ToString();

            API.Post(request, _currentAccount, GameServerAuthType.Session);
        }

        public void TrackEvent(int reason)
        {
            if (!_currentAccount.IsAuthorized(GameServerAuthType.Session))
                return;

            // The event carries the given reason code and the player's current match-3 level.
            var eventData = new JSONObject(JSONObject.Type.OBJECT);
            eventData.AddField("reason", reason);
            eventData.AddField("level", StorageController.Instance.Progress.Match3Level);

            var request = new GameServerPostRequest<string, BaseServerResponce>();

            request.path = "track";
            request.postData = eventData.ToString();

            API.Post(request, _currentAccount, GameServerAuthType.Session);
        }

        public GameServerTimerResult GetServerTime()
        {
            return _gsTimer.GetCurrentServerTS();
        }

        public bool GetReliableServerTime(out int serverTime)
        {
            var timer = Instance.GetServerTime();
            // The value is assigned even when the timer is not reliable, so callers must check the
            // return value before using it.
            serverTime = timer.value;
            if (timer.status != GameServerTimerStatus.Reliable)
            {
                if (ResourceManager.GetGeneralSettings().DebugMode)
                {
                    Debug.LogFormat("GameServerTimerStatus: {0}", timer.status);
                }
                return false;
            }

            return true;
        }

        public void TrackOfflineEvent(GameServerOfflineEventsPack ep, Action<GameServerResponseStatus> callback)
        {
            // The pack carries its own credentials and is posted as the account. A pack without a
            // session is dropped and its callback never runs.
            if (!ep.IsAuthorized(GameServerAuthType.Session))
                return;

            var request = new GameServerPostRequest<string, GameServerResponse<TrackOfflineEventResponseDTO>>();

            request.path = "track.offline";
            request.postData = SerializationUtils.SerializeIfNotString(new OfflineEventsPackDTO(ep.List));
            // The pack's session id is captured so the response can be matched against the session
            // that is current when it arrives.
            request.callback = (GameServerResponse<TrackOfflineEventResponseDTO> x) => OnTrackEventOffline(x, ep.SessionId, callback);

            API.Post(request, ep, GameServerAuthType.Session);
        }

        public void StartUpdater()
        {
            // Takes the updater component from the same object as the API singleton and hands it
            // this server, then starts automatic checks.
            var updater = API.GetComponent<GameServerUpdater>();
            updater.StartUpdater(this);
            EnableAutoChecker();
        }

        private void Login(Action callback, Action responceCallback)
        {
            // Any state other than NotLinked means a login is running or already done. The
            // callback runs at once and no request is sent.
            if (_currentAccount.LinkingState != AccountLinkingState.NotLinked)
            {
                callback();
                return;
            }

            // Marks the account as linking before posting, so calls that arrive before the
            // response do not start a second login.
            _currentAccount.StartLinking();
            
            var request = new GameServerPostRequest<string, LoginResponse>();
            
            request.path = "link.login";
            request.postData = GetLoginPostData(_currentAccount.Token, _accountData);
            // The optional response callback runs before OnFirstLogin, so it fires ahead of any
            // conflict resolution.
            request.callback = (x) =>
            {
                if (responceCallback != null)
                    responceCallback();
                OnFirstLogin(x, callback);
            };
            
            // No account is passed because login is the request that obtains the session; the
            // stored token travels in the post data.
            API.Post(request, null, GameServerAuthType.Session);
        }

        private void LinkService(string reason)
        {   
            var postData = GetLinkServicePostData(_accountData, reason);
            // With no token for the named service there is nothing to link, and the current
            // account is unlinked instead.
            if (postData == null)
            {
                _currentAccount.Unlink();
                return;
            }

            var request = new GameServerPostRequest<string, BaseServerResponce>();
            
            request.path = "link.service";
            request.postData = postData;
            request.callback = x => OnLinkService(x, _currentAccount);
            
            // Service linking uses bearer auth, not session auth. On success OnLinkService uploads
            // the local saves.
            API.Post(request, _currentAccount, GameServerAuthType.Bearer);
        }

        private void UploadSave(GameServerAccount account, SaveUserData data)
        {
            // Uploads need a linked account. Otherwise a login is started and this save is not
            // queued; the next save after linking carries the latest state.
            if (account.LinkingState != AccountLinkingState.Linked)
            {
                TryLogin(() => { }, null);
                return;
            }

            var newData = new UserAccountData();
            // A change in linked services forces a fresh login first, so the save is not stored
            // under stale service data.
            if (_accountData.IsChanged(newData))
            {
                _accountData = newData;
                _currentAccount.Unlink();
                TryLogin(() => { }, null);
                return;
            }
            
            // These gates send saves through the conflict resolver until local and server saves
            // agree. While it resolves at start, nothing is uploaded.
            if (!_currentAccount.IsSynchronized())
            {
                _conflictResolver.ResolveSaveConflictOnStart(account, x => { });
                return;
            }

            if (_conflictResolver.CurrentResolveStatus == ResolveStatus.ResolvingSaves)
            {
                _conflictResolver.ResolveSaveConflictOnStart(account, x => { });
                return;
            }

            // A mismatch resolution is started, but the upload still proceeds with the data passed
            // in.
            if (_conflictResolver.CurrentResolveStatus == ResolveStatus.ResolvingSavesOnMismatch)
            {
                _conflictResolver.ResolveSaveConflictOnMismatch(account, x => { });
            }
            
            // A non-null result means no upload was in flight and this body is now the in-progress
            // one. A null result means it was queued as the delayed body.
            var postData = GetUploadSavePostData(account, data);
            if (postData != null)
            {
                UploadSave(account);
            }
        }

        private void UploadSave(GameServerAccount account)
        {
            var request = new GameServerPostRequest<SaveRequest, SaveResponce>();

            request.path = "state.save";
            // The request object itself is posted, not the JSON string built above, so later edits
            // to this body change what is sent.
            request.postData = account.InProgressSaveRequestBody;
            request.callback = x => OnUploadSave(x, account);

            API.Post(request, account, GameServerAuthType.Session); 
        }

        private void OnFirstLogin(LoginResponse response, Action callback)
        {
            // A failed login unlinks the account so the next Login call can retry, and the game
            // goes on with local data through the callback.
            if (response.Status != GameServerResponseStatus.Ok)
            {
                var localSaves = GlobalStorageController.Instance.LocalStorage.GetLocalSaves();
                if (localSaves == null)
                {
                    localSaves = GlobalStorageController.Instance.LocalStorage.GetNewLocalSaves();
                }

                _currentAccount.Unlink();
                
                callback();

                return;
            }
            _isOnline = true;
            
            var loginData = response.data;
            // A response without both token and session cannot authorize anything, so it is
            // treated like a failure.
            if(string.IsNullOrEmpty(loginData.token) || string.IsNullOrEmpty(loginData.session))
            {
                _currentAccount.Unlink();

                callback();
                return;
            }

            _ABTestGroupIds = new List<string>(loginData.ab);
            
            // With no stored token this is a new player. The server's account is adopted and
            // persisted, then saves are reconciled before the caller continues.
            if (string.IsNullOrEmpty(_currentAccount.Token))
            {
                _currentAccount = new GameServerAccount(loginData.id, loginData.token, loginData.session);
                GlobalStorageController.Instance.LocalStorage.SaveGameId(_currentAccount.Id);
                GlobalStorageController.Instance.LocalStorage.SaveGameToken(_currentAccount.Token);
                _conflictResolver.ResolveSaveConflictOnStart(_currentAccount, x =>
                {
                    callback();
                });
                return;
            }

            // If the stored token matches, the same account just gets a new session. Saves are
            // reconciled only when it reports being out of sync.
            if (_currentAccount.Token.Equals(loginData.token))
            {
                _currentAccount.SetLinked(loginData.session);
                if (_currentAccount.IsSynchronized())
                {
                    callback();
                }
                else
                {
                    GlobalStorageController.Instance.LocalStorage.SaveGameId(_currentAccount.Id);
                    GlobalStorageController.Instance.LocalStorage.SaveGameToken(_currentAccount.Token);
                    _conflictResolver.ResolveSaveConflictOnStart(_currentAccount, x =>
                    {
                        callback();
                    });
                }
                return;
            }
            
            // A different token means the device's account and the server's account differ. Both
            // are given to the resolver along with the server's reason, and the callback waits for
            // its decision.
            _currentAccount.Unlink();
            _conflictAccount = new GameServerAccount(loginData.id, loginData.token, loginData.session);

            _conflictResolver.ResolveAccountConflictOnStart(_currentAccount, _conflictAccount, loginData.reason, x =>
            {
                callback();
            });
        }

        private void OnLinkService(BaseServerResponce response, GameServerAccount acc)
        {
            if (response.Status == GameServerResponseStatus.Ok)
            {
                var savesData = GlobalStorageController.Instance.LocalStorage.GetLocalSaves();
                // Uploads the saves from local storage for the current account, not the account
                // captured with the request.
                UploadSave(_currentAccount, savesData);
            }
        }

        private void OnLoadSave(SaveResponce response, Action<SaveResponce> callback)
        {
            try
            {
                if (response != null && response.data != null)
                {
                    // The server's debug and QA flags are copied into the general settings when
                    // data is present.
                    ResourceManager.GetGeneralSettings().serverDebugMode = response.data.debug;
                    ResourceManager.GetGeneralSettings().serverTestMode = response.data.qa;
                }

                // The server clock comes from the response timestamp; local time is used when it
                // is missing. If the response or its data is null, this throws and the catch block
                // answers with an empty SaveResponce.
                if (!string.IsNullOrEmpty(response.data.ts))
                {
                    UpdateServerTS(long.Parse(response.data.ts));
                }
                else
                {
                    UpdateServerTS(DateTimeUtils.GetCurrentTime());
                }
                
                EventHelper.SafeCall(callback, response);
            }
            catch (Exception e)
            {
                Debug.LogException(new Exception(string.Format("OnLoadSave Error {0}", response != null ? response.Status.ToString() : "null"), e));
                
                EventHelper.SafeCall(callback, new SaveResponce());
            }
        }

        private void OnUploadSave(SaveResponce response, GameServerAccount account)
        {
            try
            {
                // The in-progress body is cleared first, so a new upload can start whatever the
                // outcome.
                account.InProgressSaveRequestBody = null;
            
                if (response.Status == GameServerResponseStatus.Ok)
                {
                    // For example, if the server returns SaveDate "12345", the queued body is sent
                    // with previous 12345. A missing or non-numeric date gives 0.
                    var newDate = response.data.date;
                    account.SaveDate = newDate;
                    
                    GlobalStorageController.Instance.LocalStorage.SetLastSaveDate(newDate);
                    // Only the newest delayed body survives, because each queued save replaces the
                    // previous one. It is promoted and sent straight away, chaining uploads one at
                    // a time.
                    if (account.DelayedSaveRequestBody != null)
                    {
                        account.InProgressSaveRequestBody = account.DelayedSaveRequestBody;
                        account.DelayedSaveRequestBody = null;
                        
                        account.InProgressSaveRequestBody.previous = ParseLongFixed(account.SaveDate);
                        UploadSave(account);
                    }
                }
                else if (response.Status == GameServerResponseStatus.GameError && response.code == 100)
                {
                    account.DelayedSaveRequestBody = null;
                    _conflictResolver.ResolveSaveConflictOnMismatch(account, x => { });
                }
            }
            catch (Exception e)
            {
                Debug.LogException(new Exception(string.Format("OnUploadSave Error {0}", response != null ? response.Status.ToString() : "null"), e));
            }
        }

        private void OnCheckServer(CheckResponce response)
        {
            // Reschedules polling from the response time. For example, with an interval of 30 and
            // Time.time 100, the next check is due at 130.
            if (IsAutoCheckerEnabled)
            {
                NextCheckTime = Time.time + AutoCheckerInterval;
            }

            _isOnline = response.Status == GameServerResponseStatus.Ok;

            if (response.Status == GameServerResponseStatus.Ok)
            {
                var checkData = response.data;
                
                // Each successful check also asks the mobile store payment system to validate its
                // next pending purchase.
                ValidateNextIAP();

                // The message badge count is the server's requests plus gifts plus any requests
                // held locally by RequestsManager.
                var count = checkData.requests + checkData.gifts;
                if (RequestsManager.HasInstance)
                {
                    count += RequestsManager.Instance.requests.Count;
                }

                EventHelper.SafeCall(MessagesManager.Instance.UpdateMessagesCount, count);
                
                UpdateServerTS(checkData.ts);
            }

            // Listeners are throttled to at most one call per 140 seconds (2 * 60 + 20). A call at
            // Time.time 100 blocks the next one until after 240.
            if (IsOnline() && OnCheckServerUpdate != null && NextCheckTimeServerUpdate < Time.time)
            {
                OnCheckServerUpdate();
                NextCheckTimeServerUpdate = Time.time + 2 * 60f + 20;
            }
        }

        private void OnSendFBRequest(string path, GameServerResponse response, Action<GameServerResponse> callback)
        {
            DebugResponse("ON_FB_RESPONSE_" + path, response);
            if (callback != null)
            {
                callback(response);
            }
        }

        private void OnValidatePurchase(ValidationResponse response, Action<ValidationResult> callback)
        {
            if (callback != null)
            {
                // Mapping: Ok with data gives Success or SuccessTest depending on the test flag;
                // Ok without data gives Failed; game error 4 gives Failed; anything else gives
                // Error. With a null callback nothing is done.
                if (response.Status == GameServerResponseStatus.Ok)
                {
                    if (response.data != null)
                    {
                        callback(response.data.test ? ValidationResult.SuccessTest : ValidationResult.Success);   
                    }
                    else
                    {
                        callback(ValidationResult.Failed);
                    }              
                }
                else if (response.Status == GameServerResponseStatus.GameError && response.code == 4)
                {
                    callback(ValidationResult.Failed);
                }
                else
                {
                    callback(ValidationResult.Error);
                }
            }
        }
        
        private void OnTrackEventOffline(GameServerResponse<TrackOfflineEventResponseDTO> response, string sid, Action<GameServerResponseStatus> callback)
        {
            // The caller gets the status before any session change is applied.
            callback(response.Status);
            
            // The session id is rotated only if the pack was sent under the session that is still
            // current. A reply for an older session cannot overwrite a newer one.
            if (response.Status == GameServerResponseStatus.Ok && 
                response.data != null &&
                sid.Equals(GetCurrentSessionId()))
            {
                var newSID = response.data.session;

                if (!string.IsNullOrEmpty(newSID) && _currentAccount.IsAuthorized(GameServerAuthType.Session))
                {
                    var oldSID = _currentAccount.Session;
                    // The account and the session tracker both move from the old id to the new
                    // one, so tracked events follow the renamed session.
                    _currentAccount.UpdateSessionId(newSID);
                    this.SessionTracker.UpdateSessionId(oldSID, newSID);
                }
            }
        }

        private void DebugResponse(string name, GameServerResponse response)
        {
            // Logging happens only in debug mode, and only for ServerError, GameError and Ok
            // responses.
            if (!ResourceManager.GetGeneralSettings().DebugMode)
            {
                return;
            }

            switch (response.Status)
            {
                case GameServerResponseStatus.ServerError:
                    Debug.LogErrorFormat("{0} SERVER ERROR", name);
                        break;
                case GameServerResponseStatus.GameError:
                    Debug.LogErrorFormat("{0} GAME ERROR {1}", name, response.gameErrorMessage);
                        break;
                case GameServerResponseStatus.Ok:
                    Debug.LogWarningFormat("{0} OK {1}", name, (response.data == null ? string.Empty : response.data.ToString()));
                        break;
            }
        }

        /// <summary>
        /// Returns 0 when the string is null or not a number, because TryParse leaves result at 0.
        /// </summary>
        private long ParseLongFixed(string s)
        {
            long result;
            long.TryParse(s, out result);
            return result;
        }

        private string GetLoginPostData(string gameToken, UserAccountData uaData)
        {
            var jsonObject = new JSONObject();
            
            // Service data is refreshed first, so the login carries the current Facebook, Google
            // Play and Game Center ids.
            uaData.UpdateServicesData();
            
            // Each service id is sent only when present. The game token is sent only when
            // non-empty, so a new install sends none and the server issues one.
            if (uaData.FBToken != null)
            {
                jsonObject.AddFieldEscaped("facebook", uaData.FBToken);
            }
            
            if (uaData.GooglePlayId != null)
            {
                jsonObject.AddFieldEscaped("gplay", uaData.GooglePlayId);
            }
            
            if (uaData.GameCenterId != null)
            {
                jsonObject.AddFieldEscaped("gamecenter", uaData.GameCenterId);
            }
            
            if (!string.IsNullOrEmpty(gameToken))
            {
                jsonObject.AddFieldEscaped("token", gameToken);
            }

            string deviceId = AppUtils.GetDeviceId();
            if (!string.IsNullOrEmpty(deviceId))
            {
                jsonObject.AddFieldEscaped("device", AppUtils.GetDeviceId());
            }            
            
            // The platform value is fixed to "android" whatever device this runs on.
            jsonObject.AddFieldEscaped("platform", "android");
            jsonObject.AddFieldEscaped("version", AppUtils.GetMobileOSVersion());
            jsonObject.AddFieldEscaped("name", AppUtils.GetDeviceModel());
            jsonObject.AddFieldEscaped("daid", AppUtils.GetAdvertisingId());
            jsonObject.AddFieldEscaped("locale", Language.CurrentLanguage().ToString().ToLower());

            var advertisingId = AppUtils.GetAdvertisingId();
            jsonObject.AddFieldEscaped("params", "AID=" + advertisingId);
            jsonObject.AddFieldEscaped("referrer", AppUtils.GetInstallReferrer());
            jsonObject.AddFieldEscaped("gv", Application.version);
            // Client time is sent in milliseconds.
            jsonObject.AddField("time", DateTimeUtils.GetCurrentTimeInMs());

            jsonObject.AddField("resolution", AppUtils.GetScreenResolutionString());
            jsonObject.AddField("build_version", ResourceManager.GetGeneralSettings().GetBuildNumber());
            jsonObject.AddField("backoffice_version", 3);

            string fbInviterId = FacebookActions.GetFBInviterId();
            // The inviter field is added only when a Facebook inviter id exists.
            jsonObject.AddFieldIfNotNullAndNotEmpty("inviter", fbInviterId);

            return jsonObject.ToString();
        }

        private string GetLinkServicePostData(UserAccountData uaData, string service)
        {
            var token = string.Empty;
            // The reason string picks the service token. Any other value leaves the token empty,
            // and the method returns null.
            switch (service)
            {
                case "facebook":
                {
                    token = uaData.FBToken;
                    break;
                }
                case "gplay":
                {
                    token = uaData.GooglePlayId;
                    break;
                }
                case "gamecenter":
                {
                    token = uaData.GameCenterId;
                   break;
                }
            }

            if (string.IsNullOrEmpty(token))
            {
                return null;
            }
            
            var jsonObject = new JSONObject(JSONObject.Type.OBJECT);
            
            jsonObject.AddField("service", service);
            jsonObject.AddField("token", token);

            return jsonObject.ToString();
        }

        private string GetUploadSavePostData(GameServerAccount account, SaveUserData data)
        {
            var requestBody = new SaveRequest();
            requestBody.state = data;

            var curLang = Language.CurrentLanguage().ToString().ToLower();
            requestBody.lang = curLang;

            // The save date the server last confirmed becomes "previous", so the server can detect
            // a save based on a state other than its latest.
            requestBody.previous = ParseLongFixed(account.SaveDate);

            // While an upload is in flight, this body replaces any earlier delayed one and nothing
            // is sent now.
            if (account.InProgressSaveRequestBody != null)
            {
                account.DelayedSaveRequestBody = requestBody;
                return null;
            }

            // Starting a fresh upload discards any delayed body, because this body already holds
            // the newest state.
            account.DelayedSaveRequestBody = null;
            account.InProgressSaveRequestBody = requestBody;
            return JsonUtility.ToJson(requestBody);
        }

        private JSONObject GetFBNotificationPostData(string key, int timeInSeconds = 0)
        {
            var jsonObject = new JSONObject(JSONObject.Type.OBJECT);

            jsonObject.AddField("template", key);

            if (timeInSeconds > 0)
            {
                jsonObject.AddField("timeout", timeInSeconds);
            }
            return jsonObject;
        }

        private void ConsumeFBPayments()
        {
            // Does nothing when no IAP controller exists.
            if (!IapController.HasInstance) { return; }

            var ps = IapController.Instance.PaymentSystem as FBPaymentSystem;
            ps.OnPaymentsConsumedOnServer();
        }

        private JSONObject GetFBPaymentIds()
        {
            // Returns null when there is no controller, the payment system is not the Facebook
            // one, or no consumed payment ids are waiting; otherwise it returns a JSON array of
            // those ids.
            if (!IapController.HasInstance) { return null; }

            var ps = IapController.Instance.PaymentSystem as FBPaymentSystem;
            var jsPayments = new JSONObject();

            if (ps != null)
            {
                int count = 0;


                var ids = ps.GetConsumedOnClientPaymentIds();
                foreach (var paymentId in ids)
                {
                    jsPayments.Add(paymentId);
                    count++;
                }

                if (count > 0)
                {
                    return jsPayments;
                }
            }
            return null;
        }

        private void OnNewFBPaymentsReceived(CheckResponce.PaymentsData[] paymentsData)
        {
            if (!IapController.HasInstance) { return; }

            var ps = IapController.Instance.PaymentSystem as FBPaymentSystem;
            ps.CheckPaymentsOnServer(paymentsData);
        }

        private void ValidateNextIAP()
        {
            if (!IapController.HasInstance) { return; }

            // The store payment system validates one pending purchase per call; OnCheckServer
            // calls this after each successful check.
            var ps = IapController.Instance.PaymentSystem as MobileStorePaymentSystem;
            ps.ValidateNext();
        }
    }
