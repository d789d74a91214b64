/*
 * Reward part that persists a list of reward indexes in the event save data and exposes the
 * weighted random product list of its configured pack.
 */
using Assets.Scripts.Cutscene;
using Products;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[NodeGroup("InfinityLevel")]
public class InfinityLevelRewardPart : EventPart
{
    public List<int> rewardIndexes;
    [SerializeField]
    private ConstructedProductPack pack;

    public List<Product> Reward
    {
        get
        {
            return pack.RandomWeightedPack;
        }
    }

    public override void OnInit()
    {
    }
    public override void Load(EventData.SEvent sEvent)
    {
        base.Load(sEvent);
        // Load and Save share the save data's list by reference; they do not copy it.
        rewardIndexes = sEvent.rewards;
    }

    public override void Save(EventData.SEvent sEvent)
    {
        base.Save(sEvent);
        sEvent.rewards = rewardIndexes;
    }
}
