/*
 * Defines unlock conditions read from XML and tested later. The location condition reads a
 * "locationindex" attribute, and it is met once the current chapter's LocationIndex reaches that
 * value.
 */
using System;
using System.Xml;
using Assets.Scripts.Quests;
using UnityEngine;

public abstract class UnlockConditionBase
{
    public abstract bool IsFullfilled();

    public abstract bool ReadXml(XmlReader subtree);
}

public class UnlockConditionLocationUnlocked : UnlockConditionBase
{
    private int _locationIndex;

    public override bool IsFullfilled()
    {
        Chapter currentChapter = MonoSingleton<QuestSystem>.Instance.GetCurrentChapter();
        // Uses >=, so reaching the exact location index already counts.
        return currentChapter.LocationIndex >= _locationIndex;
    }

    public override bool ReadXml(XmlReader subtree)
    {
        try
        {
            // A missing attribute gives a null string, which Convert.ToInt32 turns into 0, and the
            // read succeeds. Non-numeric text throws, is logged, and returns false.
            _locationIndex = Convert.ToInt32(subtree.GetAttribute("locationindex"));
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message);
        }
        return false;
    }
}
