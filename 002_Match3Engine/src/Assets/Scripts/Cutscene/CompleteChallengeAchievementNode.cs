/*
 * Each frame, reads whether the named challenge is complete from the training controller into
 * isCompleted, and checks whether the action manager is running.
 */
using System;
using Training;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Achievements")]
    public class CompleteChallengeAchievementNode : AchievementNode
    {
        public string ChallengeName;
        public bool isCompleted = true;

        public override void Update()
        {
            isCompleted = MonoSingleton<TrainingController>.Instance.GetTrainingItem(ChallengeName);
            if (!MonoSingleton<ActionManager>.Instance.IsRunning && isCompleted)
            {
            }
        }
    }
}
