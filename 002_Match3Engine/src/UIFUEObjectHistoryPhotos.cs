/*
 * Tutorial overlay that opens the journal with escape blocked. Its close button restores escape
 * and then closes the tutorial window.
 */
using UnityEngine;

public class UIFUEObjectHistoryPhotos : UIFUEObject
{
    private UIQuestJournalWindow _journalWindow;

    public override void OnOpen(UIGameFUEWindow fueWindow)
    {
        base.OnOpen(fueWindow);

        _journalWindow = UIMainController.Instance.GetWindow<UIQuestJournalWindow>("Journal");
        // Escape is blocked before the journal opens, so it cannot be dismissed during the
        // tutorial.
        _journalWindow.PreventWindowEscape(true);
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenJournal();
    }

    public void OnCloseButtonClick()
    {
        _journalWindow.PreventWindowEscape(false);
        _fueWindow.CloseWindow();
    }
}
