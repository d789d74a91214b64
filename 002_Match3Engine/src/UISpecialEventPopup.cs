/*
 * Popup for a special event that fills a Match3 start button, a countdown timer, a level progress
 * bar, and a title and description chosen by condition. Init must run before opening: OpenWindow
 * does nothing until init is set, and later Init calls are ignored. Opening refreshes progress,
 * may apply one reward, subscribes the start button, applies eventPopupCondition and hides the
 * main HUD. Closing invokes _callback, unsubscribes the button and shows the HUD again.
 */
using System;
using UnityEngine;
using TMPro;

public class UISpecialEventPopup : UIPopupWindow {

	#region UIElements

	[Header("UISpecialEventPopup")]
	public UIAdditionalMatch3Button match3Button;
	public TMP_Text timerTextElement;
	public UIUpdater timerUpdater;
	public UIProgress progressBar;
	public TMP_Text titleText;
	public TMP_Text descriptionText;

    #endregion

    protected SpecialEventItem m_SpecialEvent;
	protected HolidayEventPart holidayMainPart;
	protected RewardPart m_RewardPart;
    #region Init

    /// <summary>
    /// Makes Init bind the event and its parts once, and also gates OpenWindow.
    /// </summary>
    protected bool init;
	public void Init(SpecialEventItem specialEvent) {
		if(init) {
			return;
		}
		m_SpecialEvent = specialEvent;
		holidayMainPart = m_SpecialEvent.GetPart<HolidayEventPart>();
		m_RewardPart = m_SpecialEvent.GetPart<RewardPart>();
		init = true;
		OnInit(specialEvent);
	}

	protected virtual void OnInit(SpecialEventItem specialEvent) {
		InitElements();
	}

	public virtual void InitElements() {
		// Configures the button to launch the holiday part's Match3 data by type and key.
		if (match3Button != null && holidayMainPart != null) {
			match3Button.type = holidayMainPart.match3Data.type;
			match3Button.key = holidayMainPart.match3Data.key;
		}
		if (timerTextElement != null) {
			// Only timed events show the timer text and start updating it.
			if (m_SpecialEvent.IsTimedEvent()) {
				timerTextElement.gameObject.SetActive(true);
				StartTimer();
			} else {
				timerTextElement.gameObject.SetActive(false);
			}
		}
	}

    /// <summary>
    /// Set by OpenEventPopupNode before opening and compared against the constants below. Any other
    /// value, including empty, falls to the start texts.
    /// </summary>
    public string eventPopupCondition = string.Empty;

    public const string startCondotion = "START";
    public const string finishedCondotion = "FINISHED";
    public const string adviceCondotion = "ADVICE";
    public const string failedCondotion = "FAILED";

    public virtual void SetupPopupCondition(string conditionID = "")
    {
        // An empty argument keeps the current condition, so OpenWindow's empty argument applies
        // whatever was set beforehand.
        eventPopupCondition = !string.IsNullOrEmpty(conditionID) ? conditionID : eventPopupCondition;

        switch (eventPopupCondition)
        {
            case finishedCondotion:
                // Keys are built from the event id. For example, id Foo reads Foo.Finished.Title
                // and Foo.Finished.Text from the Events sheet.
                titleText.text = Language.Get(m_SpecialEvent.id + ".Finished.Title", "Events");
                descriptionText.text = Language.Get(m_SpecialEvent.id + ".Finished.Text", "Events");
                // The finished and failed states hide the start button and stop and hide the
                // timer, while advice keeps both.
                match3Button.gameObject.SetActive(false);
                timerUpdater.StopUpdater();
                timerUpdater.gameObject.SetActive(false);
                break;
            case adviceCondotion:
                titleText.text = Language.Get(m_SpecialEvent.id + ".Advice.Title", "Events");
                descriptionText.text = Language.Get(m_SpecialEvent.id + ".Advice.Text", "Events");
                break;
            case failedCondotion:
                titleText.text = Language.Get(m_SpecialEvent.id + ".Failed.Title", "Events");
                descriptionText.text = Language.Get(m_SpecialEvent.id + ".Failed.Text", "Events");
                match3Button.gameObject.SetActive(false);
                timerUpdater.StopUpdater();
                timerUpdater.gameObject.SetActive(false);
                break;
            default:
                if (titleText != null)
                {
                    titleText.text = Language.Get(m_SpecialEvent.id + ".Start.Title", "Events");
                }
                if (descriptionText != null)
                {
                    descriptionText.text = Language.Get(m_SpecialEvent.id + ".Start.Text", "Events");
                }
                break;
        }
    }

