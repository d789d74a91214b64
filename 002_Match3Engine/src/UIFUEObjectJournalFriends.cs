/*
 * Tutorial overlay that force-opens the journal with escape blocked. Escape stays blocked unless
 * other code releases it.
 */
using UnityEngine;

public class UIFUEObjectJournalFriends : UIFUEObject
{
    private UIQuestJournalWindow _journalWindow;

    public override void OnOpen(UIGameFUEWindow fueWindow)
    {
        base.OnOpen(fueWindow);

        _journalWindow = UIMainController.Instance.GetWindow<UIQuestJournalWindow>("Journal");
        _journalWindow.PreventWindowEscape(true);
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ForceOpenJournal();
    }
}
