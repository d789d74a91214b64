using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial overlay for the quest journal. The journal button moves to stage 1, opens the journal
/// with escape blocked and, once the journal is fully open, anchors the highlight over the first
/// quest's complete button. Tapping that button closes the tutorial, restores escape and completes
/// the quest. Tutorial steps 14 and 15 are reported to analytics when an instance exists.
/// </summary>
public class UIFUEObjectOpenJournal : UIFUEObject
{
    private UIQuestJournalWindow _journalWindow;

    private UIQuestElement questElement;
    
    public RectTransform taskAnchor;
 

    public void OnJournalButtonClick()
    {
        SwitchStage(1);
        _journalWindow = UIMainController.Instance.GetWindow<UIQuestJournalWindow>("Journal");
        _journalWindow.PreventWindowEscape(true);
        UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").ForceOpenJournal();

        // The anchor waits for the journal to be fully open, so the quest element exists and has
        // its final position.
        var waiter = new WaitWhile(() => !_journalWindow.IsWindowCompletelyOpen());
        InvokeHelper.Invoke(SwitchToFirstStage, waiter);
    }

    void SwitchToFirstStage()
    {
        if (AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.TutorialStep(14);
        }
        
        questElement = _journalWindow.questJournal.questsContainer.GetFirstQuestElement();
        taskAnchor.position = questElement.goCompleteButton.GetComponent<RectTransform>().position;
    }

    public void OnStartQuestButtonClick()
    {
        // Once the tutorial window is hidden, later taps do nothing, so the quest is completed
        // only once from here.
        if(!_fueWindow.IsWindowVisible()) return;
        
        _fueWindow.CloseWindow();
        _journalWindow.PreventWindowEscape(false);
        questElement.OnButtonCompleteClick();

        if (AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.TutorialStep(15);
        }
    }

    public void SetQuestFUEElementPosition()
    {
        // Needs _journalWindow, which is set only in OnJournalButtonClick.
        questElement = _journalWindow.questJournal.questsContainer.GetFirstQuestElement();
        taskAnchor.position = questElement.goCompleteButton.GetComponent<RectTransform>().position;
    }
}
