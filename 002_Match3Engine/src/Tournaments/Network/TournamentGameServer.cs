/*
 * Caches tournament data from the game server and batches requests to it. The list is refetched
 * only after UPDATE_COOLDOWN has passed; callbacks that arrive in the meantime are gathered in one
 * delegate, fired once, then cleared. Leaderboards stay cached until a list update or a finish
 * marks them stale, and scores queue in m_ScoreData and are sent at end of frame. Every request
 * goes through DoTournamentRequest, which needs a session.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Tournaments.Network{	
	public class TournamentGameServer{
		/// <summary>
		/// This is in the units DateTimeUtils.GetCurrentTime returns; the list counts as stale once
		/// more than this has passed since the last stamp.
		/// </summary>
		public const int UPDATE_COOLDOWN = 30;
		protected UserTournamentData[] m_Tournaments;
		protected TournamentLeaderBoardData[] m_Leaderboards;

		protected Action<UserTournamentData[]> m_UpdateTournamentsCallback;
		protected int m_LastUpdateTime;
		protected List<TournamentScoreData> m_ScoreData = new List<TournamentScoreData> ();
		protected Action<TournamentsResponce> m_OnUploadScores;
		protected bool m_NeedUpdateLeaderboards = true;
		public TournamentGameServer(GameServer api){
			Server = api;
			// Backdated past the cooldown so the first UpdateTournaments call always asks the server
			// (the check is strictly greater than); within the same second it would wait for no request.
			m_LastUpdateTime = DateTimeUtils.GetCurrentTime () - UPDATE_COOLDOWN - 1;
		}
		protected GameServer Server{ get; set; }
		public void UpdateTournaments(Action<UserTournamentData[]> callback, bool isJoinByScore = true)
		{
			m_UpdateTournamentsCallback += callback;
			if (IsDirtyTournaments ()) {
				// Stamping the time before the request goes out keeps further calls within the
				// cooldown from sending duplicates; instead they wait in the delegate.
				SetLastTime ();
				AllTournamentsRequest request = new AllTournamentsRequest ();
				request.path = "tournament.list_v2";
				request.postData = new BaseTournamentRequestData ();
				request.postData.isJoinByScore = isJoinByScore;
				request.callback = OnUpdateTournaments;
				DoTournamentRequest (request);
			}	else if (m_Tournaments != null) {
				InvokeUpdateTournamentCallback ();
			}
		}
		protected bool IsDirtyTournaments() {
			return DateTimeUtils.GetCurrentTime () - m_LastUpdateTime > UPDATE_COOLDOWN;
		}
		protected void SetDirtyTournaments() {
			m_LastUpdateTime = 0;
		}
		protected void SetLastTime(){
			m_LastUpdateTime = DateTimeUtils.GetCurrentTime ();
		}
		protected void OnUpdateTournaments(TournamentsResponce responce){
			// This handler also receives score uploads, and the queued batch is dropped on every
			// response, whether it succeeded or not.
			m_ScoreData.Clear ();
			if (responce.Status == GameServerResponseStatus.Ok) {
				m_NeedUpdateLeaderboards = true;
				m_Tournaments = responce.data;
				SetLastTime ();
			} else {
				// Zeroing the stamp makes the next call refetch; waiting callbacks get the
				// previous list, which is null if none was ever loaded.
				SetDirtyTournaments ();
			}
			InvokeUpdateTournamentCallback ();
		}
		protected void InvokeUpdateTournamentCallback()	{
			EventHelper.SafeCall (m_UpdateTournamentsCallback, m_Tournaments);
			m_UpdateTournamentsCallback = null;
		}
		public void FinishTournament(string idTournament, Action<UserTournamentResponce> callback) {
			TournamentFinishRequest request = new TournamentFinishRequest ();
			request.path = "tournament.finish";
			request.postData = new TournamentFinishRequestData ();
			request.postData.id = idTournament;
			request.callback += OnFinishTournament;
			request.callback += callback;
			DoTournamentRequest (request);
		}
		protected void OnFinishTournament(UserTournamentResponce responce) {
			UserTournamentData data = responce.data;
			if (data != null) {
				for (int i = 0; i < m_Tournaments.Length; ++i) {
					UserTournamentData item = m_Tournaments [i];
					if (item.id == data.id) {
						item.st = TournamentEventItem.TournamentStatus.taken.ToString();
					}
				}
			}
			// These run whatever the response status, so the next leaderboard and list requests go
			// to the server.
			m_NeedUpdateLeaderboards = true;
			SetDirtyTournaments ();
		}
		public void GetTournamentSettings(Action<SettingsTournamentResponse> callback ){
			TournamentSettingsRequest request = new TournamentSettingsRequest ();
			request.path = "tournament.settings";
			request.postData = new TournamentSettingsRequestData ();
			request.callback = callback;
			DoTournamentRequest (request);
		}
		/// <summary>
		/// This runs at end of frame, and each request holds a reference to m_ScoreData itself. If
		/// two calls in one frame queue 2 and 3 scores, the first send posts all 5, because the
		/// body is serialized before Clear as the coroutine runs to its first yield at once. The
		/// second send finds the list empty and sends nothing.
		/// </summary>
		protected void DelayedScoreSend(TournamentMultiScoreRequest request){
			if (m_ScoreData.Count > 0) {
				DoTournamentRequest (request);
			}
			m_ScoreData.Clear ();
		}
		protected void OnUploadScores(TournamentsResponce responce) {
			OnUpdateTournaments (responce);
			EventHelper.SafeCall (m_OnUploadScores, responce);
			m_OnUploadScores = null;
		}
		public void AddTournamentScore(List<TournamentScoreData> data, Action<TournamentsResponce> callback = null) {
			// Upload callbacks gather here and all fire once with the single batched response.
			m_OnUploadScores += callback;
			m_ScoreData.AddRange(data);
			TournamentMultiScoreRequest request = new TournamentMultiScoreRequest ();
			request.path = "tournament.score_v2";
			request.postData = new TournamentMultiScoreRequestData ();
			request.postData.scores = m_ScoreData;
			request.callback = OnUploadScores;
			InvokeHelper.Invoke<TournamentMultiScoreRequest> (DelayedScoreSend, request, new WaitForEndOfFrame ());
		}

		public void GetLeaderBoards(Action<TournamentLeaderBoardResponce> callback ) {
			if (m_NeedUpdateLeaderboards) {
				TournamentLeaderBoardRequest request = new TournamentLeaderBoardRequest ();
				request.path = "tournament.lb";
				request.postData = new BaseTournamentRequestData ();
				request.callback += OnGotLeaderBoards;
				request.callback += callback;
				DoTournamentRequest (request);
			} else {
				// On the cached path the status is set to ok only when leaderboards are cached;
				// otherwise the response keeps its default status and has no data.
				TournamentLeaderBoardResponce responce = new TournamentLeaderBoardResponce ();
				if (m_Leaderboards != null) {
					responce.SetStatus ("ok");
					responce.data = m_Leaderboards;
				}
				callback.Invoke (responce);
			}
		}
		protected void OnGotLeaderBoards(TournamentLeaderBoardResponce responce) {
			if (responce.Status == GameServerResponseStatus.Ok) {
				// Only a successful response clears the stale flag, so a failure is retried on the
				// next call.
				m_NeedUpdateLeaderboards = false;
				m_Leaderboards = responce.data;
			}
		}
		void DoTournamentRequest<TReq, TResp>(GameServerPostRequest<TReq, TResp> request) where TResp : BaseServerResponce, new()
		{
			if (!string.IsNullOrEmpty (Server.CurrentServerAcountData.Session)) {
				Server.API.Post (request, Server.CurrentServerAcountData);
			} else {
				// Without a session no request is sent, and the callback receives a new TResp with
				// no status set.
				EventHelper.SafeCall (request.callback, new TResp ());
			}
		}
	}
}
