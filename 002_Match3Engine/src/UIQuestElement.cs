/*
 * Displays one quest of a quest group as a journal row. SetQuestGroup stores the group, and
 * UpdateCurrentQuest swaps in the group's available quest, with SetQuest rebuilding the icon,
 * title, price items and stage slider. UpdateButtons then sets the controls by quest status and
 * starts a timer updater while a building quest's timer runs. Button clicks go to ParentWindow,
 * which calls back into the start, flying-currency and close animations. Each of these builds a
 * DOTween sequence kept in a field, so OnDestroy can kill it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Quests = Assets.Scripts.Quests;

public class UIQuestElement : MonoBehaviour, IPoolableObject
{
	public Image questImage;

	public TMP_Text questTitle;

	public Button ButtonComplete;

	public GameObject goCompleteButton;

	public TMP_Text questButtonTextElement;

	public GameObject goFinishButton;

	public GameObject goFinishUsingCoinsButton;

	public TMP_Text finishUsingCoinsButtonTextElement;

	public GameObject goTimer;

	public TMP_Text timerTextElement;

	public UIUpdater timerUpdater;

	public GameObject goStages;

	public Slider stagesSlider;

	public TMP_Text stagesTextElement;

	public Transform checkMark;

	public Transform buttonPanel;

	public Transform checkMarkTarget;

	public Transform KeyIcon;

	public Transform FlyingKey;

	public Transform[] KeyWaypoints;

	public Transform[] CheckMarkWaypoints;

	public GameObject goFinishZeroQuest;

	public UICurrencyItem finishCoinsButton;

	public UICurrencyItem templateSimpleButton;

	/// <summary>
	/// Price of the current quest, currency id to amount. It is assigned only in SetQuest, so
	/// UpdateButtons and FlyCurrencyAnimConstruct need SetQuest to have run first.
	/// </summary>
	private Dictionary<int, int> _currencys;

	/// <summary>
	/// Price items keyed by currency id. Each is cloned from templateSimpleButton the first time
	/// its currency appears and reused when the quest changes.
	/// </summary>
	private Dictionary<int, UICurrencyItem> _uiCurrencys = new Dictionary<int, UICurrencyItem>();

	private Quests.QuestGroup _questGroup;

	private UIQuestJournalWindow _journal;

	/// <summary>
	/// Set on the first accepted complete click, so later clicks on this row do nothing.
	/// </summary>
	private bool _alreadyStarted;

	private Sequence _startQuestAnim;

	private Sequence _completeAnim;

	/// <summary>
	/// Three-point path buffer refilled on each pass of FlyCurrencyAnimConstruct: the source icon,
	/// the first key waypoint, then the target price icon.
	/// </summary>
	private Vector3[] _cashedPath = new Vector3[3];

	public UIQuestJournal ParentWindow { get; set; }

	public Quests.Quest Quest { get; protected set; }

	public bool AlreadyStarted
	{
		get
		{
			return _alreadyStarted;
		}
		set
		{
			_alreadyStarted = value;
		}
	}

	public void SetQuestGroup(Quests.QuestGroup questGroup)
	{
		_questGroup = questGroup;
		UpdateCurrentQuest();
	}

	public Quests.QuestGroup GetQuestGroup()
	{
		return _questGroup;
	}

	/// <summary>
	/// SetQuest runs only when the group returns a different quest object, so the icon and price
	/// items are rebuilt only on a change. Buttons and title refresh on every call.
	/// </summary>
	public void UpdateCurrentQuest()
	{
		Quests.Quest avalailableQuest = _questGroup.GetAvalailableQuest();
		if (Quest != avalailableQuest)
		{
			SetQuest(avalailableQuest);
		}
		UpdateElement();
	}

	public void OnButtonCompleteClick()
	{
		// A click is accepted only when no quest in the journal has started, the container layout
		// tween is not playing and this row has not started. Both flags are set before
		// OnButtonComplete, so a second click during the animation is ignored.
		if (!ParentWindow.isAnyQuestStarted && !ParentWindow.questsContainer.layoutControll.tweenIsPlaying && !_alreadyStarted)
		{
			_alreadyStarted = true;
			ParentWindow.isAnyQuestStarted = true;
			ParentWindow.OnButtonComplete(this);
			UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
			if (window != null)
			{
				window.newQuestReady = true;
			}
		}
	}

	public void OnSpeedUpButtonClick()
	{
		ParentWindow.OnSpeedUpButton(this);
	}

	public void OnButtonFinishClick()
	{
		ParentWindow.OnButtonFinish(this);
	}

	public void UpdateElement()
	{
		UpdateButtons();
		UpdateTexts();
	}

	public void UpdateTexts()
	{
		if (Quest != null)
		{
			// The title is looked up in the Quests localization table under "<Id>.Title"; for
			// example, quest id q5 uses the key q5.Title.
			questTitle.text = Language.Get(string.Format("{0}.Title", Quest.Id), "Quests");
		}
	}

	/// <summary>
	/// Timed quests, with DurationTotal above zero, never hide. Otherwise the row hides when at
	/// most one quest of the group is uncompleted. With 5 quests and 4 completed, 4 &lt; 4 is
	/// false, so it returns true. With 3 completed, 3 &lt; 4 is true, so it returns false.
	/// </summary>
	public bool ShouldHideQuestElement()
	{
		if (Quest.DurationTotal > 0)
		{
			return false;
		}
		int guestsCount = _questGroup.GetGuestsCount();
		int completedGuestsCount = _questGroup.GetCompletedGuestsCount();
		if (completedGuestsCount < guestsCount - 1)
		{
			return false;
		}
		return true;
	}

	private void SetQuest(Quests.Quest quest)
	{
		Quest = quest;
		base.gameObject.name = quest.Id;
		// The icon is loaded from the commonresources bundle. The image is disabled when no sprite
		// is returned.
		Sprite resourceAsset = MonoSingleton<AssetBundlesLoader>.Instance.GetResourceAsset<Sprite>("commonresources", "UI/QuestIcons", quest.GetQuestIconName(), "png", true);
		questImage.sprite = resourceAsset;
		questImage.enabled = resourceAsset != null;
		UpdateTexts();
		_currencys = quest.PriceCurrency;
		// Each price entry reuses its cached item or clones a new one, then resets its scale,
		// shows it and sets its type and amount.
		foreach (KeyValuePair<int, int> currency in _currencys)
		{
			UICurrencyItem value;
			if (_uiCurrencys.ContainsKey(currency.Key))
			{
				value = _uiCurrencys[currency.Key];
			}
			else
			{
				value = this.InstantiateClone(templateSimpleButton);
				_uiCurrencys.Add(currency.Key, value);
			}
			value.transform.localScale = Vector3.one;
			value.gameObject.SetActive(true);
			value.SetType((SoftCurrencyType)currency.Key);
			value.SetText(currency.Value.ToString());
		}
		UpdateStages();
	}

	private void UpdateButtons()
	{
		// Statuses other than Available and Building leave the controls as they are.
		switch (Quest.Status)
		{
		case Quests.Quest.State.Available:
		{
			foreach (KeyValuePair<int, int> currency in _currencys)
			{
				_uiCurrencys[currency.Key].SetType((SoftCurrencyType)currency.Key);
				_uiCurrencys[currency.Key].SetText(currency.Value.ToString());
			}
			// A quest with an empty price shows goFinishZeroQuest.
			if (_currencys.Count == 0)
			{
				goFinishZeroQuest.SetActive(true);
			}
			else
			{
				goFinishZeroQuest.SetActive(false);
			}
			goTimer.SetActive(IsQuestWithTimer());
			// While Available, the timer text shows the full duration, not the remaining time.
			timerTextElement.text = TextUtils.SecondsToText(GetQuestFullTime());
			break;
		}
		case Quests.Quest.State.Building:
		{
			// A building quest hides every price item. While its timer runs, the coin-finish
			// button and timer are shown and UpdateTimer is registered. Otherwise the zero-price
			// finish control is shown.
			foreach (KeyValuePair<int, UICurrencyItem> uiCurrency in _uiCurrencys)
			{
				uiCurrency.Value.gameObject.SetActive(false);
			}
			bool inProgress = IsQuestInProgress();
			goFinishZeroQuest.SetActive(!inProgress);
			finishCoinsButton.gameObject.SetActive(inProgress);
			goTimer.SetActive(inProgress);
			if (inProgress)
			{
				timerUpdater.StartUpdater(UpdateTimer);
			}
			break;
		}
		}
	}

	private void UpdateStages()
	{
		// The slider and text are set only for groups with several quests, and single-quest groups
		// leave them untouched. For example, 2 completed of 5 sets the slider to 2 with max 5 and
		// the text to "2 / 5".
		bool hasStages = !_questGroup.IsSingleQuestGroup();
		if (hasStages)
		{
			int completedGuestsCount = _questGroup.GetCompletedGuestsCount();
			int guestsCount = _questGroup.GetGuestsCount();
			stagesSlider.gameObject.SetActive(true);
			stagesSlider.maxValue = guestsCount;
			stagesSlider.value = completedGuestsCount;
			stagesTextElement.text = $"{completedGuestsCount} / {guestsCount}";
		}
	}

	private bool IsQuestWithTimer()
	{
		return Quest.Duration > 0;
	}

	private bool IsQuestInProgress()
	{
		return Quest.TimerActive;
	}

	private int GetQuestFullTime()
	{
		return Quest.Duration;
	}

	private int GetSecondsLeft()
	{
		return Quest.GetRemainingTime();
	}

	private int GetSkipPrice()
	{
		return Quest.GetSkipPrice();
	}

	/// <summary>
	/// Once the timer stops, this falls back to UpdateElement so the Building controls switch to
	/// their finished layout. Otherwise it refreshes the remaining time and the current skip price.
	/// </summary>
	private void UpdateTimer()
	{
		if (!IsQuestInProgress())
		{
			UpdateElement();
			return;
		}
		int secondsLeft = GetSecondsLeft();
		string text = TextUtils.SecondsToText(secondsLeft);
		timerTextElement.text = text;
		int skipPrice = GetSkipPrice();
		finishUsingCoinsButtonTextElement.text = skipPrice.ToString();
	}

	public void PlaySpawnAnimation()
	{
		// The row starts at scale zero for the "spawn" tween. A DOTweenAnimation with id "spawn"
		// must exist on this object, or spawnAnimation is null.
		base.transform.localScale = Vector3.zero;
		DOTweenAnimation spawnAnimation = (from o in GetComponents<DOTweenAnimation>()
			where o.id == "spawn"
			select o).FirstOrDefault();
		spawnAnimation.tween.Play<Tween>();
		MonoSingleton<AudioManager>.Instance.PlayDefaultUISound("ui_task");
	}

	/// <summary>
	/// Sequence order: the flying currency tweens first, then the button panel's "select" tween,
	/// then callback runs.
	/// </summary>
	public void PlayStartQuestAnimation(Action callback)
	{
		_startQuestAnim = DOTween.Sequence();
		FlyCurrencyAnimConstruct(ref _startQuestAnim);
		DOTweenAnimation selectAnimation = (from o in buttonPanel.GetComponents<DOTweenAnimation>()
			where o.id == "select"
			select o).FirstOrDefault();
		_startQuestAnim.Append(selectAnimation.tween);
		_startQuestAnim.OnComplete(delegate
		{
			callback();
		});
		_startQuestAnim.Play();
		MonoSingleton<AudioManager>.Instance.PlayDefaultUISound("ui_task_get");
	}

	/// <summary>
	/// Same as PlayStartQuestAnimation without the select tween. Both write _startQuestAnim, so
	/// OnDestroy kills whichever was built last.
	/// </summary>
	public void PlayFlyingCurrency(Action callback)
	{
		_startQuestAnim = DOTween.Sequence();
		FlyCurrencyAnimConstruct(ref _startQuestAnim);
		_startQuestAnim.OnComplete(delegate
		{
			callback();
		});
		_startQuestAnim.Play();
	}

	/// <summary>
	/// For each price currency, the game UI's currency icon is cloned and flown along a Catmull-Rom
	/// path to this row's price icon in 0.5 s, while it resizes to that icon's size. Path tweens
	/// are appended, so the currencies fly one after another, and each size tween is joined to its
	/// own path tween. This needs the GameUI window and at least one entry in KeyWaypoints.
	/// </summary>
	public void FlyCurrencyAnimConstruct(ref Sequence sequence)
	{
		UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
		foreach (KeyValuePair<int, int> currency in _currencys)
		{
			SoftCurrencyType key = (SoftCurrencyType)currency.Key;
			Image icon = window.currencyController.GetCurrencyItem(key).GetIcon();
			UICurrencyItem currencyItem = _uiCurrencys[currency.Key];
			Image cloneIcon = this.InstantiateClone(icon);
			// The clone is reparented to the journal window's transform, outside this row's
			// hierarchy.
			cloneIcon.transform.SetParent(ParentWindow.parentWindow.transform);
			_cashedPath[0] = icon.transform.position;
			_cashedPath[1] = KeyWaypoints[0].position;
			_cashedPath[2] = currencyItem.GetIconTransform().position;
			// Each clone kills its tweens and destroys itself when its path finishes.
			Tween pathTween = cloneIcon.transform.DOPath(_cashedPath, 0.5f, PathType.CatmullRom, PathMode.Full3D).OnComplete(delegate
			{
				DOTween.Kill(cloneIcon);
				GameObject cloneObject = cloneIcon.gameObject;
				UnityEngine.Object.DestroyImmediate(cloneObject);
			});
			Tween sizeTween = cloneIcon.rectTransform.DOSizeDelta(currencyItem.GetIcon().rectTransform.sizeDelta, 0.5f);
			sequence.Append(pathTween);
			sequence.Join(sizeTween);
		}
	}

	/// <summary>
	/// Hides the button panel; OnEnable shows it again.
	/// </summary>
	public void SetElementAsLastQuest()
	{
		buttonPanel.gameObject.SetActive(false);
	}

	/// <summary>
	/// Plays the "close" tween after a 0.25 s delay while the journal input is blocked. On
	/// completion it realigns the parent UILayoutControl, destroys this object and unblocks input.
	/// </summary>
	public void DestroyItem()
	{
		ParentWindow.parentWindow.BlockInput();
		UpdateStages();
		base.transform.localScale = Vector3.one;
		buttonPanel.localScale = Vector3.one;
		buttonPanel.gameObject.SetActive(false);
		DOTweenAnimation closeAnimation = (from o in GetComponents<DOTweenAnimation>()
			where o.id == "close"
			select o).FirstOrDefault();
		_completeAnim = DOTween.Sequence();
		_completeAnim.Append(closeAnimation.tween);
		_completeAnim.OnComplete(delegate
		{
			base.gameObject.GetComponentInParent<UILayoutControl>().AlignTask(false);
			UnityEngine.Object.Destroy(base.gameObject);
			ParentWindow.parentWindow.UnlockInput();
		});
		_completeAnim.Play().SetDelay(0.25f);
		MonoSingleton<AudioManager>.Instance.PlayDefaultUISound("ui_task");
	}

	private void OnDestroy()
	{
		// Kills any sequence still running, so its OnComplete callback does not run after this
		// object is gone.
		_startQuestAnim.Kill();
		_completeAnim.Kill();
	}

	/// <summary>
	/// Empty IPoolableObject hooks; no state is reset for pooling.
	/// </summary>
	public void Reset()
	{
	}

	/// <summary>
	/// Makes the button panel visible again each time the row is enabled, undoing
	/// SetElementAsLastQuest and DestroyItem.
	/// </summary>
	private void OnEnable()
	{
		buttonPanel.gameObject.SetActive(true);
	}

	public void InitPool()
	{
	}
}
