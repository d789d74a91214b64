/*
 * Drives a staged guided walkthrough that opens the journal, switches to its puzzle tab and
 * launches the first configured puzzle. OnJournalAction must run first, because it caches the
 * journal window and the first puzzle item that the later steps and the anchor-positioning methods
 * use. Each step advances the stage through SwitchStage before acting. The final step closes both
 * the journal and the walkthrough window.
 */
using Assets.Scripts.Core;
using Puzzle;
using UnityEngine;
using UnityEngine.UI;

public class UIFUEObjectOpenPuzzle : UIFUEObject
{
	public string nameId;
	public RectTransform taskAnchor;
	public RectTransform taskPuzzleCardAchor;
	
	private UIQuestJournalWindow _journalWindow;
	
	private PuzzleItemData item;
	private Button puzzleButton;
	private RectTransform puzzleCard;

	public override void OnOpen(UIGameFUEWindow fueWindow)
	{
		base.OnOpen (fueWindow);
		// An empty nameId skips saving, so this step is not recorded.
		if (!string.IsNullOrEmpty(nameId))
		{
			StorageController.Instance.data.fueData.SaveFue(nameId);
		}
		
		if (AnalyticsController.HasInstance)
		    AnalyticsController.Instance.TutorialStep((int)AnalyticsController.Tutorial.OpeningPuzzlesTab);
	}

	public void OnJournalAction()
	{
		SwitchStage(1);

		item = PuzzleController.Instance.settings.puzzles[0];
		_journalWindow = UIMainController.Instance.GetWindow<UIQuestJournalWindow>("Journal");
		_journalWindow.PreventWindowEscape(true);
		UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenJournal();
		
	}

	public void OnPuzzleTabButtonClick()
	{
		SwitchStage(2);
		_journalWindow.OpenPuzzleTab();
	}

	public void OnPuzzleAction()
	{
		_journalWindow.CloseWindow();
		_fueWindow.CloseWindow();

		// Example: with progress 3 and currentProgress 2 the action plays; at 3 of 3 the cutscene
		// plays instead.
		bool needProgress = item.upgrade.upgrade.currentProgress < item.upgrade.upgrade.progress;
		
		if (needProgress)
		{
			item.PlayAction();
		}
		else
		{
			item.PlayCutscene();
		}
		
		if (AnalyticsController.HasInstance)
		    AnalyticsController.Instance.TutorialStep((int)AnalyticsController.Tutorial.PuzzleTaskIsSent);
	}
	
	public void SetPuzzleButtonFUEElementPosition()
	{
		puzzleButton = _journalWindow.PuzzleButton;
		// Copies the puzzle button's world position onto the exposed anchor so the walkthrough can
		// point at it.
		taskAnchor.position = puzzleButton.GetComponent<RectTransform>().position;
	}
	
	public void SetPuzzleItemFUEelementPosition()
	{
		puzzleCard = _journalWindow.puzzleTypeContainer.GetFirstTask();
		taskPuzzleCardAchor.position = puzzleCard.position;
	}
}
