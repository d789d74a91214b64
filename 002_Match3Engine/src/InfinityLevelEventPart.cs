/*
 * An event part that feeds one match-3 slot with randomly chosen level numbers. This happens on
 * start and again each time its own level is completed. It first syncs the used-level list with
 * the configured random range, then asks the InfinityLevelsEventItem for a new level and advances
 * the slot's stage counter. All state lives in the item's save data and in the LevelBlock keyed by
 * this part's match-3 type and key.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using Match3Engine;
using Match3Level;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

[NodeGroup("InfinityLevel")]
public class InfinityLevelEventPart : LevelEventPart
{
    [SerializeField]
    private int initialMinLevel;

    [SerializeField]
    private int initialMaxLevel;


    public int minRandomLevel;
    public int maxRandomLevel;
    public int tailSize;

    protected InfinityLevelsEventItem m_InfinityLevelsItem;

    /// <summary>
    /// Casts EventItem once and caches the result; if EventItem is not an InfinityLevelsEventItem,
    /// the value stays null and the cast is retried on the next read.
    /// </summary>
    public InfinityLevelsEventItem InfinityLevelsEventItem
    {
        get
        {
            if (m_InfinityLevelsItem == null)
            {
                m_InfinityLevelsItem = EventItem as InfinityLevelsEventItem;
            }

            return m_InfinityLevelsItem;
        }
    }

    public override void StartEvent()
    {
        base.StartEvent();
        UpdateStage();
        RefreshLevelLimits();
        GenerateNewLevel();
    }

    public override void UpdateEvent()
    {
        Match3Type type = LevelLoadController.Match3Type;
        string key = LevelLoadController.LevelKey;

        // Reacts only when the level just played has this part's own type and key.
        if (match3Data.key == key &&
            match3Data.type == type)
        {
            if (LevelLoadController.Completed)
            {
                RefreshLevelLimits();
                GenerateNewLevel();
                UpdateStage();
            }
            
            // Shows the popup now, or defers it until the running action sequence finishes.
            if (!ActionManager.Instance.IsRunning)
            {
                EventItem.ShowPopup();
            }
            else
            {
                ActionManager.AddOnFinishCallback(EventItem.ShowPopup);
            }
            
        }
    }

    public void RefreshLevelLimits()
    {
        EventData.SInfinityEvent saveData = (EventData.SInfinityEvent)InfinityLevelsEventItem.GetSaveData();
        if (maxRandomLevel != saveData.InfinityLevelsLimit)
        {
            // When maxRandomLevel differs from the saved limit, every level from the larger of the
            // old limit and minRandomLevel up to maxRandomLevel inclusive is marked used. For
            // example, with limit 0, min 5 and max 8, levels 5 through 8 are added and the limit
            // becomes 8. Those 4 entries reach max - min = 3, so the list is then cleared.
            var min = saveData.InfinityLevelsLimit <= minRandomLevel ? minRandomLevel : saveData.InfinityLevelsLimit;
            List<int> infinityLevels = new List<int>();
            for (int i = min; i <= maxRandomLevel; i++)
            {
                infinityLevels.Add(i);
            }

            saveData.UsedInfinityLevels.AddRange(infinityLevels);
            saveData.InfinityLevelsLimit = maxRandomLevel;
        }

        if (saveData.UsedInfinityLevels.Count >= maxRandomLevel - minRandomLevel)
        {
            saveData.UsedInfinityLevels.Clear();
        }
    }

    public virtual int GenerateNewLevel()
    {
        return InfinityLevelsEventItem.GenerateNewLevel(match3Data.type, match3Data.key, minRandomLevel, maxRandomLevel, tailSize);
    }

    public virtual void UpdateStage()
    {
        InfinityLevelsEventItem.UpdateStage(match3Data.type, match3Data.key, initialMinLevel, initialMaxLevel);
    }

    public virtual void IncreaseStage()
    {
        InfinityLevelsEventItem.IncreaseStage(match3Data.type, match3Data.key, initialMinLevel, initialMaxLevel);
    }

    public LevelBlock GetBlock()
    {
        return InfinityLevelsEventItem.GetBlock(match3Data.type, match3Data.key);
    }
}