    #endregion

    #region UpdateElements

    public virtual void UpdateElements() {
		CheckHoliday();
	}

    protected virtual void CheckHoliday()
    {
        if (holidayMainPart != null)
        {
            // The controller's level for this key and type is reduced by one, so a returned 4
            // gives currentLevel 3.
            int currentLevel = MonoSingleton<GameController>.Instance.GetMatch3Level(holidayMainPart.match3Data.key, holidayMainPart.match3Data.type) - 1;
            if (progressBar)
            {
                // The previous CurrentLevel is passed here before it is overwritten below.
                progressBar.SetData(
                    holidayMainPart.match3Data.level,
                    currentLevel,
                    holidayMainPart.GetHolidayEventItem().CurrentLevel
                );
            }

            int poolIndex;
            if (m_RewardPart != null)
            {
                // At most one reward is applied per refresh: the first entry, in list order, whose
                // level is at most currentLevel and that has not been received.
                poolIndex = m_RewardPart.rewards.FindIndex(x => x.level <= currentLevel && !x.Received);
                if (poolIndex != -1)
                {
                    ReceivReward(poolIndex);
                }
            }

            holidayMainPart.GetHolidayEventItem().CurrentLevel = currentLevel;

            // Counts as finished when currentLevel + 1 reaches match3Data.level. For example,
            // level 5 with currentLevel 4 hides the start button.
            bool finished = currentLevel + 1 >= holidayMainPart.match3Data.level;
            match3Button.gameObject.SetActive(!finished);
        }
    }

    protected virtual void StartTimer() {
		if (timerUpdater == null) {
			timerUpdater = timerTextElement.GetComponent<UIUpdater>();
		}
		timerUpdater.StopUpdater();
		timerUpdater.StartUpdater(UpdateTimerText, 0.5f);
	}

	protected virtual void UpdateTimerText() {
		int secondsLeft = GetSecondsLeft();
		// Negative remaining time is clamped to zero, so the display stops at zero.
		secondsLeft = secondsLeft >= 0 ? secondsLeft : 0;

		if (secondsLeft >= 0) {
			TimeSpan t = new TimeSpan(0, 0, secondsLeft);
			int curDays = t.Days;
			int curHours = t.Hours;
			// Shows the two largest units. For example, 90061 seconds uses the days format with
			// (1, 1), 3725 seconds uses the hours format with (1, 2), and 125 seconds uses the
			// minutes format with (2, 5).
			if (curDays != 0) {
				string text = Language.Get("TimerFormat.Days", "Common");
				timerTextElement.text = string.Format(text, curDays, curHours);
			} else if (curHours != 0) {
				string text = Language.Get("TimerFormat.Hours", "Common");
				timerTextElement.text = string.Format(text, curHours, t.Minutes);
			} else {
				string text = Language.Get("TimerFormat.Minutes", "Common");
				timerTextElement.text = string.Format(text, t.Minutes, t.Seconds);
			}
            // Passes the clamped seconds on each tick to OnSecondsLeftCheck, which subclasses can
            // set.
            EventHelper.SafeCall(OnSecondsLeftCheck, secondsLeft);
		}
	}

	protected virtual int GetSecondsLeft() {
		return m_SpecialEvent.GetSecondsLeft();
	}

	protected virtual void ReceivReward(int reward) {
		m_RewardPart.ApplyReward(reward);
	}
    #endregion
    protected System.Action<int> OnSecondsLeftCheck;

    public virtual void OnStartLevel() {
        // Starting the level closes the popup, which also invokes _callback.
        CloseWindow();
    }

    public override void OpenWindow() {
        // Calls made before Init return silently.
        if(!init) {
            return;
        }
        base.OpenWindow();
        UpdateElements();

        if (match3Button)
        {
            match3Button.OnClick += OnStartLevel;
        }
        // Runs after UpdateElements, so the finished and failed states hide the start button even
        // when CheckHoliday has just shown it.
        SetupPopupCondition(string.Empty);
        HideMainHUD();
    }

    public override void CloseWindow() {
		// _callback is invoked with default parameters before the base close runs.
		EventHelper.SafeCall(_callback, default(PopupCallbackParameters));
		base.CloseWindow();
        if (match3Button)
        {
            match3Button.OnClick -= OnStartLevel;
        }
        ShowMainHUD();
    }

	public virtual void ShowMainHUD() {
		UIGameWindow box = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
		if(box != null) {
			box.ShowHUD();
		}
	}

	public virtual void HideMainHUD() {
		UIGameWindow box = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
		if(box != null) {
			box.HideHUD();
		}
	}
}
