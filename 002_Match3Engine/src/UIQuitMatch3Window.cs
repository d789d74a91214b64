/*
 * Quit-confirmation window for a match-3 level. Opening it shows the lives text and icon and
 * subscribes to infinite-lives changes; closing it destroys the task rows that SetData added and
 * unsubscribes. Play resumes the session. Close counts a failure and hands the decision to
 * try-again handlers, whose Exit callback ends the session, takes a heart, and then either reopens
 * the task window for a retry or quits the level.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Match3Engine;
using Match3Engine.Core.EventSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIQuitMatch3Window : UIBaseWindow
{
	private const string LIVES_TEXT = "TryLevelAgainWindow.Description";

	private const string LIVES_INFINITY_TEXT = "Hearts.TextInfinity";

	public GameObject TaskItemTemplate;

	public Transform TaskItemsContainer;

	public TMP_Text LevelNum;

	public TMP_Text livesDescription;

	public GameObject livesIcon;

	public GameObject infinityLivesIcon;

	public Image livesIconView;

	public UIUpdater timerUpdater;

	[SerializeField]
	private UICharacterController characterAnimController;

	public override void OpenWindow()
	{
		base.OpenWindow();
		OnInfinityLivesChanged(MonoSingleton<GameController>.Instance.IsInfiniteLives);
		MonoSingleton<GameController>.Instance.OnIsInfiniteLivesChange += OnInfinityLivesChanged;
		// The character animation is hidden while the window is open and shown again in
		// CloseWindow.
		characterAnimController.OpenCloseProcess(show: false);
	}

	public override void CloseWindow()
	{
		foreach (Transform item in TaskItemsContainer)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
		MonoSingleton<GameController>.Instance.OnIsInfiniteLivesChange -= OnInfinityLivesChanged;
		base.CloseWindow();
		characterAnimController.OpenCloseProcess(show: true);
	}

	/// <summary>
	/// With infinite lives, the updater refills the description with the remaining time on each
	/// tick. Otherwise the updater stops and static text is shown.
	/// </summary>
	public void OnInfinityLivesChanged(bool isInfinityLives)
	{
		if (isInfinityLives)
		{
			timerUpdater.StopUpdater();
			livesDescription.text = string.Format(Language.Get(LIVES_INFINITY_TEXT, "Facebook"), GetInfinityLivesTimeLeftString());
			timerUpdater.StartUpdater(delegate
			{
				livesDescription.text = string.Format(Language.Get(LIVES_INFINITY_TEXT, "Facebook"), GetInfinityLivesTimeLeftString());
			}, 0f);
		}
		else
		{
			timerUpdater.StopUpdater();
			livesDescription.text = Language.Get(LIVES_TEXT, "Facebook");
		}
		livesIconView.sprite = MonoSingleton<GameController>.Instance.GetLoseLifeSprite();
		livesIcon.SetActive(!isInfinityLives);
		infinityLivesIcon.SetActive(isInfinityLives);
	}

	private string GetInfinityLivesTimeLeftString()
	{
		return GetTimeFormat(MonoSingleton<GameController>.Instance.GetInfinityLivesTimeLeft<StandardLives>());
	}

	/// <summary>
	/// Hours appear only when nonzero, so 75 seconds gives 01:15 and 3725 gives 01:02:05.
	/// TimeSpan.Hours wraps at 24, so whole days are dropped.
	/// </summary>
	private string GetTimeFormat(int seconds)
	{
		TimeSpan timeSpan = new TimeSpan(0, 0, seconds);
		if (timeSpan.Hours == 0)
		{
			return $"{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
		}
		return $"{timeSpan.Hours:00}:{timeSpan.Minutes:00}:{timeSpan.Seconds:00}";
	}

	public void ButtonPlayAction()
	{
		// Nothing happens without a GameController instance.
		if (MonoSingleton<GameController>.HasInstance)
		{
			MonoSingleton<SessionAssistant>.Instance.ContinueSession();
			CloseWindow();
		}
	}

	public void SetData(List<CollectingTask> collectingData)
	{
		foreach (CollectingTask task in collectingData)
		{
			GameObject taskItem = UnityEngine.Object.Instantiate(TaskItemTemplate, TaskItemsContainer, worldPositionStays: false);
			UICollectTaskInfo taskInfo = taskItem.GetComponent<UICollectTaskInfo>();
			taskInfo.SetIcon(task.TargetId);
			taskInfo.SetData(task.Collected, task.Need);
			taskInfo.parentWindow = this;
			taskInfo.SubscribeForBaseEvents();
		}
	}

	public void ButtonCloseAction()
	{
		// Ignored unless the window is visible.
		if (!IsWindowVisible())
		{
			return;
		}
		int fails = MonoSingleton<GameController>.Instance.GetMatch3Fails(LevelLoadController.LevelKey, LevelLoadController.Match3Type);
		// The fail count is raised before any handler decides, so it grows even if the player does
		// not leave.
		MonoSingleton<GameController>.Instance.SetMatch3Fails(LevelLoadController.LevelKey, LevelLoadController.Match3Type, ++fails);
		// Handlers that pass CanShow receive Exit and ForceExit as callbacks along with this
		// window.
		EventManager.NotifyResponsibilityQueue<ITryAgainHandler>((ITryAgainHandler x) => x.CanShow(), delegate(ITryAgainHandler x)
		{
			x.Exit(delegate
			{
				Exit();
			}, delegate
			{
				ForceExit();
			}, this);
		}, true);
	}

	private void Exit()
	{
		CloseWindow();
		MonoSingleton<SessionAssistant>.Instance.logic.TrackLevelFailed(true);
		MonoSingleton<SessionAssistant>.Instance.EndSession();
		MonoSingleton<GameController>.Instance.TrySubstractHeart();
		MonoSingleton<GameController>.Instance.Match3LevelStarted(started: false);
		// If a restart popup is allowed, the task window reopens in try-again mode. Otherwise the
		// no-lives offer check runs before the level is quit.
		if (MonoSingleton<SessionAssistant>.Instance.CanShowRestartLevelPopup())
		{
			UIMatch3TaskWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIMatch3TaskWindow>("TasksForLevel");
			window.SetTryLevelAgain(isTry: true);
			window.OpenWindow();
		}
		else
		{
			CheckForNoLivesSpecialOffer();
			MonoSingleton<GameController>.Instance.QuitMatch3Level();
		}
	}

	private void ForceExit()
	{
	}

	public override void TryCloseWindowByEscapeButton()
	{
		// Escape resumes play instead of quitting, and only once the window is fully open.
		if (IsWindowCompletelyOpen())
		{
			ButtonPlayAction();
		}
	}

	private void CheckForNoLivesSpecialOffer()
	{
		if (MonoSingleton<GameController>.Instance.GetLivesAmount() <= 0 && !MonoSingleton<GameController>.Instance.IsAnyBoosterExists())
		{
			// The offer waits for the garden to load. The handler is added on each qualifying exit
			// and is not removed here.
			MonoSingleton<GameController>.Instance.OnGardenLoaded += ShowNoLivesSpecialOffer;
		}
	}

	private void ShowNoLivesSpecialOffer()
	{
		MonoSingleton<GameController>.Instance.SpecialOffers.ShowRandomSpecialOffer(SpecialOfferLocation.NoLives);
	}
}
