/*
 * Holds a goal's id, target and progress and derives completion from them. Subscribe, Unsubscribe
 * and UseReward are empty hooks that subclasses override to listen for events and pay out the
 * reward. The rewarded flag starts false and is set only by subclasses.
 */
using Match3Engine.Core.EventSystem;
using UnityEngine;

public class BaseGoalItem
{
    public Products.ProductsPack reward;
    protected int goalId;
    protected int goalTargetValue;
    protected int goalProgressValue;
    protected bool rewarded;
    public BaseGoalItem(int goalId, int goalTargetValue, int goalProgressValue)
    {
        this.goalId = goalId;
        this.goalTargetValue = goalTargetValue;
        this.goalProgressValue = goalProgressValue;
    }
    
    public virtual int GoalProgressValue
    {
        get { return goalProgressValue; }
    }

    public virtual bool Completed
    {
        // Reaching or passing the target both count, so a target of 3 is complete at progress 3
        // and at progress 5.
        get { return goalProgressValue >= goalTargetValue; }
    }

    public virtual bool Rewarded
    {
        get { return rewarded; }
    }
    protected virtual void Subscribe()
    {
        
    }

    public virtual void Unsubscribe()
    {
    }
    public virtual void UseReward()
    {
        
    }
}
