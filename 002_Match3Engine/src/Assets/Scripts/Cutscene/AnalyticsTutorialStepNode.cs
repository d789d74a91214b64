/*
 * Reports a tutorial step index to analytics and finishes at once. ForceFinish sends the same
 * report. With useDialogAction, the current dialogue window's action is sent with the index, and
 * the marketing analytics step is updated too.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [NodeGroup("Analytics")]
    public class AnalyticsTutorialStepNode : ActionNode
    {
        [Tooltip("Tutorial step analytics index")] public int tutorialIndex;

        public bool useDialogAction;

        [Tooltip("Tutorial step description")] public string TutorialStepDescription = string.Empty;

        public override void Start()
        {
            base.Start();

            SendAnalytics();

            Finish();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
        }

        public override void ForceFinish()
        {
            base.ForceFinish();

            SendAnalytics();
        }

        public void SendAnalytics()
        {
            // An index of 0 counts as unset. The node logs an error naming the parent quest's
            // title and sends nothing, though Start still finishes.
            if (tutorialIndex == 0)
            {
                Debug.LogError($"Tutorial step index is not set in quest {ParentQuest.Title}");
                return;
            }

            if (useDialogAction)
            {
                // The dialogue window is fetched only on this path, so its action is attached only
                // when useDialogAction is set.
                var dialogWindow =
                    UIMainController.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");

                // The marketing controller is updated only when an instance exists.
                if (MarketingAnalyticsController.Instance)
                {
                    MarketingAnalyticsController.Instance.TutorialStep = tutorialIndex;
                }

                AnalyticsController.Instance.TutorialStep(tutorialIndex, dialogWindow.DialogAction);
            }
            else
            {
                AnalyticsController.Instance.TutorialStep(tutorialIndex);
            }
        }
    }
}
