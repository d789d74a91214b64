/*
 * Maps personal goals to sprites. GetGoalSprite scans the list for the first item whose goal type
 * and goal id both match, and returns that item's sprite source, or null when nothing matches.
 * PersonalGoal and GoalSpriteItem are the serializable records the list is built from.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "Scriptable Objects/Goal/GoalSpriteResource")]
public class GoalSpriteResource : ScriptableObject
{
    public List<GoalSpriteItem> goalSprites;
    public Sprite GetGoalSprite(PersonalGoal goal)
    {
        var goalSprite = goalSprites.Find(x => x.goalData.goalType == goal.goalType && x.goalData.goalId == goal.goalId);
        if(goalSprite == null)
        {
            return null;
        }
        return goalSprite.sprite.GetSource();
    }
}
[Serializable]
public class PersonalGoal
{
    public enum GoalType
    {
        None,
        Place,
        Points
    }

    public GoalType goalType;
    public int goalId;
    public int tagretValue;
}

[Serializable]
public class GoalSpriteItem
{
    public AssetBundleSprite sprite;
    public PersonalGoal goalData;
}
