/*
 * Runs a staged guided walkthrough that unlocks the first training item, opens the journal, steps
 * through the training tab and the first animal, and then starts that item. OnJournalAction must
 * run first, because it caches the journal window and the item used by every later step and by the
 * three anchor-positioning methods. Those methods copy the world positions of journal elements
 * onto the exposed anchors so the walkthrough can point at them.
 */
using Assets.Scripts.Core;
using Training;
using UnityEngine;
using UnityEngine.UI;

public class UIFUEObjectOpenTraining : UIFUEObject
{
	public string nameId;
	public RectTransform taskAnchor;
	public RectTransform trainingCardAnchor;
	public RectTransform trainingTaskAnchor;
	
	private UIQuestJournalWindow _journalWindow;
	
	private TrainingItem item;
	private Button trainingButton;
    private RectTransform trainingCardElement;
    private RectTransform trainingTaskElement;

    public override void OnOpen(UIGameFUEWindow fueWindow)
    {
        base.OnOpen (fueWindow);
		// Saving is skipped when nameId is empty.
		if (!string.IsNullOrEmpty(nameId))
		{
			StorageController.Instance.data.fueData.SaveFue(nameId);
		}
		
		if (AnalyticsController.HasInstance)
		    AnalyticsController.Instance.TutorialStep((int)AnalyticsController.Tutorial.OpeningTrainingTab);
    }

	public void OnJournalAction()
	{
		SwitchStage(1);

		// The controller is made available and its first item unlocked before the journal opens,
		// so the training tab has an item to show.
		TrainingController.Instance.isAvailable = true;
		item = TrainingController.Instance.trainingItems[0];
		TrainingController.Instance.UnlockTrainingItem(item.key);
		
		_journalWindow = UIMainController.Instance.GetWindow<UIQuestJournalWindow>("Journal");
		_journalWindow.PreventWindowEscape(true);
		UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenJournal();
	}

	public void OnTrainingAction()
	{
		SwitchStage(2);
		_journalWindow.OpenTrainingTab();
	}

	public void OnTrainingAnimalAction()
	{
		SwitchStage(3);
		_journalWindow.OpenFirstAnimalTrainingTab();
	}

	public void OnTrainingItemAction()
	{
		_journalWindow.CloseWindow();
		_fueWindow.CloseWindow();

		// Below the goal the item's action plays; once currentProgress reaches progress, the
		// cutscene plays and is tagged as user-triggered in the shared analytics data.
		bool needProgress = item.upgrade.upgrade.currentProgress < item.upgrade.upgrade.progress;

		if (needProgress)
		{
			item.PlayAction();
		}
		else
		{
			AnalyticsController.Instance.analyticsDataCollector.shareAnalyticsData.trigBy = "user";
			item.PlayCutSceneAction();
		}

		// This is set after either branch, so the walkthrough counts as watched whichever path
		// ran.
		TrainingController.Instance.isTrainingFUEWatched = true;
		
		if (AnalyticsController.HasInstance)
		    AnalyticsController.Instance.TutorialStep((int)AnalyticsController.Tutorial.TrainingTaskIsSent);
		
	}
	
	public void SetTrainingButtonFUEElementPosition()
	{
		trainingButton = _journalWindow.TrainingButton;
		taskAnchor.position = trainingButton.GetComponent<RectTransform>().position;
	}
	
	public void SetTrainingCardFUEElementPosition()
	{
		trainingCardElement = _journalWindow.trainingTypeContainer.GetFirstAnimalElement();
		trainingCardAnchor.position = trainingCardElement.position;
	}

	public void SetTrainingTaskFUEElementPosition()
	{
		trainingTaskElement = _journalWindow.trainingTypeContainer.GetFirstTaskElement();
		trainingTaskAnchor.position = trainingTaskElement.position;
	}
}
