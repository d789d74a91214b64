/*
 * Cutscene action that reports achievementId to the achievements singleton and finishes at once;
 * ForceFinish reports it too, so skipping the cutscene still unlocks the achievement.
 */
using System;
using static SocialServices;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class UnlockAchievementNode : ActionNode
    {
        public AchievementIds achievementId;

        // override start when node will run
        public override void Start()
        {
            base.Start();

            UnlockAchievement();

            Finish();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            UnlockAchievement();
            base.ForceFinish();
        }

        private void UnlockAchievement()
        {
            // The report is skipped when no Achievements instance exists, and the node still
            // finishes.
            if (MonoSingleton<Achievements>.HasInstance)
            {
                MonoSingleton<Achievements>.Instance.TryReportAchievement(achievementId);
            }
        }
    }
}
