/*
 * Cutscene action that plays the intro comic window and reports tutorial progress to analytics,
 * but only when an analytics controller exists. Before opening the window, Start logs
 * tutorialStepId and an "opened" location event for the current chapter. When the comic ends,
 * either by animation completion or by the skip button, the next step is reported and the node
 * finishes.
 */
namespace Assets.Scripts.Cutscene
{
    using Assets.Scripts.Quests;

    [System.Serializable, NodeGroup("UI")]
    public class ShowComixNode : ActionNode
    {
        public int tutorialStepId;
        UIComixIntro _comixWindow;

        public override void Start()
        {
            if (MonoSingleton<AnalyticsController>.HasInstance)
            {
                MonoSingleton<AnalyticsController>.Instance.TutorialStep(tutorialStepId);
                var data = new TrackLocationData(MonoSingleton<QuestSystem>.Instance.CurrentChaperId, "opened");
                MonoSingleton<AnalyticsController>.Instance.TrackLocation(data);
            }

            base.Start();

            _comixWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIComixIntro>("IntroComix");
            _comixWindow.OpenWindow(OnEndIntroAnim);
        }

        void OnEndIntroAnim(WindowCallbackParameters obj)
        {
            if (MonoSingleton<AnalyticsController>.HasInstance)
            {
                // For example, a tutorialStepId of 3 logs step 3 on open and step 4 here.
                MonoSingleton<AnalyticsController>.Instance.TutorialStep(tutorialStepId + 1);
            }
            Finish();
        }

    }

}
