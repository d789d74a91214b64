/*
 * Builds one task per configured puzzle and shows each as a pooled button whose click starts the
 * puzzle's action or the puzzle itself. Init must succeed before OpenTasksPanel, since the panel
 * reads the task list that Init builds. Init does nothing when no PuzzleController exists.
 */
using System.Collections.Generic;
using Puzzle;
using UnityEngine;
using UnityEngine.Events;

public class UIPuzzleContainer : MonoBehaviour
{
	public GameObject tasksPanel;
	public GameObject puzzleTaskBtnTemplate;
	public RectTransform taskBtnsParent;
	
	private List<GameObject> _puzzleTaskBtnsPool;
	private List<Task> _tasks;

	public UILayoutControl layoutControl;
	
	public void Init()
	{
		if (PuzzleController.Instance == null)
		{
			return;
		}
		
		Initialize();
	}

	private void Initialize()
	{
		PuzzleSettings settings = PuzzleController.Instance.settings;

		_tasks = new List<Task>();

		foreach (var puzzle in settings.puzzles)
		{
			var task = new Task();
			// Every condition is updated even after one fails, and a single false state makes the
			// task unavailable; for example, conditions true, false, true give available false.
			bool available = true;
				
			for (int i = 0; i < puzzle.conditions.Count; i++)
			{
				var cond = puzzle.conditions[i];
				cond.Update();
				if (!cond.GetState())
				{
					available = false;
				}
			}

			task.available = available;
			task.icon = puzzle.icon;
			task.goalTasksComplete = puzzle.upgrade.upgrade.progress;
			task.currentTasksComplete = puzzle.upgrade.upgrade.currentProgress;
			task.puzzleData = puzzle;
			
			_tasks.Add(task);
		}
	}

	public void OpenTasksPanel()
	{
		if (_puzzleTaskBtnsPool == null)
			_puzzleTaskBtnsPool = new List<GameObject>();

		// All pooled buttons are hidden first, so GetGameObjectElement reuses them in pool order
		// before it instantiates new ones.
		foreach (var task in _puzzleTaskBtnsPool)
		{
			task.SetActive(false);
		}

		foreach (var task in _tasks)
		{
			var taskBtn = GetGameObjectElement();
			taskBtn.SetActive(true);
			var taskElement = taskBtn.GetComponent<UIPuzzleTaskElement>();
			taskElement.Init(task);
			
			// Listeners are cleared because a reused button would otherwise also fire handlers
			// left from earlier tasks.
			taskElement.collectItemBtn.onClick.RemoveAllListeners();
			taskElement.collectItemBtn.onClick.AddListener(() => TaskOnClick(task));
			taskElement.additionalCollectBtn.onClick.RemoveAllListeners();
			taskElement.additionalCollectBtn.onClick.AddListener(() => TaskOnClick(task));
		}

		tasksPanel.SetActive(true);
		// Resets the horizontal offset so the list starts at its left edge while keeping the
		// vertical position.
		taskBtnsParent.anchoredPosition = new Vector2(0, taskBtnsParent.anchoredPosition.y);
	}

	public void TaskOnClick(Task task)
	{
		if (task.currentTasksComplete < task.goalTasksComplete)
		{
			task.puzzleData.PlayAction();
		}
		else
		{
			// With the goal reached, the puzzle is replayed only while its cutscene is unfinished,
			// unless test mode is on.
			if (task.puzzleData.cutsceneState != CutsceneState.Finished || PuzzleController.Instance.settings.testModeEnabled)
			{
				task.puzzleData.PlayPuzzle();
			}
		}

		UIQuestJournalWindow.TabsCommandList.UndoAllCommands();
	}
	
	public RectTransform GetFirstTask()
	{
		return taskBtnsParent.GetChild(0) as RectTransform;
	}

	private GameObject GetGameObjectElement()
	{
		GameObject element = null;
		foreach (var item in _puzzleTaskBtnsPool)
		{
			if (!item.activeSelf)
			{
				element = item;
				break;
			}
		}
		if (element == null)
		{
			element = Instantiate(puzzleTaskBtnTemplate, taskBtnsParent, false);
			_puzzleTaskBtnsPool.Add(element);
		}

		return element;
	}

	public class Task
	{
		public bool available;
		public Sprite icon;
		public int goalTasksComplete;
		public int currentTasksComplete;
		public UIAnimalSchoolTaskElement element;
		public PuzzleItemData puzzleData;
		public int sortingIndex;
	}
}
