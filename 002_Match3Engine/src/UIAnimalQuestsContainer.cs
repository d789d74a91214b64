/*
 * Replaces the container's quest list with the quest pack's available groups and adds an element
 * for each, animated when asked.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAnimalQuestsContainer : UIQuestsContainer
{
    public override void AddAvalailableQuests(bool needAnimation)
    {
        _availableQuests = QuestPack.GetAvailableQuestGroups();

        foreach (var questGroup in _availableQuests)
        {
            AddQuestElement(questGroup, needAnimation);
        }
    }
}
