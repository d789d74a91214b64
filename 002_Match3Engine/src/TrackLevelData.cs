/*
 * Holds a mutable record of one level attempt, filled elsewhere. ABAnalytics.OnLevelEnd reads
 * levelId, key, duration, the move counts, neverWin, the A/B group and variant, and the inverse of
 * failed. The lists and dictionaries for goals, bought boosters, ratios and recorded tiles start
 * empty, while boostersUsage starts null. Two helpers sum boostersUsage counts over fixed booster
 * sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Match3Engine;
using UnityEngine;



public class TrackLevelData
{
    public int levelVersion;
    public DateTime levelDate;
    
    public int levelId;
    public string key;

    // AB Testing
    public Match3Type type;
    public string type_id; // match3Type
    public int typeId; // match3Type
    public bool isABLevel;
    /// <summary>
    /// When this is null, OnLevelEnd returns without sending.
    /// </summary>
    public string ABGroupName;
    public int ABVariant;
    public bool nearWin;

    public bool failed;
    public bool exit;

    public int movesLeft;
    public int movesLeftTotal;

    public int movesSpent;
    public int movesTotal;
    public int movesAdded;
    public int durationSeconds;

    public int addMovesSpent;

    public int duration;
    
    public int attempts;
    public int countinuePlayCount;
    public int coinsSpent;
    public int coinsSpentConverted;
    public int coinsEarned;
    public int keysEarned;
    public float finishRate;

    public bool neverWin;
    public bool isTutorial;

    public int refillCount;
    public bool noobHelpBoosterBought;
    public int rewardedVideoViews;
    public int depositsCount; // кол-во внесенных депозитов за попытку
    public int boostersUsedCount; // кол-во бустов потраченных в попытке
    public int turnsRefillCount;
    /// <summary>
    /// Unlike boostBought, this has no initializer and stays null until assigned. Both Boost
    /// helpers enumerate it, so it must be set before they are called.
    /// </summary>
    public Dictionary<BoosterType, int> boostersUsage;
    public int adsWatched;
    public int stepPurchases;

    public List<CollectingTask> goals = new List<CollectingTask>();
    public Dictionary<BoosterType, int> boostBought = new Dictionary<BoosterType, int>();

    public bool depositor;
    public bool newDepositor;

    public int noobHelpCount;

    public bool isDepositor;
    public int maxDuration;
    public Dictionary<int, int> ratios = new Dictionary<int, int>();
    public int tiles_lim_1;
    public int tiles_lim_2;
    public int tiles_lim_3;
    public int tiles_lim_4;
    public int time_lim;
    public string mechanics_id;
    public float speedx_limit;
    public List<int> tiles_rec = new List<int>();
    public int x_booster_count;
    public int x_booster_speed;
    public bool completed;
    public bool type_completed;
    public bool completed_ch;
    public float gross;
    /// <summary>
    /// Nullable, so it stays null unless a streak step is assigned.
    /// </summary>
    public int? streakStep;

    /// <summary>
    /// Get booster usage for level
    /// </summary>
    public int BoostUsageOnLevel()
    {
        // Only Hammer counts. For usage {Hammer: 2, Rocket: 1} the result is 2, and with no Hammer
        // key it is 0.
        return boostersUsage.Where(x => x.Key == BoosterType.Hammer).Sum(x => x.Value);
    }

    /// <summary>
    /// Get booster usage before level
    /// </summary>
    public int BoostUsageBeforeLevel()
    {
        // Sums TwoBombs, Rocket and DynamiteAndLightning. For the same {Hammer: 2, Rocket: 1} the
        // result is 1, and absent keys add nothing.
        return boostersUsage.Where(
            x => x.Key == BoosterType.TwoBombs || x.Key == BoosterType.Rocket ||
                 x.Key == BoosterType.DynamiteAndLightning).Sum(x => x.Value);
    }
}
