/*
 * Journal window with quest, friends, training, puzzle and shop tabs, where switching tabs runs
 * command objects kept in the static TabsCommandList, undoing the previous tab's command before
 * the next one executes. CreateWindow sets up child journals and containers and wires the tab
 * buttons. OpenWindow resets the command list, refreshes quests and training, greys out locked
 * tabs, opens the tab named by tabType and then sets tabType back to Quest. A training-animal
 * command can sit on top of a tab command, so most openers undo twice when it is last, and every
 * tab opener does nothing while a quest is started.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Quests;
using Assets.Scripts.Cutscene;

public class UIQuestJournalWindow : UIBaseJournalWindow
{
	/// <summary>
	/// Tabs that OpenWindow can open on entry through tabType; only Quest and Training are handled
	/// there.
	/// </summary>
	public enum Tabs
	{
		Quest,
		Friends,
		Shop,
		Training
	}

	public UIShopTypeContainer shopTypeContainer;
	public UIJournalFriendsContainer friendsTypeContainer;
	public UITrainingContainer trainingTypeContainer;
	public UIPuzzleContainer puzzleTypeContainer;

	public Button _journalQuestsTab;
	[SerializeField]
	private Button _journalShopTab;
	[SerializeField]
	private Button _friendsTab;
	[SerializeField]
	private Button _trainingTab;
	[SerializeField]
	Button _puzzleTab;
	/// <summary>
	/// Applied to the training and puzzle tab icons while those features are locked; a null
	/// material restores the default look.
	/// </summary>
	[SerializeField]
	private Material GrayscaleMaterial;

	/// <summary>
	/// Static, so the command history is shared beyond a single window instance; it is null until
	/// the first OpenWindow creates it.
	/// </summary>
	public static CommandsList TabsCommandList = null;

	[SerializeField]
	private Transform _backTab;
	[SerializeField]
	private Transform tabsPanel;

	public UIQuestsContainer questContainer;

	private GameObject currentTab;

	/// <summary>
	/// Tab to show on the next OpenWindow; OpenWindow sets it back to Quest afterwards, so callers
	/// set it just before opening.
	/// </summary>
	public UIQuestJournalWindow.Tabs tabType = Tabs.Quest;
	static int _prevQuestsDifference;
	private bool _isPuzzleEnabled;
	private bool _isTrainingEnabled;

	public UnityEngine.UI.Button TrainingButton => _trainingTab;

	public UnityEngine.UI.Button PuzzleButton => _puzzleTab;

	/// <summary>
	/// Stored on the GameUI window rather than here, so that window and this one share the flag.
	/// </summary>
	public bool IsNewQuestReady
	{
		get { return MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").newQuestReady; }
		set { MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").newQuestReady = value; }
	}

	public bool IsTrainingEnabled => _isTrainingEnabled;

	protected override void CreateWindow()
	{
		base.CreateWindow();

		// Only active child journals are found, since GetComponentsInChildren skips inactive ones
		// by default.
		foreach (UIQuestJournal item in
			GetComponentsInChildren<UIQuestJournal>())
		{
			item.Init(this);
		}

		shopTypeContainer.Init();
		trainingTypeContainer.Init();

		_journalQuestsTab.onClick.AddListener(OnJournalQuestsButtonClick);
		_friendsTab.onClick.AddListener(OnJournalFriendsButtonClick);
		_trainingTab.onClick.AddListener(OnJournalTrainingsButtonClick);
		_puzzleTab.onClick.AddListener(OnPuzzleButtonClick);
		// The first Button under the back tab also gets a listener that clears all tab highlights.
		_backTab.GetComponentInChildren<Button>().onClick.AddListener(StopAllButtonsTweens);
	}

	public override void OpenWindow()
	{
		// On a reopen, a training command is pushed, UndoAllCommands runs with OpenJournal as its
		// argument, and a fresh quest command is executed and recorded; this list is replaced
		// further down.
		if (TabsCommandList != null)
		{
			TabsCommandList.Add(new CommandOpenTraining(trainingTypeContainer, _backTab));
			TabsCommandList.UndoAllCommands(new List<string>() { "OpenJournal" });
			var quests = new CommandOpenQuests(questJournal, _backTab);
			quests.Execute();
			TabsCommandList.Add(quests);
		}

		base.OpenWindow();

		trainingTypeContainer.Init();
		UnlockInput();
		UpdateQuests();
		UpdateTraining();

		// The shop tab's interactable state is only updated while the shop is on.
		if (MonoSingleton<Shop.ShopController>.Instance.isOn)
		{
			_journalShopTab.interactable = MonoSingleton<Shop.ShopController>.Instance.isAvailable;
		}

		// Called for its side effect: when the unlock quest is complete it turns training on and
		// available before the icon check below reads those flags.
		CheckTrainingAvailable();
		if (MonoSingleton<Training.TrainingController>.Instance.isOn)
		{
			var icons = _trainingTab.GetComponentsInChildren<Image>(true);
			foreach (var icon in icons)
			{
				// All icons, inactive ones included, turn grey while training is unavailable.
				icon.material = MonoSingleton<Training.TrainingController>.Instance.isAvailable ? null : GrayscaleMaterial;
			}
		}

		string questIDToUnlockPuzzle = MonoSingleton<Puzzle.PuzzleController>.Instance.settings.questIDToUnlockPuzzle;
		Quest questToUnlockPuzzleWith = MonoSingleton<QuestSystem>.Instance.GetQuestByName(questIDToUnlockPuzzle);
		// The puzzle tab unlocks when its configured quest is complete or when test mode is
		// enabled in the puzzle settings.
		_isPuzzleEnabled = questToUnlockPuzzleWith.Status == Quest.State.Complete || MonoSingleton<Puzzle.PuzzleController>.Instance.settings.testModeEnabled;
		var puzzle_icons = _puzzleTab.GetComponentsInChildren<Image>(true);

		foreach (var icon in puzzle_icons)
		{
			icon.material = _isPuzzleEnabled ? null : GrayscaleMaterial;
		}

		// A new empty history replaces the old one, so the tab opened below starts with no
		// commands.
		TabsCommandList = new CommandsList();
		switch (tabType)
		{
		// Quest is opened twice: OpenQuestTab on the empty list executes and records the quest
		// command, and the click handler's second call finds it already last, so it only updates
		// the highlights.
		case Tabs.Quest:
			OpenQuestTab();
			OnJournalQuestsButtonClick();
			break;
		// Training goes through the click handler, so a locked training tab shows the
		// locked-content popup instead; other tab values open nothing here.
		case Tabs.Training:
			OnJournalTrainingsButtonClick();
			break;
		}

		SetTabType(Tabs.Quest);
	}

	public override void CloseWindow()
	{
		// Closing is refused while any container's layout tween is playing, so a close request
		// during a tab animation is dropped rather than queued.
		if (questContainer.layoutControll.tweenIsPlaying || friendsTypeContainer.layoutControll.tweenIsPlaying || trainingTypeContainer.layoutControl.tweenIsPlaying || puzzleTypeContainer.layoutControl.tweenIsPlaying)
		{
			return;
		}

		// A hidden window returns here, so repeated closes do nothing.
		if (!IsWindowVisible())
		{
			return;
		}

		base.CloseWindow();
		StopAllButtonsTweens();

		// All four containers get MoveTaskContent(false, -1), so whichever tab was open is moved
		// out.
		questContainer.layoutControll.MoveTaskContent(false, -1);
		friendsTypeContainer.layoutControll.MoveTaskContent(false, -1);
		trainingTypeContainer.layoutControl.MoveTaskContent(false, -1);
		puzzleTypeContainer.layoutControl.MoveTaskContent(false, -1);

		// The HUD comes back only when the GameUI window exists and no ActionManager action is
		// running.
		if (MonoSingleton<UIMainController>.Instance.HasWindow("GameUI")
			&& !MonoSingleton<ActionManager>.Instance.IsRunning)
		{
			UIGameWindow gameMenuWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
			if (gameMenuWindow != null)
			{
				gameMenuWindow.ShowHUD();
			}
		}
	}

	public void OpenQuestTab()
	{
		if (questJournal.isAnyQuestStarted)
		{
			return;
		}

		// Opening the quests tab clears the new-quest flag on the GameUI window.
		if (IsNewQuestReady)
		{
			IsNewQuestReady = false;
		}

		var quests = new CommandOpenQuests(questJournal, _backTab);
		// When a training-animal command is last, two UndoLastAddedCommand calls run, the first
		// with true, before the last command's ID is checked again.
		if (TabsCommandList.IsHaveCommands())
		{
			if (TabsCommandList.GetLastComand().ID.Equals("OpenTrainingAnimal"))
			{
				TabsCommandList.UndoLastAddedCommand(true);
				TabsCommandList.UndoLastAddedCommand(false);
			}

			// The quest command is only undone-over, recorded and executed when it is not already
			// last, so repeated clicks add nothing.
			if (!TabsCommandList.GetLastComand().ID.Equals(quests.ID))
			{
				TabsCommandList.UndoLastAddedCommand(false);
				TabsCommandList.Add(quests);
				quests.Execute();
				// The quest content is moved in at the end of the frame, after the command has
				// run, using the count of available quests.
				InvokeHelper.Invoke(() => {
					questContainer.layoutControll.MoveTaskContent(true, questContainer.avalibleQuestsCount);
				}, new WaitForEndOfFrame());
			}
		}
		else
		{
			// With an empty history the quest command is recorded and executed without a last-ID
			// check.
			TabsCommandList.UndoLastAddedCommand(false);
			TabsCommandList.Add(quests);
			quests.Execute();
			InvokeHelper.Invoke(() => {
				questContainer.layoutControll.MoveTaskContent(true, questContainer.avalibleQuestsCount);
			}, new WaitForEndOfFrame());
		}
	}
	public void OpenFriendsTab()
	{
		if (questJournal.isAnyQuestStarted)
		{
			return;
		}
		var commandFriends = new CommandOpenFriends(friendsTypeContainer, _backTab);

		// The last command is read without an emptiness check, so this expects OpenWindow to have
		// left a command in the history.
		if (TabsCommandList.GetLastComand().ID.Equals("OpenTrainingAnimal"))
		{
			TabsCommandList.UndoLastAddedCommand(true);
			TabsCommandList.UndoLastAddedCommand(false);
		}

		// Switches only when friends is not already last: the previous tab command is undone, then
		// friends is executed and recorded, and its content moves in at frame end.
		if (!TabsCommandList.GetLastComand().ID.Equals(commandFriends.ID))
		{
			TabsCommandList.UndoLastAddedCommand(false);
			commandFriends.Execute();
			TabsCommandList.Add(commandFriends);
			InvokeHelper.Invoke(() => {
				friendsTypeContainer.layoutControll.MoveTaskContent(true, -1);
			}, new WaitForEndOfFrame());
		}
	}

	public void OpenTrainingTab()
	{
		if (questJournal.isAnyQuestStarted)
		{
			return;
		}
		var commandTraining = new CommandOpenTraining(trainingTypeContainer, _backTab);
		if (TabsCommandList.IsHaveCommands())
		{
			if (!TabsCommandList.GetLastComand().ID.Equals(commandTraining.ID))
			{
				TabsCommandList.UndoLastAddedCommand(false);
				commandTraining.Execute();
				TabsCommandList.Add(commandTraining);
				InvokeHelper.Invoke(() => {
					trainingTypeContainer.layoutControl.MoveTaskContent(true, -1);
				}, new WaitForEndOfFrame());
			}
		}
		else
		{
			// With an empty history there is no recorded quest command to undo, so a fresh quest
			// command's Undo is run directly before training opens.
			var commandQuests = new CommandOpenQuests(questJournal, _backTab);

			commandQuests.Undo();

			TabsCommandList.UndoLastAddedCommand(false);
			commandTraining.Execute();
			TabsCommandList.Add(commandTraining);
			InvokeHelper.Invoke(() => {
				trainingTypeContainer.layoutControl.MoveTaskContent(true, -1);
			}, new WaitForEndOfFrame());
		}
	}

	public void OpenPuzzleTab()
	{
		if (questJournal.isAnyQuestStarted)
		{
			return;
		}
		var commandPuzzle = new CommandOpenPuzzle(puzzleTypeContainer, _backTab);
		// Same switching pattern as the friends tab, using the puzzle container.
		if (TabsCommandList.GetLastComand().ID.Equals("OpenTrainingAnimal"))
		{
			TabsCommandList.UndoLastAddedCommand(true);
			TabsCommandList.UndoLastAddedCommand(false);
		}
		if (!TabsCommandList.GetLastComand().ID.Equals(commandPuzzle.ID))
		{
			TabsCommandList.UndoLastAddedCommand(false);
			commandPuzzle.Execute();
			TabsCommandList.Add(commandPuzzle);
			InvokeHelper.Invoke(() => {
				puzzleTypeContainer.layoutControl.MoveTaskContent(true, -1);
			}, new WaitForEndOfFrame());
		}
	}

	public void OpenShopTab()
	{
		if (questJournal.isAnyQuestStarted)
		{
			return;
		}
		var commandShop = new CommandOpenShop(shopTypeContainer, _backTab);
		if (TabsCommandList.GetLastComand().ID.Equals("OpenTrainingAnimal"))
		{
			TabsCommandList.UndoLastAddedCommand(true);
			TabsCommandList.UndoLastAddedCommand(false);
		}
		if (!TabsCommandList.GetLastComand().ID.Equals(commandShop.ID))
		{
			// Unlike the other tabs, the shop switch moves no container content at frame end.
			TabsCommandList.UndoLastAddedCommand(false);
			commandShop.Execute();
			TabsCommandList.Add(commandShop);
		}
	}

	[Obsolete]
	public void OpenAnimalAreaTab()
	{
	}

	[Obsolete]
	public void OpenBusinessTab()
	{
	}

	public void OpenFirstAnimalTrainingTab()
	{
		trainingTypeContainer.OpenFirstAnimalTasksPanel();
	}

	/// <summary>
	/// Works as a back step: with a training-animal command on top it undoes only that one; with
	/// any other top command, or none, the window closes.
	/// </summary>
	public void OpenLastTab()
	{
		if (!TabsCommandList.IsHaveCommands())
		{
			CloseWindow();
			return;
		}

		if (!TabsCommandList.GetLastComand().ID.Equals("OpenTrainingAnimal"))
		{
			CloseWindow();
			return;
		}

		TabsCommandList.UndoLastAddedCommand(true);
	}

	void UpdateQuests()
	{
		questJournal.UpdateQuests();
	}

	/// <summary>
	/// The containers are always cleared but only refilled while the shop tab's own GameObject is
	/// active, after the shop controller rechecks item conditions.
	/// </summary>
	public void UpdateShop()
	{
		shopTypeContainer.shopItemsPanel.ClearContainers();

		if (_journalShopTab.gameObject.activeSelf)
		{
			MonoSingleton<Shop.ShopController>.Instance.CheckShopItemsConditions();
			shopTypeContainer.UpdateContainer();
		}
	}

	void UpdateTraining()
	{
		trainingTypeContainer.Init();
		MonoSingleton<Training.TrainingController>.Instance.CheckAnimalsConditions();
	}

	/// <summary>
	/// The tab opens first, then all highlights clear and this button lights up; the highlight
	/// moves even when a started quest blocked the switch.
	/// </summary>
	void OnJournalQuestsButtonClick()
	{
		OpenQuestTab();

		StopAllButtonsTweens();
		_journalQuestsTab.GetComponent<UIButtonHighlightTweenAnimation>().SetActiveTweens(true);
	}

	void OnJournalFriendsButtonClick()
	{
		OpenFriendsTab();

		StopAllButtonsTweens();
		_friendsTab.GetComponent<UIButtonHighlightTweenAnimation>().SetActiveTweens(true);
	}

	/// <summary>
	/// A locked training tab shows the locked-content popup with the training asset and returns
	/// before lives or highlights change.
	/// </summary>
	private void OnJournalTrainingsButtonClick()
	{
		if (!MonoSingleton<Training.TrainingController>.Instance.isAvailable)
		{
			UIContentLockedPopup popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIContentLockedPopup>("ContentLockedPopup");
			popup.InitAndOpen("Assets/SettingsBundles/ContentLockedData/TrainingLockedContent.asset");
			return;
		}
		// Current lives are set to standard lives before the training tab opens.
		MonoSingleton<GameController>.Instance.SetCurrentLives<StandardLives>();

		OpenTrainingTab();

		StopAllButtonsTweens();
		_trainingTab.GetComponent<UIButtonHighlightTweenAnimation>().SetActiveTweens(true);
	}
	
	/// <summary>
	/// Uses _isPuzzleEnabled as computed in OpenWindow, so it reflects the state when the window
	/// was last opened.
	/// </summary>
	private void OnPuzzleButtonClick()
	{
		if (!_isPuzzleEnabled)
		{
			UIContentLockedPopup popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIContentLockedPopup>("ContentLockedPopup");
			popup.InitAndOpen("Assets/SettingsBundles/ContentLockedData/PuzzleLockedContent.asset");
			return;
		}
		MonoSingleton<GameController>.Instance.SetCurrentLives<StandardLives>();

		OpenPuzzleTab();

		StopAllButtonsTweens();
		_puzzleTab.GetComponent<UIButtonHighlightTweenAnimation>().SetActiveTweens(true);
	}

	void StopAllButtonsTweens()
	{
		_journalQuestsTab.GetComponent<UIButtonHighlightTweenAnimation>().SetActiveTweens(false);
		_friendsTab.GetComponent<UIButtonHighlightTweenAnimation>().SetActiveTweens(false);
		_trainingTab.GetComponent<UIButtonHighlightTweenAnimation>().SetActiveTweens(false);
		_puzzleTab.GetComponent<UIButtonHighlightTweenAnimation>().SetActiveTweens(false);
	}

	public void SetTabType(Tabs tab)
	{
		tabType = tab;
	}

	/// <summary>
	/// Reads the completion state of the quest named in the training settings; a complete quest
	/// also turns training on and available in the controller, while an incomplete one switches
	/// nothing off.
	/// </summary>
	public bool CheckTrainingAvailable()
	{
		string questIDToUnlockTraining = MonoSingleton<Training.TrainingController>.Instance.settings.questIDToUnlockTraining;
		Quest questToUnlockTrainingWith = MonoSingleton<QuestSystem>.Instance.GetQuestByName(questIDToUnlockTraining);

		_isTrainingEnabled = questToUnlockTrainingWith.Status.Equals(Quest.State.Complete);

		if (_isTrainingEnabled)
		{
			MonoSingleton<Training.TrainingController>.Instance.isOn = true;
			MonoSingleton<Training.TrainingController>.Instance.isAvailable = true;
		}

		return _isTrainingEnabled;
	}
}
