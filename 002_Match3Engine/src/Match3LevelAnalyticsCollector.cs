/*
 * Collects per-level analytics counters for one LevelLogic and turns them into a TrackLevelData at
 * the end of the level. The event methods add to counters: move refills, lizard returns, booster
 * use and purchase, tutorial steps. OnLevelStart stamps the start time and reports the start.
 * OnLevelComplete stores rewards and pulls deposit figures from the IAP history.
 * GetLevelEndAnalyticsData merges the counters with level settings from LevelLoadController. It
 * copies and then clears the bought-boosters map but passes on the usage map itself.
 */
using System.Collections.Generic;
using Assets.Scripts.Core;
using Match3Engine;
using Match3Engine.FUE;
using UnityEngine;

public class Match3LevelAnalyticsCollector
{
    private LevelLogic _levelLogic;
    /// <summary>
    /// Cleared after each level-end report, so a second report starts from zero purchases.
    /// </summary>
    private Dictionary<BoosterType, int> _boostersBought = new Dictionary<BoosterType, int>();
    /// <summary>
    /// Handed to TrackLevelData by reference and never cleared here.
    /// </summary>
    private Dictionary<BoosterType, int> _boostersUsage = new Dictionary<BoosterType, int>();

    private bool _isTutorial;
    private int _refillCount;
    private int _turnsRefillCount;
    private int _stepPurchases;
    private int _movesAdded;
    private int _coinsSpent;
    /// <summary>
    /// Counts the coins behind booster usage as well as refills and lizard returns.
    /// </summary>
    private int _coinsSpentConverted;
    private int _coinsEarned;
    private int _keysEarned;
    private int _returnLizardCount;
    private int _boostersUsedCount;
    private float _analyticsStartTime;
    /// <summary>
    /// Set from outside and copied into the report unchanged.
    /// </summary>
    public int? streakStep;
    /// <summary>
    /// Filled only by CacheMovesCount; it stays 0 until that is called.
    /// </summary>
    private int _cachedMovesCount;
    private int _depositsCount;
    private bool _newDepositor;
    private float _gross;
    private bool _isDepositor;

    public Match3LevelAnalyticsCollector(LevelLogic levelLogic)
    {
        _levelLogic = levelLogic;
    }

    public TrackLevelData GetLevelEndAnalyticsData(bool success, bool exit = false)
    {
        var levelData = new TrackLevelData();
        levelData.levelVersion = LevelLoadController.currLevelBalance.levelVersion;
        levelData.levelDate = DateTimeUtils.ParseIntDate(LevelLoadController.currLevelBalance.levelDate);
        levelData.isTutorial = _isTutorial;
        var type = LevelLoadController.Match3Type;
        levelData.type = type;
        levelData.type_id = LevelLoadController.LevelKey;
        levelData.levelId = LevelLoadController.CurrentLevel;
        levelData.typeId = LevelLoadController.CurrLevelBalanceGroup.typeId;
        if (!string.IsNullOrEmpty(LevelLoadController.CurrentABGroupId) && LevelLoadController.CurrentABVariant != null)
        {
            levelData.ABGroupName = LevelLoadController.CurrentABGroupId;
            levelData.ABVariant = LevelLoadController.CurrentABVariant.id;
        }

        if (_levelLogic is CollectLevelLogic)
        {
            levelData.goals = ((CollectLevelLogic) _levelLogic).GetMainTaskList();
        }

        levelData.movesTotal = LevelLoadController.currLevelBalance.steps;
        // Whole seconds of scaled game time since OnLevelStart, truncated.
        levelData.durationSeconds = (int) (Time.time - _analyticsStartTime);
        levelData.x_booster_count = _levelLogic.XBoosterUsed;

        levelData.completed = success;
        levelData.type_completed = LevelLoadController.Instance.CheckMaxLevel();
        levelData.refillCount = _refillCount;
        levelData.boostersUsage = _boostersUsage;

        levelData.boostBought.Clear();
        foreach (var kv in _boostersBought)
        {
            levelData.boostBought.Add(kv.Key, kv.Value);
        }

        _boostersBought.Clear();

        // Failed levels report no moves left, whatever was cached.
        levelData.movesLeftTotal = success ? _cachedMovesCount : 0;

        levelData.coinsSpentConverted = _coinsSpentConverted;
        levelData.depositsCount = _depositsCount;
        levelData.coinsSpent = _coinsSpent;
        levelData.coinsEarned = _coinsEarned;
        levelData.keysEarned = _keysEarned;

        levelData.newDepositor = _newDepositor;
        levelData.isDepositor = _isDepositor;
        levelData.gross = _gross;

        foreach (var fruit in LevelLoadController.currFieldData.fruits)
        {
            // Probabilities of entries with the same fruit number add up. Two entries for fruit 2
            // with 0.3 and 0.2 give a ratio of 0.5.
            if (!levelData.ratios.ContainsKey(fruit.num)) 
                levelData.ratios.Add(fruit.num, 0);
            levelData.ratios[fruit.num] += fruit.probability;
        }

        levelData.x_booster_speed = _levelLogic.MaxEnergyForRainbow;
        levelData.streakStep = streakStep;

        return levelData;
    }

