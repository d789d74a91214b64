/*
 * Data classes for tournament server replies; most of them wrap their payload in a data field of a
 * GameServerResponse subclass.
 */
using System;
using System.Collections.Generic;
using Assets.Tournaments.Scripts.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Tournaments.Enum;

namespace Tournaments.Network
{
    public class UserTournamentResponce : GameServerResponse
    {
        public UserTournamentData data;
    }

    /// <summary>
    /// TournamentPart.InitializeByData copies id, et, n, s, l and nl into its own fields and skips
    /// the record when st is empty.
    /// </summary>
    public class UserTournamentData
    {
        public string id;
        public int et;
        public int s;
        public int n;
        public string st;
        public int l;
        public int nl;
    }
    
    public class TournamentLeaderBoardResponce : GameServerResponse
    {
        public TournamentLeaderBoardData[] data;
    }

    public class TournamentLeaderBoardData
    {
        /// <summary>
        /// TournamentPart.GetLeaderBoard picks the entry whose type equals its tournament type's
        /// enum name.
        /// </summary>
        public string type;
        public int total;
        public int page;
        public int per_page;
        public List<LeaderBoardLeaguesUsers> leagues;
    }

    [Serializable]
    public class LeaderBoardLeaguesUsers
    {
        public int league;
        public LeaderBoardUserData[] users;
        
    }

    [Serializable]
    public class LeaderBoardUserData
    {
        public string fb_id;
        public string name;
        public string avatar;
        public int position;
        public int scores;
    }

    [Serializable]
    public class SettingsTournamentResponse : GameServerResponse
    {
        public SettingsTournamentData[] data;
    }
    
    [Serializable]
    public class SettingsTournamentData
    {
        /// <summary>
        /// TournamentPart keeps the first entry whose id occurs inside its own Id.
        /// </summary>
        public string id;
        public int int_id;
        public int version;
        public float timer;
    }

    public class TournamentHistoryResponse : GameServerResponse
    {
        public TournamentHistoryData[] data;
    }

    public class TournamentHistoryData
    {
        public int st;
        public string id;
        public int et;
        /// <summary>
        /// StringEnumConverter reads and writes this enum by name rather than by number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TournamentItemType type;
        public int s;
        public int n;
        public int l;
    }

    public class ErrorResponce
    {
        public int code;
        public string messages;
    }

    public class DataParseErrorResponce : ErrorResponce
    {
    }
    
    public class TournamentRankResponse : GameServerResponse
    {
        public TournamentRankData data;
    }

    public class TournamentRankData
    {
        public int n;
    }
}
