/*
 * Opens the quest journal window and switches it to its quest tab.
 */
using Assets.Scripts.Cutscene;

namespace Tooltips
{
    [NodeGroup("Tooltips")]
    public class TooltipOpenQuests : TooltipOpenJournal
    {
        public override void Show()
        {
            UIQuestJournalWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal");
            // Opened directly rather than queued, unlike the popup tooltips.
            window.OpenWindow();
            window.OpenQuestTab();
        }
    }
}
