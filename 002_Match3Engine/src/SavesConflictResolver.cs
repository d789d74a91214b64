/*
 * Decides whether the player keeps the local save or takes the server save, either on its own or
 * by asking through a popup. Each public entry point builds a ConflictCase with a resolver
 * behaviour and passes it to ResolveSaveConflict. That method loads the server save for the case's
 * sync account, compares it with the local save and routes the result to OnConflictResolved. For
 * account conflicts, the result goes on to OnAccountConflictResolved. CurrentResolveStatus is the
 * shared state: it takes the behaviour's status when a resolve starts and becomes Resolved once a
 * result is applied. Callers learn the outcome only through the case's callback, which can be
 * deferred until the garden scene reloads.
 */
using System;
using UnityEngine.SceneManagement;

public class SavesConflictResolver
{
	/// <summary>
	/// Start-time and account conflicts share this behaviour; save mismatches found later use the
	/// other one.
	/// </summary>
	private BaseResolverBehaviour _onLoginResolver = new OnStartResolverBehaviour();

	private BaseResolverBehaviour _onMismatchResolver = new OnMismatchResolverBehaviour();

	public ResolveStatus CurrentResolveStatus
	{
		get;
		private set;
	}

	/// <summary>
	/// Only this entry marks the case as initial, which allows the date and device shortcuts below.
	/// </summary>
	public void ResolveSaveConflictOnStart(GameServerAccount userAccount, Action<ResolveResult> callback)
	{
		ConflictCase cc = new ConflictCase
		{
			account = userAccount,
			callback = callback,
			behaviour = this._onLoginResolver,
			IsInitialConflictCase = true
		};
		this.ResolveSaveConflict(cc);
	}

	public void ResolveSaveConflictOnMismatch(GameServerAccount userAccount, Action<ResolveResult> callback)
	{
		ConflictCase cc = new ConflictCase
		{
			account = userAccount,
			callback = callback,
			behaviour = this._onMismatchResolver
		};
		this.ResolveSaveConflict(cc);
	}

	/// <summary>
	/// Loads the conflicting account's save, because AccountsConflictCase overrides GetSyncAccount.
	/// </summary>
	public void ResolveAccountConflictOnStart(GameServerAccount userAccount, GameServerAccount conflictAccount, string reason, Action<ResolveResult> callback)
	{
		AccountsConflictCase cc = new AccountsConflictCase
		{
			account = userAccount,
			callback = callback,
			behaviour = this._onLoginResolver,
			conflictAccount = conflictAccount,
			reason = reason
		};
		this.ResolveSaveConflict(cc);
	}

	private void ResolveSaveConflict(ConflictCase cc)
	{
		if (SceneManager.GetActiveScene().name == "GameStart" && this.CurrentResolveStatus != ResolveStatus.Todo)
		{
			return;
		}
		// Set before the asynchronous load, so the status reflects the pending resolve while the
		// server request runs.
		this.CurrentResolveStatus = cc.behaviour.GetResolvingStatus();
		GameServer.Instance.LoadSave(cc.GetSyncAccount(), delegate(SaveResponce serverSave)
		{
			cc.localState = GlobalStorageController.Instance.LocalStorage.GetLocalSaves();
			cc.serverSave = serverSave;
			// Order of checks: a game error or a server save without state keeps the local save,
			// no local save takes the server one, and only then are the two saves compared.
			if (serverSave.Status == GameServerResponseStatus.GameError)
			{
				this.OnConflictResolved(cc, ResolveResult.KeepLocalSaves);
			}
			else if (serverSave.data.state == null)
			{
				this.OnConflictResolved(cc, ResolveResult.KeepLocalSaves);
			}
			else if (cc.localState == null)
			{
				this.OnConflictResolved(cc, ResolveResult.GetServerSaves);
			}
			else
			{
				long currentLocalTime;
				// Initial non-account cases keep local when the server date parses as a long and
				// either equals the local LastSaveDate or the sync value and device id match. Here
				// currentLocalTime holds the parsed server date.
				if (!(cc is AccountsConflictCase) && !string.IsNullOrEmpty(serverSave.data.date) && long.TryParse(serverSave.data.date, out currentLocalTime) && cc.IsInitialConflictCase && ((cc.localState.progressData.LastSaveDate == currentLocalTime) || this.IsSyncDataMatch(cc.localState, cc.serverSave.data.state)))
				{
					this.OnConflictResolved(cc, ResolveResult.KeepLocalSaves);
				}
				else if (cc.behaviour.GetAutoMergeBehaviour() == AutoMergeBehaviour.KeepLocalSaves && this.IsSavesMainDataMatch(cc.localState, serverSave.data.state))
				{
					// Under a KeepLocalSaves auto-merge behaviour, equal level and coins count as
					// no real conflict; otherwise the player chooses.
					this.OnConflictResolved(cc, ResolveResult.KeepLocalSaves);
				}
				else
				{
					this.ShowResolvePopup(cc);
				}
			}
		});
	}

	private bool IsSyncDataMatch(SaveUserData localSaves, SaveUserData serverSaves)
	{
		// Matches only when the local save has a sync value and the server save was written by
		// this device id.
		string localSyncValue = localSaves.progressData.syncValue;
		string deviceID = AppUtils.GetDeviceId();
		string serverDeviceID = serverSaves.progressData.did;
		return !string.IsNullOrEmpty(localSyncValue) && deviceID.Equals(serverDeviceID);
	}

