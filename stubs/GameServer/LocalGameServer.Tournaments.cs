// Stand-in for the game server's tournaments and tracking (part of LocalGameServer). Tournaments follow the server's
// own schedule: a "day" and a "week" round, each aligned to the Unix epoch. An account joins a round when it asks for
// the list without joining by score, or when it first scores in it; the leaderboard ranks the accounts of a round by
// score, and finish marks the account's prize taken. Whatever "track" and "track.offline" receive is kept per account.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Tournaments.Network;

public static partial class LocalGameServer
{
    class Tournament
    {
        public string Id;
        public string Type;
        public long Start;
        public long End;
        public string Status = "active";
        public int Score;
    }

    static readonly Dictionary<string, long> s_Rounds = new Dictionary<string, long> { ["day"] = 86400, ["week"] = 7 * 86400 };
    const int LEADERBOARD_SIZE = 50;

    static readonly Dictionary<Account, List<Tournament>> s_Tournaments = new Dictionary<Account, List<Tournament>>();
    static readonly Dictionary<Account, List<JObject>> s_Tracked = new Dictionary<Account, List<JObject>>();
    // The rounds EndRounds ended, by id: their end.
    static readonly Dictionary<string, long> s_RoundsEnded = new Dictionary<string, long>();

    /// <summary>
    /// What "track" and "track.offline" received from the account with this id, oldest first.
    /// </summary>
    public static List<JObject> Tracked(string accountId)
    {
        lock (s_Lock)
        {
            Forget();
            Account account = s_Accounts.FirstOrDefault(x => x.Id == accountId);
            return account != null && s_Tracked.ContainsKey(account) ? s_Tracked[account].ToList() : new List<JObject>();
        }
    }

    /// <summary>
    /// The server's clock at the end of the rounds running now (a host can't wait for midnight): they end, as a round
    /// does when its end time has passed.
    /// </summary>
    public static void EndRounds()
    {
        lock (s_Lock)
        {
            long now = Now() / 1000;
            foreach (string type in s_Rounds.Keys)
            {
                s_RoundsEnded[Round(type, now).Id] = now;
            }
            foreach (Tournament t in s_Tournaments.Values.SelectMany(x => x).Where(x => x.Status == "active"))
            {
                t.End = now;
            }
        }
    }

    static JObject Track(Account account, string method, JObject request)
    {
        Forget();
        if (!s_Tracked.ContainsKey(account))
        {
            s_Tracked[account] = new List<JObject>();
        }
        s_Tracked[account].Add(new JObject { ["method"] = method, ["body"] = request });
        return method == ConstantsNetwork.TRACK_OFFLINE ? Ok(new JObject { ["session"] = account.Session }) : Ok(null);
    }

