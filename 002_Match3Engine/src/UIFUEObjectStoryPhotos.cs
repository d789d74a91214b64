/*
 * Tutorial step that blocks escape-closing of the quest journal window, then has the game window
 * force the journal open.
 */
using Match3Engine;
using UnityEngine;

public class UIFUEObjectStoryPhotos : UIFUEObject
{
    private UIQuestJournalWindow _journalWindow;
    public override void OnOpen(UIGameFUEWindow fueWindow)
    {
        base.OnOpen(fueWindow);

        _journalWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal");
        _journalWindow.PreventWindowEscape(true);
        MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").ForceOpenJournal();
    }
}
