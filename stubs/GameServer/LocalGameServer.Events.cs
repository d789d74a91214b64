// Stand-in for the game server's live events and special offers (part of LocalGameServer). The server keeps its own
// schedule: each event and offer runs for a number of days around the day the server runs, counted from that day's
// midnight (UTC); "events" lists the events not yet ended or ended within the last day (so a client holding one learns
// of its end), "special_offers" the offers not yet ended with their segments. The village's offers are for players past
// their first level.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class LocalGameServer
{
    class Scheduled
    {
        public string Id;
        public int FromDay;
        public int ToDay;
        public JObject Data;
    }

    static readonly List<Scheduled> s_Events = new List<Scheduled>
    {
        new Scheduled { Id = "piggy_bank", FromDay = -1, ToDay = 6 },
        new Scheduled { Id = "triple_hamster", FromDay = -1, ToDay = 6 },
        new Scheduled { Id = "hamster", FromDay = 0, ToDay = 3 },
        new Scheduled { Id = "line", FromDay = 0, ToDay = 7 },
        new Scheduled { Id = "halloween", FromDay = -2, ToDay = 5 },
        new Scheduled { Id = "christmas", FromDay = -3, ToDay = 4 },
        new Scheduled { Id = "valentine", FromDay = 0, ToDay = 2 },
        new Scheduled { Id = "fairy_tale", FromDay = -1, ToDay = 5 },
        new Scheduled { Id = "streak", FromDay = 0, ToDay = 3 },
        new Scheduled { Id = "InfinityLevels", FromDay = -1, ToDay = 2 },
        new Scheduled { Id = "TournamentEvent", FromDay = 0, ToDay = 7 },
        new Scheduled { Id = "piggy_bank_spring", FromDay = -10, ToDay = -3 }
    };

    static readonly JArray s_OfferSegments = new JArray
    {
        new JObject { ["id"] = "1", ["isDepositor"] = true },
        new JObject { ["id"] = "2", ["isDepositor"] = false }
    };

    static readonly List<Scheduled> s_Offers = new List<Scheduled>
    {
        new Scheduled
        {
            Id = "starter_pack", FromDay = 0, ToDay = 2, Data = new JObject
            {
                ["type"] = "Money", ["asset"] = "StarterPackOffer", ["location"] = "Game", ["percent"] = 60, ["lvl"] = 2,
                ["purchase"] = "one-time", ["priority"] = 10, ["pSegments"] = new JArray(new JObject { ["id"] = "2", ["amount"] = 20 }),
                ["productKey"] = new JObject { ["key"] = "offer_starter_pack", ["android"] = "offer_starter_pack", ["$android"] = "2.99" },
                ["rewards"] = new JArray(new JObject { ["id"] = "Coins", ["amount"] = "2500" }, new JObject { ["id"] = "BoosterHammer", ["amount"] = "2" })
            }
        },
        new Scheduled
        {
            Id = "coins_for_boosters", FromDay = -1, ToDay = 6, Data = new JObject
            {
                ["type"] = "GameMoney", ["asset"] = "BoostersForCoinsOffer", ["location"] = "Game", ["percent"] = 30, ["lvl"] = 2,
                ["priority"] = 5, ["price"] = 100,
                ["rewards"] = new JArray(new JObject { ["id"] = "BoosterTwoBombs", ["amount"] = "2" }, new JObject { ["id"] = "BoosterLightning", ["amount"] = "1" })
            }
        },
        new Scheduled
        {
            Id = "bank_pack", FromDay = -1, ToDay = 30, Data = new JObject
            {
                ["type"] = "Money", ["asset"] = "BankPackOffer", ["location"] = "BankPack", ["percent"] = 20, ["lvl"] = 0,
                ["priority"] = 1,
                ["productKey"] = new JObject { ["key"] = "offer_bank_pack", ["android"] = "offer_bank_pack", ["$android"] = "4.99" },
                ["rewards"] = new JArray(new JObject { ["id"] = "Coins", ["amount"] = "4000" }, new JObject { ["id"] = "BoosterHammer", ["amount"] = "3" })
            }
        }
    };

    // The events ended before their scheduled end, with the time they ended.
    static readonly Dictionary<string, long> s_Ended = new Dictionary<string, long>();

    /// <summary>
    /// The server's clock past the end of this running event (a host can't wait for its last day): it ended a second
    /// ago, as an event does when its end time has passed (a client counts whole seconds).
    /// </summary>
    public static void EndEvent(string id)
    {
        lock (s_Lock)
        {
            if (Running(s_Events, Now()).Any(x => (string)x["id"] == id))
            {
                s_Ended[id] = Now() - 1000;
            }
        }
    }

    static long Midnight()
    {
        long now = Now();
        return now - now % (24L * 3600 * 1000);
    }

    static IEnumerable<JObject> Running(List<Scheduled> schedule, long endedAfter)
    {
        long day = 24L * 3600 * 1000;
        foreach (Scheduled x in schedule)
        {
            long end = s_Ended.ContainsKey(x.Id) ? s_Ended[x.Id] : Midnight() + x.ToDay * day;
            if (end > endedAfter)
            {
                var item = x.Data != null ? (JObject)x.Data.DeepClone() : new JObject();
                item["id"] = x.Id;
                item["start"] = (Midnight() + x.FromDay * day).ToString();
                item["end"] = end.ToString();
                yield return item;
            }
        }
    }

    static JArray Events()
    {
        return new JArray(Running(s_Events, Now() - 24L * 3600 * 1000));
    }

    static JObject SpecialOffers()
    {
        return new JObject { ["segments"] = s_OfferSegments.DeepClone(), ["list"] = new JArray(Running(s_Offers, Now())) };
    }
}