	private void OnConflictResolved(ConflictCase cc, ResolveResult result)
	{
		// Account conflicts follow their own path: they link or switch accounts instead of
		// uploading.
		AccountsConflictCase accConflictCase = cc as AccountsConflictCase;
		if (accConflictCase != null)
		{
			this.OnAccountConflictResolved(accConflictCase, result);
			return;
		}
		this.CurrentResolveStatus = ResolveStatus.Resolved;
		// The account's SaveDate comes from the server date, or the current time as a string when
		// the server gave none.
		if (cc.serverSave.Status == GameServerResponseStatus.Ok)
		{
			cc.account.SaveDate = ((cc.serverSave.data.date != null) ? cc.serverSave.data.date : DateTimeUtils.GetCurrentTime().ToString());
		}
		if (result == ResolveResult.KeepLocalSaves)
		{
			// A local save that exists gets a fresh sync value and is uploaded. Otherwise new
			// local saves are created and nothing is uploaded.
			if (cc.localState != null)
			{
				cc.localState.progressData.UpdateSyncValue();
				GameServer.Instance.UploadSavePublic(cc.account, cc.localState);
			}
			else
			{
				cc.localState = GlobalStorageController.Instance.LocalStorage.GetNewLocalSaves();
			}
			cc.callback(ResolveResult.KeepLocalSaves);
		}
		else
		{
			// The server state gets a fresh sync value before it replaces local progress.
			cc.serverSave.data.state.progressData.UpdateSyncValue();
			GlobalStorageController.Instance.LocalStorage.SaveUserProgress(cc.serverSave.data.state);
			string sceneName = SceneManager.GetActiveScene().name;
			// Outside GameStart and SplashScreen the callback waits for the garden to reload. The
			// handler is set before LoadGarden so the load cannot finish unobserved.
			if (sceneName != "GameStart" && sceneName != "SplashScreen")
			{
				MonoSingleton<GameController>.Instance.OnGardenLoaded = delegate()
				{
					cc.callback(ResolveResult.GetServerSaves);
				};
				MonoSingleton<SceneLoader>.Instance.LoadGarden();
				MonoSingleton<GameController>.Instance.SoftReset();
			}
			else
			{
				cc.callback(ResolveResult.GetServerSaves);
			}
		}
	}

	/// <summary>
	/// Mirrors OnConflictResolved, but the SaveDate goes on the conflicting account and no sync
	/// value is refreshed.
	/// </summary>
	private void OnAccountConflictResolved(AccountsConflictCase acc, ResolveResult result)
	{
		this.CurrentResolveStatus = ResolveStatus.Resolved;
		if (acc.serverSave.Status == GameServerResponseStatus.Ok)
		{
			acc.conflictAccount.SaveDate = ((acc.serverSave.data.date != null) ? acc.serverSave.data.date : DateTimeUtils.GetCurrentTime().ToString());
		}
		if (result == ResolveResult.KeepLocalSaves)
		{
			// Keeping local links the conflicting account with the given reason instead of
			// switching to it.
			GameServer.Instance.LinkService(acc.conflictAccount, acc.reason);
			acc.callback(ResolveResult.KeepLocalSaves);
		}
		else
		{
			// The account is changed before its server progress is written locally.
			GameServer.Instance.ChangeAccount(acc.conflictAccount);
			GlobalStorageController.Instance.LocalStorage.SaveUserProgress(acc.serverSave.data.state);
			// Only GameStart skips the garden reload here; SplashScreen is not excluded as in
			// OnConflictResolved.
			if (SceneManager.GetActiveScene().name != "GameStart")
			{
				MonoSingleton<GameController>.Instance.OnGardenLoaded = delegate()
				{
					acc.callback(ResolveResult.GetServerSaves);
				};
				MonoSingleton<SceneLoader>.Instance.LoadGarden();
				MonoSingleton<GameController>.Instance.SoftReset();
			}
			else
			{
				acc.callback(ResolveResult.GetServerSaves);
			}
		}
	}

	/// <summary>
	/// Compares only level and coins, e.g. level 42 with 500 coins on both sides matches even if
	/// other progress differs.
	/// </summary>
	private bool IsSavesMainDataMatch(SaveUserData localSaves, SaveUserData serverSaves)
	{
		int serverLevel = serverSaves.progressData.Match3Level;
		int localLevel = localSaves.progressData.Match3Level;
		int serverCoins = serverSaves.progressData.SavedCoins;
		int localCoins = localSaves.progressData.SavedCoins;
		return serverLevel == localLevel && serverCoins == localCoins;
	}

	private void ShowResolvePopup(ConflictCase cc)
	{
		int serverLevelId = cc.serverSave.data.state.progressData.Match3Level;
		int localLevelId = cc.localState.progressData.Match3Level;
		int serverCoins = cc.serverSave.data.state.progressData.SavedCoins;
		int localCoins = cc.localState.progressData.SavedCoins;
		// The window opens before its texts are set; UISavesResolver snapshots the local level and
		// currency on open.
		UISavesResolver window = MonoSingleton<UIMainController>.Instance.GetWindow<UISavesResolver>("SavesResolverWindow");
		window.OpenWindow();
		window.currentCoinsText.text = localCoins.ToString();
		window.currentLevelText.text = localLevelId.ToString();
		window.serverCoinsText.text = serverCoins.ToString();
		window.serverLevelText.text = serverLevelId.ToString();
		// The window reports true for the current game, which maps to KeepLocalSaves; false maps
		// to GetServerSaves.
		window.SelectCallBack = delegate(bool stayCurrentSaves)
		{
			this.OnConflictResolved(cc, stayCurrentSaves ? ResolveResult.KeepLocalSaves : ResolveResult.GetServerSaves);
		};
	}
}
