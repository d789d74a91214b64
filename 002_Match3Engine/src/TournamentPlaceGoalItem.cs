/*
 * Tournament place goal that registers itself with EventManager as an IPlaceHandler when
 * constructed. It pays its reward once, when progress reaches the target. Unsubscribe removes the
 * handler.
 */
using Match3Engine.Core.EventSystem;
using UnityEngine;

public class TournamentPlaceGoalItem : BaseGoalItem, IPlaceHandler
{
    public TournamentPlaceGoalItem(int goalId, int goalTargetValue, int goalProgressValue) : base(goalId, goalTargetValue, goalProgressValue)
    {
        Subscribe();
    }

    protected override void Subscribe()
    {
        EventManager.AddHandler(this);
    }

    public override void Unsubscribe()
    {
        EventManager.RemoveHandler(this);
    }
    
    public override void UseReward()
    {
        // The rewarded flag keeps the pack from being used twice.
        if (reward == null || rewarded)
        {
            return;
        }
        reward.Use();
        for (int i = 0; i < reward.Products.Count; i++)
        {
            reward.Products[i].TrackProductMovement("received", reward.SourceId, reward.Key);
        }
        rewarded = true;
    }
    
    public void AddProgress(int id, int count)
    {
        if (goalId == id)
        {
            this.goalProgressValue += count;
        }

        // Completion is checked on every call, whether or not the id matches. With target 3 and
        // progress 2, AddProgress for this id with count 1 reaches 3 and grants the reward.
        if (Completed)
        {
            UseReward();
        }
    }
}
