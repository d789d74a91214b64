/*
 * Builds tracking items for a tournament's personal goal on init, and unsubscribes them all when
 * the event ends.
 */
using System.Collections.Generic;
using Tournaments;

public class TournamentGoalPart : EventPart
{
    public PersonalGoal goal;
    protected int currentProgress;
    protected TournamentEventItem item;

    protected List<BaseGoalItem> goalsItems = new List<BaseGoalItem>();

    public int CurrentProgress => currentProgress;

    public override void OnInit()
    {
        // The cast yields null if the event item is not a tournament item.
        item = EventItem as TournamentEventItem;
        SetGoal();
    }

    public override void EndEvent()
    {
        foreach (var item in goalsItems)
            item.Unsubscribe();
    }

    private void SetGoal()
    {
        // Only the Place goal type creates an item; other goal types leave the list empty, so
        // EndEvent has nothing to unsubscribe.
        if (goal.goalType == PersonalGoal.GoalType.Place)
            goalsItems.Add(new TournamentPlaceGoalItem(goal.goalId, goal.tagretValue, currentProgress));
    }
}