    static JObject TournamentCall(Account account, string method, JObject request)
    {
        Forget();
        if (!s_Tournaments.ContainsKey(account))
        {
            s_Tournaments[account] = new List<Tournament>();
        }
        List<Tournament> mine = s_Tournaments[account];
        long now = Now() / 1000;
        foreach (Tournament t in mine.Where(x => x.Status == "active" && x.End <= now))
        {
            t.Status = "end";
        }

        switch (method)
        {
            case TournamentGameServerConstants.TOURNAMENTS_GET_TOURNAMENTS:
                if (request["isJoinByScore"] != null && !(bool)request["isJoinByScore"])
                {
                    foreach (string type in s_Rounds.Keys)
                    {
                        Join(mine, type, now);
                    }
                }
                // The rounds running now that the account has not joined yet are listed too, unscored.
                return Ok(new JArray(mine.Concat(s_Rounds.Keys.Select(type => Round(type, now)).Where(x => x.End > now && !mine.Any(t => t.Id == x.Id))).Select(Data)));
            case TournamentGameServerConstants.TOURNAMENT_SCORE:
                foreach (JToken score in request["scores"] ?? new JArray())
                {
                    string type = (string)score["type"];
                    if (type != null && s_Rounds.ContainsKey(type))
                    {
                        Join(mine, type, now).Score += (int?)score["value"] ?? 0;
                    }
                }
                return Ok(List(mine));
            case TournamentGameServerConstants.TOURNAMENT_SCORE_BY_ID:
                Tournament byId = mine.FirstOrDefault(x => x.Id == (string)request["userTournamentId"] && x.Status == "active");
                if (byId == null)
                {
                    return Error(404);
                }
                byId.Score += (int?)request["add"] ?? 0;
                return Ok(List(mine));
            case TournamentGameServerConstants.TOURNAMENT_LEADER_BOARD:
                return Ok(new JArray(mine.Where(x => x.Status == "active").Select(t => new JObject
                {
                    ["type"] = t.Type,
                    ["id"] = t.Id,
                    ["totalCount"] = Ranking(t.Id).Count,
                    ["list"] = new JArray(Ranking(t.Id).Take(LEADERBOARD_SIZE).Select((x, i) => new JObject
                    {
                        ["id"] = int.Parse(x.Key.Id),
                        ["rank"] = i + 1,
                        ["name"] = "Player " + x.Key.Id,
                        ["aid"] = x.Key.Id,
                        ["score"] = x.Value.Score,
                        ["avatar"] = "",
                        ["fb"] = x.Key.Services.ContainsKey("facebook") ? x.Key.Services["facebook"] : "",
                        ["mine"] = x.Key == account
                    }))
                })));
            case TournamentGameServerConstants.TOURNAMENT_FINISH:
                Tournament finished = mine.FirstOrDefault(x => x.Id == (string)request["id"]);
                if (finished == null)
                {
                    return Error(404);
                }
                if (finished.Status == "taken")
                {
                    // The game reads the tournament of a "taken already" reply too.
                    JObject taken = Error(102);
                    taken["data"] = Data(finished);
                    return taken;
                }
                finished.Status = "taken";
                return Ok(Data(finished));
            case TournamentGameServerConstants.TOURNAMENT_SETTINGS:
                return Ok(new JArray(s_Rounds.Keys.Select(type => new JObject
                {
                    ["id"] = type,
                    ["conditionLevelDown"] = 0,
                    ["conditionLevelUp"] = 0,
                    ["maxCount"] = LEADERBOARD_SIZE
                })));
        }
        return Error(404);
    }

    // The account's round of this type running now, joined if it was not.
    static Tournament Join(List<Tournament> mine, string type, long now)
    {
        Tournament round = Round(type, now);
        Tournament t = mine.FirstOrDefault(x => x.Id == round.Id);
        if (t == null)
        {
            t = round;
            mine.Add(t);
        }
        return t;
    }

    // The round of this type running now, as an account that joins it starts it.
    static Tournament Round(string type, long now)
    {
        long start = now - now % s_Rounds[type];
        string id = type + "-" + start;
        return new Tournament { Id = id, Type = type, Start = start, End = s_RoundsEnded.ContainsKey(id) ? s_RoundsEnded[id] : start + s_Rounds[type] };
    }

    // The accounts in a round, best score first.
    static List<KeyValuePair<Account, Tournament>> Ranking(string id)
    {
        return s_Tournaments.SelectMany(x => x.Value.Where(t => t.Id == id).Select(t => new KeyValuePair<Account, Tournament>(x.Key, t)))
            .OrderByDescending(x => x.Value.Score).ToList();
    }

    static JArray List(List<Tournament> mine)
    {
        return new JArray(mine.Select(Data));
    }

    static JObject Data(Tournament t)
    {
        return new JObject
        {
            ["id"] = t.Id,
            ["type"] = t.Type,
            ["st"] = t.Status,
            ["n"] = Ranking(t.Id).FindIndex(x => x.Value == t) + 1,
            ["s"] = t.Score,
            ["et"] = t.End,
            ["l"] = 0,
            ["nl"] = 0
        };
    }

    // Drops what belonged to accounts of an earlier run (Stop forgets the accounts).
    static void Forget()
    {
        foreach (Account gone in s_Tournaments.Keys.Concat(s_Tracked.Keys).Where(x => !s_Accounts.Contains(x)).ToList())
        {
            s_Tournaments.Remove(gone);
            s_Tracked.Remove(gone);
        }
    }
}
