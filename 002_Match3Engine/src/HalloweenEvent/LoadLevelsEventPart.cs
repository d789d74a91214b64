/*
 * Has QuestSystem refresh itself from the loaded scene each time the event starts; initialisation
 * does nothing.
 */
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using UnityEngine;

namespace HalloweenEvent
{
    [NodeGroup("Other")]
    public class LoadLevelsEventPart : EventPart
    {
        public override void OnInit()
        {
        }

        public override void StartEvent()
        {
            base.StartEvent();
            MonoSingleton<QuestSystem>.Instance.UpdateFromLoadScene();
        }
    }
}
