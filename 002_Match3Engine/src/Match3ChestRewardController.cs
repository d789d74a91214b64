/*
 * Decides when a chest reward is due from match-3 progress and builds its contents.
 * IsRewardAvailable must run first: it caches the last completed level. GetRewards rounds that
 * level down to a multiple of ten and picks either a fixed pack for the special levels in
 * Constants or a random weighted pack. ProcessRewards then uses whatever list GetRewards left in
 * _reward, and ConfirmReward stores the rounded level and saves. Until the chest cutscene has been
 * seen, each completed match-3 queues this object with EmergingHandler, and Play shows the
 * cutscene once ten levels are done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Products;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Core;
using UnityEngine;

public class Match3ChestRewardController : MonoSingleton<Match3ChestRewardController>, IEmerging
{
    #region Variables

    /// <summary>
    /// Holds the last list handed out by Reward or DefinedReward; ProcessRewards iterates this
    /// list.
    /// </summary>
    private List<Product> _reward = new List<Product>();
    private int _currentRewardLevel;
    private int _currentMatch3Level;
    private int[] _unicRewardLevels;
    private bool _unicRewardLevel;

    #endregion

    #region Properties

    public bool ChestCutsceneIsShown => StorageController.Instance.Progress.IsChestCutSceneShown;

    public bool CutSceneIsShowing { get; private set; }

    /// <summary>
    /// Cached from saved progress in IsRewardAvailable; ConfirmReward compares against this copy,
    /// not the stored value.
    /// </summary>
    public int lastRewardChestMatch3Level { get; private set; }
    public int rewardLevelLimit { get; private set; }

    public List<Product> Reward
    {
        get
        {
            var pack = GameController.Instance.ProductsStorage.GetPack<ConstructedProductPack>("ChestMatch3");
            // Each read draws a fresh random pack, so reading Reward twice can give different
            // products.
            _reward = pack.RandomWeightedPack;
            return _reward;
        }
    }

    public List<Product> DefinedReward
    {
        get
        {
            var pack = GameController.Instance.ProductsStorage.GetPack<NestedProductsPackWithLevel>("ChestMatch3Defined");
            // Picks the child pack whose Level equals the rounded reward level set in GetRewards.
            _reward = pack.ChildPacks.Find(x => x.Level.Equals(_currentRewardLevel)).Products;
            return _reward;
        }
    }

    public int Priority => 600;

    #endregion

    #region Events

    public Action OnRewardConfirmed;
    public Action OnChestButtonAvailable;

    #endregion

    #region Methods

    protected override void Init()
    {
        base.Init();

        rewardLevelLimit = 10;

        _unicRewardLevels = Constants.CHEST_REWARD_UNIC_GIFT_LEVELS;

        if (StorageController.Instance.Progress.IsChestCutSceneShown == false)
            GameController.Instance.OnMatch3Completed += StartChestCutscene;
    }

    /// <summary>
    /// Подготовка наградного списка
    /// </summary>
    /// <returns></returns>
    public List<Product> GetRewards()
    {
        _reward.Clear();
        _currentRewardLevel = GetNextRewardLevel(_currentMatch3Level);
        _unicRewardLevel = _unicRewardLevels.Contains(_currentRewardLevel);

        if (_unicRewardLevel)
        {
            return DefinedReward;
        }

        return Reward;
    }

    /// <summary>
    /// Активация продуктов и отправка аналитики.
    /// </summary>
    public void ProcessRewards()
    {
        foreach (var product in _reward)
        {
            product.Use();
            product.Track();
            product.TrackProductMovement("rewarded", _currentRewardLevel.ToString(), "chest");
        }
    }

    /// <summary>
    /// Доступна ли награда
    /// </summary>
    /// <returns></returns>
    public bool IsRewardAvailable()
    {
        _currentMatch3Level = StorageController.Instance.Progress.Match3Level - 1; // получаем текущий завершенный уровень (если сейчас идет 3й, то текущий завершенный - 2й)
        lastRewardChestMatch3Level = StorageController.Instance.Progress.LastRewardChestMatch3Level;

        //если последняя взятая награда, + лимит больше чем текущий уровень, то возвращаем ложь
        if (lastRewardChestMatch3Level + rewardLevelLimit > _currentMatch3Level)
        {
            // Example: last chest at 20 and level 29 completed gives 30 > 29, so no chest;
            // completing level 30 makes it available.
            return false;
        }

        //в противном случае возвращаем истину
        return true;
    }

    /// <summary>
    /// Подтверждение получения награды
    /// </summary>
    public void ConfirmReward()
    {
        _unicRewardLevel = false;
        // Rechecks the values cached by IsRewardAvailable, so confirming without an available
        // chest changes nothing.
        if (lastRewardChestMatch3Level + rewardLevelLimit <= _currentMatch3Level)
        {
            // The rounded level is stored, not the completed one: confirming after level 34 stores
            // 30, so the next chest is due at 40.
            StorageController.Instance.Progress.LastRewardChestMatch3Level = _currentRewardLevel;
            StorageController.Instance.SaveAll();
            OnRewardConfirmed.SafeCall();
        }
        return;
    }

    private int GetNextRewardLevel(int currentLevel)
    {
        for (var i = 0; i < 10; i++)
        {
            // Steps down at most ten times to the nearest multiple of ten: 27 gives 20, and 30
            // stays 30.
            if (currentLevel % 10 == 0)
            {
                return currentLevel;
            }
            currentLevel--;
        }
        return lastRewardChestMatch3Level;
    }

    private void StartChestCutscene(bool isAvalible)
    {
        // Only queues this object; Play decides whether the cutscene actually runs.
        Subscribe();
    }

    public void SetChestButtonAvailable()
    {
        OnChestButtonAvailable.SafeCall();
    }

    public void Subscribe()
    {
        EmergingHandler.Instance.Add(this);
    }

    public void Play()
    {
        // Match3Level minus one is the count of completed levels, so the cutscene needs ten
        // finished levels and runs only until the shown flag is saved.
        if (StorageController.Instance.Progress.Match3Level - 1 >= 10 && ChestCutsceneIsShown == false)
        {
            ActionManager.Instance.ReadFromScriptableObject("Chest", "ChestFoundCutscene", new Assets.Scripts.Quests.Quest(), true);
            ActionManager.Instance.Start();
            CutSceneIsShowing = true;

            ActionManager.AddOnFinishCallback(() =>
            {
                StorageController.Instance.Progress.IsChestCutSceneShown = true;
                StorageController.Instance.SaveAll();
                CutSceneIsShowing = false;
            });

            // Reporting waits until the cutscene stops running, so the next queued item does not
            // open over it.
            InvokeHelper.Invoke(PlayFinished, new WaitWhile(() => ActionManager.Instance.IsRunning));
        }
        else
        {
            PlayFinished();
        }
    }

    public void PlayFinished()
    {
        EmergingHandler.Instance.OnPlayFinished(this);
    }

    #endregion
}
