/*
 * Serializable data types for the tournament server calls. Each request class is a
 * GameServerPostRequest that pairs one request-data type with one response type, so the generic
 * arguments decide what is sent and how the reply is read. Most request data inherits
 * isJoinByScore from BaseTournamentRequestData. Responses wrap either one UserTournamentData or an
 * array of them, leaderboards or settings.
 */
using System;

using UnityEngine;

namespace Tournaments.Network
{
  

    [Serializable]
    public class UserTournamentData : JSONUtilityData
    {
        public string id;
        public string type;
        public string st;
        public int n;
        public int s;
        public int et;
        public int l;
        public int nl;
    }

    [Serializable]
    public class TournamentLeaderBoardData : JSONUtilityData
    {
        public string type;
        public string id;
        /// <summary>
        /// totalCount comes from the server apart from list, so it may be larger than the entries
        /// returned.
        /// </summary>
        public int totalCount;
        public TournamentUserLeaderBoardData[] list;
    }

    [Serializable]
    public class TournamentsResponce : BaseServerResponce
    {
        public UserTournamentData[] data;
    }

    [Serializable]
    public class AllTournamentsRequest : GameServerPostRequest<BaseTournamentRequestData, TournamentsResponce>
    {

    }
    public class BaseTournamentRequestData : JSONUtilityData
    {
        /// <summary>
        /// Defaults to true, so every request built on this base sends it unless it is changed.
        /// </summary>
        public bool isJoinByScore=true;
    }

    [Serializable]
    public class UserTournamentResponce : BaseServerResponce
    {
        public UserTournamentData data;
    }

    [Serializable]
    public class TournamentFinishRequest : GameServerPostRequest<TournamentFinishRequestData, UserTournamentResponce>
    {
    }
    [Serializable]
    public class TournamentFinishRequestData : BaseTournamentRequestData
    {
        public string id;
    }
    [Serializable]
    public class SettingsTournamentResponse : BaseServerResponce
    {
        public SettingsTournamentData[] data;
    }
    [Serializable]
    public class TournamentSettingsRequest : GameServerPostRequest<TournamentSettingsRequestData, SettingsTournamentResponse>
    {
    }
    [Serializable]
    public class TournamentSettingsRequestData : JSONUtilityData
    {
    }
    [Serializable]
    public class TournamentMultiScoreRequest : GameServerPostRequest<TournamentMultiScoreRequestData, TournamentsResponce>
    { }

    [Serializable]
    public class TournamentMultiScoreRequestData : BaseTournamentRequestData
    {
        public System.Collections.Generic.List<TournamentScoreData> scores;
    }

    [Serializable]
    public class TournamentLeaderBoardResponce : BaseServerResponce
    {
        public TournamentLeaderBoardData[] data;
    }

    [Serializable]
    public class TournamentLeaderBoardRequest : GameServerPostRequest<BaseTournamentRequestData, TournamentLeaderBoardResponce>
    { }

    [Serializable]
    public class SettingsTournamentData : JSONUtilityData
    {
        public int conditionLevelDown;
        public int conditionLevelUp;
        public int maxCount;
        public string id;
    }

    [Serializable]
    public class TournamentUserLeaderBoardData : JSONUtilityData
    {
        public int id;
        public int rank;
        public string name;
        public string aid;
        public int score;
        public string avatar;
        public string fb;
        /// <summary>
        /// Defaults to false, so an entry counts as the player's own only when the reply sets it.
        /// </summary>
        public bool mine=false;
    }


    [Serializable]
    public class TournamentScoreRequest : GameServerPostRequest<TournamentScoreRequestData, TournamentsResponce>
    { }

    [Serializable]
    public class TournamentScoreRequestData : BaseTournamentRequestData
    {
        /// <summary>
        /// Amount to add, not a new total.
        /// </summary>
        public int add;
    }

    [Serializable]
    public class TournamentScoreByIdRequest : GameServerPostRequest<TournamentScoreByIdRequestData, TournamentsResponce>
    { }

    [Serializable]
    public class TournamentScoreByIdRequestData : BaseTournamentRequestData
    {
        public string userTournamentId;
        public int add;
    }

    [Serializable]
    public class TournamentsRequest : GameServerPostRequest<TournamentsRequestData, TournamentsResponce>
    { }
    [Serializable]
    public class TournamentsRequestData : BaseTournamentRequestData
    {
        public string type;
    }
}
