/*
 * Owns the save data for infinity level events: one LevelBlock per match-3 type and key, a global
 * list of used level numbers, and the current range limit. GenerateNewLevel draws random level
 * numbers for a block while avoiding repeats. UpdateStage and IncreaseStage move a block's level
 * counter and its min–max window. Load and Save copy the three infinity fields between the given
 * record and the item's own save data.
 */
using System;
using Match3Engine;
using Match3Level;
using UnityEngine;
using Random = UnityEngine.Random;


[CreateAssetMenu(menuName = "SpecialEvent/InfinityLevelsEventItem")]
public class InfinityLevelsEventItem : SpecialEventItem
{
    public override EventData.SEvent GetSaveData()
    {
        // Returns null when the base save data is not an SInfinityEvent; CreateNewSaveData
        // supplies data of that type.
        return base.GetSaveData() as EventData.SInfinityEvent;
    }
    protected override EventData.SEvent CreateNewSaveData()
    {
        return new EventData.SInfinityEvent();
    }

    public override void Save(EventData.SEvent sEventData)
    {
        base.Save(sEventData);

        EventData.SInfinityEvent saveData = (EventData.SInfinityEvent)sEventData;
        EventData.SInfinityEvent eventData = (EventData.SInfinityEvent)GetSaveData();
        eventData.levelBlocks = saveData.levelBlocks;
        eventData.InfinityLevelsLimit = saveData.InfinityLevelsLimit;
        eventData.UsedInfinityLevels = saveData.UsedInfinityLevels;
    }

    public override void Load(EventData.SEvent sEventData)
    {
        base.Load(sEventData);

        EventData.SInfinityEvent saveData = (EventData.SInfinityEvent)sEventData;
        EventData.SInfinityEvent eventData = (EventData.SInfinityEvent)GetSaveData();
        eventData.levelBlocks = saveData.levelBlocks;
        eventData.InfinityLevelsLimit = saveData.InfinityLevelsLimit;
        eventData.UsedInfinityLevels = saveData.UsedInfinityLevels;
    }
    
    public LevelBlock GetBlock(Match3Type type, string key)
    {
        EventData.SInfinityEvent eventData = (EventData.SInfinityEvent)GetSaveData();
        // Creates and stores an empty block on first use, so a block is always returned.
        var block = eventData.levelBlocks.Find((x) => x.blockType == type && x.blockKey == key);
        if (block == null)
        {
            var newBlock = new LevelBlock {blockType = type, blockKey = key};
            block = newBlock;
            eventData.levelBlocks.Add(block);
        }

        return block;
    }

    public int GenerateNewLevel(Match3Type type, string key, int minRandomLevel, int maxRandomLevel, int tailSize = 5)
    {
        LevelBlock block = GetBlock(type, key);
        if (block != null)
        {
            var lastLevels = block.GetGeneratedLevelsCount();
            // A zero minimum or maximum skips generation and just returns the block's last level.
            if (minRandomLevel != 0 && maxRandomLevel != 0)
            {
                // Loops until the block's generated count changes, meaning a new level was added.
                while (block.GetGeneratedLevelsCount() == lastLevels)
                {
                    // The int overload of Random.Range excludes the maximum, so min 10 and max 20
                    // draw from 10 to 19.
                    int level = UnityEngine.Random.Range(minRandomLevel, maxRandomLevel);
                    if (!CheckLevelToAdd(level) && !block.randomGeneratedLevels.Contains(level))
                    {
                        block.randomGeneratedLevels.Add(level);
                        TrackUsedLevel(level);

                    }
                    else
                    {
                        // A draw is rejected if the level is used globally or already in the
                        // block. On a rejection, the block's list is cleared once it holds max -
                        // min levels or at least tailSize of them. Resetting lastLevels to 0 keeps
                        // the loop running until a fresh level lands.
                        if (block.GetGeneratedLevelsCount() == maxRandomLevel - minRandomLevel || block.GetGeneratedLevelsCount() >= tailSize)
                        {    
                            block.randomGeneratedLevels.Clear();  
                            lastLevels = 0;
                        }
                    }

                }
                
            }

            return block.GetLastLevel();
        }
        return 0;
    }

    private bool CheckLevelToAdd(int level)
    {
        EventData.SInfinityEvent eventData = (EventData.SInfinityEvent) GetSaveData();
        return eventData.UsedInfinityLevels.Contains(level);
    }

    private void TrackUsedLevel(int level)
    {
        EventData.SInfinityEvent eventData = (EventData.SInfinityEvent) GetSaveData();
        eventData.UsedInfinityLevels.Add(level);
    }
    
    public void UpdateStage(Match3Type type, string key, int initialMinLevel, int initialMaxLevel)
    {
        LevelBlock block = GetBlock(type, key);
        if (block != null)
        {
            // A zero min or max counts as unset and is filled from the initial values; every call
            // then advances currentLevel by one.
            block.minLevel = block.minLevel != 0 ? block.minLevel : initialMinLevel;
            block.maxLevel = block.maxLevel != 0 ? block.maxLevel : initialMaxLevel;
            block.currentLevel++;
        }
        
    }

    public void IncreaseStage(Match3Type type, string key, int initialMinLevel, int initialMaxLevel)
    {
        LevelBlock block = GetBlock(type, key);
        if (block != null)
        {
            // Once currentLevel reaches maxLevel, the window slides up by its initial width. With
            // initial values 1 and 10 and maxLevel 10, min becomes 10, max becomes 19, and stage
            // goes up by one.
            if (block.currentLevel >= block.maxLevel)
            {
                block.minLevel = block.maxLevel;
                block.maxLevel += initialMaxLevel - initialMinLevel;
                block.stage++;
            }
        }
    }
}
