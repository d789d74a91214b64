/*
 * Grants level-based reward packs for an event and tracks which ones were received. Granting calls
 * the pack's Use and sets Received. Save writes the levels of received rewards into the event
 * data, and Load marks each reward whose level matches a saved one.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class RewardPart : EventPart
{
    public List<RewardEventData> rewards;

    public override void OnInit()
    {
    }

    public void ApplyReward(int index)
    {
        rewards[index].pack.Use();
        rewards[index].Received = true;
    }
    
    public void ReceivedReward(int index)
    {
        rewards[index].Received = true;
    }

    public void ApplyRewardByLevel(int level)
    {
        // Scanning from the end grants one reward per call: the highest-indexed unreceived reward
        // at or below the level. With levels {2,5,8} and level 6, the reward for 5 is granted,
        // then the reward for 2 on the next call.
        for (int i = rewards.Count - 1; i >= 0; i--)
        {   
            RewardEventData rewardEventData = rewards[i];
            if (!rewardEventData.Received && level >= rewardEventData.level)
            {
                rewardEventData.pack.Use();
                rewardEventData.Received = true;
                break;
            }
        }
    }

    

    public override void Load(EventData.SEvent sEvent)
    {
        base.Load(sEvent);

        for (int i = 0; i < sEvent.rewards.Count; i++)
        {
            // Rewards are matched by level, so when two rewards share a level only the first is
            // restored.
            RewardEventData reward = rewards.Find((RewardEventData x) => x.level == sEvent.rewards[i]);

            if (reward != null)
            {
                reward.Received = true;
            }
        }
    }

    public override void Save(EventData.SEvent sEvent)
    {
        var rw = sEvent.rewards;
        for (int i = 0; i < rewards.Count; i++)
        {
            if (rewards[i].Received)
            {
                rw.Add(rewards[i].level);
            }
        }

        base.Save(sEvent);
    }
}
