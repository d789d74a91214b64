/*
 * Drives the journal list for the current day's quest pack and handles the actions that quest rows
 * forward to it. UpdateQuests gets the pack, passes it to the container, refreshes texts, adds,
 * removes and updates rows, and sets the daily progress bar. OnButtonComplete checks the max-quest
 * setting and the player's currencies, then spends the price. It then plays a row animation with
 * input blocked and starts the quest. isAnyQuestStarted is cleared in OnEnable and set by a row
 * when a start click is accepted.
 */
using System.Collections.Generic;
using Match3Engine;
using TMPro;
using UnityEngine;
using Quests = Assets.Scripts.Quests;

public class UIQuestJournal : MonoBehaviour
{
	public UIBaseJournalWindow parentWindow;

	public UIQuestsContainer questsContainer;

	public UIProgressBar dailyQuestProgress;

	public TMP_Text DayNumberText;

	public Match3Type type;

	public List<UIAdditionalMatch3Button> match3Buttons;

	private Quests.BaseQuestPack _lastPack;

	/// <summary>
	/// The quests-left count seen at the previous UpdateQuests call; zero means nothing is recorded
	/// yet.
	/// </summary>
	protected int _prevQuestsDifference;

	public UIWindowAnimation journalTweens;

	/// <summary>
	/// Shared by all rows, so only one quest start is accepted per showing of the journal.
	/// </summary>
	public bool isAnyQuestStarted;

	public Quests.BaseQuestPack LastPack => _lastPack;

	private void OnEnable()
	{
		// Clears the journal notifier and allows a quest start again each time the journal is
		// shown.
		MonoSingleton<GameController>.Instance.UINotificationController.RemoveNotifier(UINotificationNames.Names.JournalNode, string.Empty);
		isAnyQuestStarted = false;
	}

	public virtual void Init(UIBaseJournalWindow window)
	{
		parentWindow = window;
		questsContainer.Init(this);
	}

	/// <summary>
	/// Adds or removes OnPlayButtonClick on every match-3 button. Calls should alternate true and
	/// false, because two true calls add the handler twice.
	/// </summary>
	public virtual void SetActive(bool active)
	{
		foreach (UIAdditionalMatch3Button match3Button in match3Buttons)
		{
			if (active)
			{
				match3Button.OnClick += OnPlayButtonClick;
			}
			else
			{
				match3Button.OnClick -= OnPlayButtonClick;
			}
		}
	}

	public virtual void ClearAllQuests()
	{
		questsContainer.RemoveAllQuests();
	}

	public virtual void UpdateQuests()
	{
		Quests.BaseQuestPack currentPack = GetCurrentPack();
		questsContainer.SetQuestPack(currentPack);
		if (_lastPack != currentPack)
		{
			_lastPack = currentPack;
		}
		DayNumberText.text = Language.Get("Day." + _lastPack.GetTextId(), "Quests");
		// For example, 10 quests with 7 completed leaves 3.
		int questsLeft = currentPack.GetTotalQuestsCount() - currentPack.GetCompletedQuestsCount();
		bool avalableQuestTutorial = PreviosQuestCompleted(questsLeft);
		questsContainer.UpdateAllTexts();
		questsContainer.AddAvalailableQuests(avalableQuestTutorial);
		// Ads are checked only while the standard-lives limit is not reached.
		if (!MonoSingleton<GameController>.Instance.IsHeartsLimitReached<StandardLives>())
		{
			questsContainer.CheckForAvailableAds();
		}
		questsContainer.RemoveCompletedQuests();
		questsContainer.UpdateQuestsAvailability();
		// The selected index is the last completed quest, or 0 when none is completed. With one
		// quest left, the completed count shown is raised by one. For example, 10 total and 9
		// completed gives 10 completed and selected 8.
		int completedCount = currentPack.GetCompletedQuestsCount();
		int selectedValue = 0;
		if (completedCount > 0)
		{
			selectedValue = completedCount - 1;
		}
		int maxValue = currentPack.GetTotalQuestsCount();
		if (questsLeft == 1)
		{
			completedCount++;
		}
		dailyQuestProgress.SetData(maxValue, completedCount, selectedValue, avalableQuestTutorial, false);
	}