    public void CacheMovesCount()
    {
        _cachedMovesCount = _levelLogic.MovesCount;
    }

    public void UpdateDepositsCount()
    {
        var iapHistory = StorageController.Instance.IAPHistory;

        // Adds the deposits made during the level to those made before it.
        _depositsCount = iapHistory.DepositsOnLvl + iapHistory.DepositsBeforeLevel;
        _newDepositor = iapHistory.NewDepositBeforeLevel;
        _gross = iapHistory.Gross;
        _isDepositor = iapHistory.IsDepositor();

        // The before-level history is cleared so that it is counted only once.
        iapHistory.ClearBeforeLevels();
    }

    public void OnTutorStepSeen(FUEMechanic mechanic, int index)
    {
        _isTutorial = true;
    }

    /// <summary>
    /// Each refill counts as a turn refill, a step purchase and a general refill. Its price goes
    /// into both coin totals.
    /// </summary>
    public void OnTurnsRefill(GameSettings.DealForFail deal)
    {
        _turnsRefillCount++;
        _stepPurchases++;
        _refillCount++;

        _movesAdded += deal.moves;
        _coinsSpent += deal.price;
        _coinsSpentConverted += deal.price;
    }

    /// <summary>
    /// Refills and lizard returns together.
    /// </summary>
    private int TotalTries 
    {
        get 
        {
            return _turnsRefillCount + _returnLizardCount;
        }
    }

    public void OnUseBooster(BoosterType type, int boosterCount = 3)
    {
        _boostersUsedCount++;

        if (_boostersUsage.ContainsKey(type))
        {
            _boostersUsage[type]++;
        }
        else
        {
            _boostersUsage.Add(type, 1);
        }

        // Charges a per-unit share with integer division. A price of 90 with 3 boosters adds 30; a
        // price of 100 adds 33 and drops the remainder.
        _coinsSpentConverted += GameController.Instance.BoostersSettings.GetBoosterPrice(type) / boosterCount;
    }

    public void OnBuyBooster(int price, BoosterType type, int boosterCount = 3)
    {
        // A purchase adds the full price to coins spent only. The converted total grows later, as
        // each booster is used.
        _coinsSpent += price;

        if (_boostersBought.ContainsKey(type))
        {
            _boostersBought[type] += boosterCount;
        }
        else
        {
            _boostersBought.Add(type, boosterCount);
        }
    }
    
    public void OnReturnLizard(int price)
    {
        _returnLizardCount++;
        _coinsSpent += price;
        _coinsSpentConverted += price;
    }

    public void OnLevelStart()
    {
        _analyticsStartTime = Time.time;
        TrackLevelStart();
    }

    public void OnLevelComplete(int coins, int keys)
    {
        _coinsEarned = coins;
        _keysEarned = keys;
        // Deposit figures are taken at completion, which also clears the before-level IAP history.
        UpdateDepositsCount();
    }

    private void TrackLevelStart()
    {
        // Nothing is sent when no AnalyticsController exists.
        if (AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.TrackLevelStart(LevelLoadController.CurrentLevel, LevelLoadController.Match3Type);
        }
    }
}