	/// <summary>
	/// The first call records the count and returns false. An unchanged count also returns false,
	/// and a changed count is recorded and returns true. For example, 3 then 3 gives false, then 2
	/// gives true. A stored 0 counts as unrecorded, so the call after it returns false.
	/// </summary>
	protected virtual bool PreviosQuestCompleted(int needQuests)
	{
		if (_prevQuestsDifference == 0)
		{
			_prevQuestsDifference = needQuests;
			return false;
		}
		if (_prevQuestsDifference == needQuests)
		{
			return false;
		}
		_prevQuestsDifference = needQuests;
		return true;
	}

	protected virtual Quests.BaseQuestPack GetCurrentPack()
	{
		Quests.QuestSystem instance = MonoSingleton<Quests.QuestSystem>.Instance;
		Quests.Chapter currentChapter = instance.GetCurrentChapter();
		return currentChapter.GetCurrentDay();
	}

	public virtual void OnButtonComplete(UIQuestElement element)
	{
		// The quest named by the maxQuest setting cannot start. A popup opens instead, and the
		// row's buttons are hidden.
		string maxQuest = ResourceManager.GetGameSettings().maxQuest;
		if (maxQuest == element.Quest.Id)
		{
			UIMaxMatch3LevelPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UIMaxMatch3LevelPopup>("MaxMatch3LevelPopup");
			window.blockType = UIMaxMatch3LevelPopup.BlockProgressType.Quest;
			window.OpenPopup(delegate
			{
			}, false);
			element.SetElementAsLastQuest();
			return;
		}
		// Every price currency is checked before anything is spent. Any shortfall closes the
		// journal and opens NotEnoughKeys for that currency.
		foreach (KeyValuePair<int, int> price in element.Quest.PriceCurrency)
		{
			SoftCurrencyType currencyType = (SoftCurrencyType)price.Key;
			int requiredAmount = price.Value;
			int currency = MonoSingleton<GameController>.Instance.GetCurrency(currencyType);
			if (requiredAmount > currency)
			{
				MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal").CloseWindow();
				UINotEnoughKeysWindow notEnoughWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UINotEnoughKeysWindow>("NotEnoughKeys");
				notEnoughWindow.currencyType = currencyType;
				notEnoughWindow.OpenWindow();
				return;
			}
		}
		MonoSingleton<Quests.QuestSystem>.Instance.SaveProgress();
		foreach (KeyValuePair<int, int> cost in element.Quest.PriceCurrency)
		{
			SoftCurrencyType soft = (SoftCurrencyType)cost.Key;
			int amount = cost.Value;
			// A failed subtraction ends the method. Amounts subtracted for earlier entries stay
			// subtracted, and the quest is not started.
			if (!MonoSingleton<GameController>.Instance.TrySubstractCurrency(amount, soft))
			{
				return;
			}
			KeyValuePair<int, string> productByCurrency = AnalyticsConstants.GetProductByCurrency(soft);
		}
		// A row that will hide plays the fly-and-select animation; any other row plays only the
		// flying currency. Both callbacks unblock input, start the quest and auto-close windows.
		if (element.ShouldHideQuestElement())
		{
			parentWindow.BlockInput();
			element.PlayStartQuestAnimation(delegate
			{
				parentWindow.UnlockInput();
				element.Quest.Start();
				MonoSingleton<UIMainController>.Instance.AutoCloseAllWindow();
			});
		}
		else
		{
			parentWindow.BlockInput();
			element.PlayFlyingCurrency(delegate
			{
				parentWindow.UnlockInput();
				element.Quest.Start();
				MonoSingleton<UIMainController>.Instance.AutoCloseAllWindow();
			});
		}
	}

	public virtual void OnSpeedUpButton(UIQuestElement element)
	{
		// When SkipTimer returns true, the row is refreshed and the journal closes. When it
		// returns false, the bank popup opens with the journal and speed_up arguments.
		bool skipped = element.Quest.SkipTimer();
		if (skipped)
		{
			element.UpdateElement();
			parentWindow.CloseWindow();
			return;
		}
		UIBankPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UIBankPopup>("BankPopup");
		window.OpenPopup("journal", "speed_up", "none", delegate
		{
		});
	}

	public virtual void OnButtonFinish(UIQuestElement element)
	{
		// All windows are auto-closed before the quest completes.
		MonoSingleton<UIMainController>.Instance.AutoCloseAllWindow();
		element.Quest.Complete();
	}

	public virtual void OnPlayButtonClick()
	{
		parentWindow.CloseWindow();
	}
}
