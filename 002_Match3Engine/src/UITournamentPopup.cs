/*
 * Tournament leaderboard popup with one tab per tournament part. OnInit wraps each TournamentPart
 * of the first event it receives in a Tournament object; OpenTab makes one wrapper active and asks
 * it for its leaderboard, which is fetched once and then cached. Each result arrives in
 * UpdateLeaderBoard, which fills the user list, sets the league sprite and plays a happy, idle or
 * sad character animation based on the position change. Near the end of the timer, or on
 * SetCompleteCondition, the play button becomes a continue button that closes the window.
 */
using System;
using System.Collections.Generic;
using Products;
using TMPro;
using Tournaments.Network;
using Tournaments.UI;
using UnityEngine;
using UnityEngine.UI;

public class UITournamentPopup : UISpecialEventPopup
{
    public Image mask;
    public UITournamentUsersContainer usersContainer;
    public GameObject waiting;
    public GameObject somethingWentWrong;
    public SpriteDataBase leagueSprites;
    public Image leagueView;
    public Image leagueStick;
    public Button playButton;
    public Button[] allButtons;
    public GameObject userEffect;
    public string playButtonKey;
    public string continueButtonKey;
    public TMP_Text playTextComponent;

    /// <summary>
    /// Set from the first event given to OnInit; later inits keep it and its wrappers.
    /// </summary>
    private TournamentEventItem m_tornament;
    private List<Tournament> tounaments;
    /// <summary>
    /// Current tab index, used for both tabs and tounaments, so both need an entry at every index
    /// that gets opened.
    /// </summary>
    private int m_lastTab;

    [Header("Debug")]
    public bool useTestData;

    /// <summary>
    /// Read only in test mode, as the player's own rank in the generated data.
    /// </summary>
    [Tooltip("Self position (0 - random)")]
    [Range(0f, 100f)]
    public int minePos;

    [Range(1f, 100f)]
    public int lastPos;

    [Space]
    public UICharacterSpineController spineController;
    public UITweenMoveAnimation spineOpenHideAnimation;

    [Header("Tournament Popup")]
    public string helperPopupName = "TournamentHelperPopup";

    public Tab[] tabs = new Tab[3];

    protected override void CreateWindow()
    {
        base.CreateWindow();
    }

    protected override void OnInit(SpecialEventItem specialEvent)
    {
        TournamentEventItem tournamentEvent = specialEvent as TournamentEventItem;

        // Subscribed on each init and removed once the timer reaches one second or less.
        OnSecondsLeftCheck += SecondsLeftCheck;

        if (m_tornament == null)
        {
            m_tornament = tournamentEvent;
            tounaments = new List<Tournament>();

            foreach (EventPart eventPart in m_tornament.parts)
            {
                TournamentPart part = eventPart as TournamentPart;
                // Parts of other types get no wrapper, so tab indexes count tournament parts only.
                if (part != null)
                {
                    tounaments.Add(new Tournament(part, this));
                }
            }
        }

        playTextComponent.text = Language.Get(playButtonKey, "Common");
        base.OnInit(specialEvent);
    }

    private void SecondsLeftCheck(int seconds)
    {
        if (seconds <= 1)
        {
            SetCompleteCondition();
            OnSecondsLeftCheck -= SecondsLeftCheck;
        }
    }

    public void SetCompleteCondition()
    {
        playTextComponent.text = Language.Get(continueButtonKey, "Common");
        // Clearing the listeners first leaves closing the window as the button's only action.
        playButton.onClick.RemoveAllListeners();
        playButton.onClick.AddListener(TryCloseWindowByEscapeButton);
    }

    public void ShowInfo()
    {
        UIPopupWindow helperPopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIPopupWindow>(helperPopupName);
        CloseWindow();
        helperPopup.OpenPopup();
    }

    public override void InitElements()
    {
        StartTimer();
    }

    public override void SetupPopupCondition(string conditionID = "")
    {
    }

    public override void UpdateElements()
    {
        // Clearing updated makes every wrapper fetch again; reopening the last tab starts that
        // fetch for the current one.
        for (int i = 0; i < tounaments.Count; i++)
        {
            if (tounaments[i] != null)
            {
                tounaments[i].updated = false;
            }
        }

        OpenTab(m_lastTab);
    }

    protected override void StartTimer()
    {
        if (timerTextElement == null)
        {
            return;
        }

        base.StartTimer();
    }

    protected override int GetSecondsLeft()
    {
        if (tounaments[m_lastTab] == null)
        {
            return base.GetSecondsLeft();
        }

        return tounaments[m_lastTab].part.GetSecondsLeft();
    }

    public void UpdateLeaderBoard(TournamentLeaderBoardData leaderBoardData)
    {
        TournamentPart part = tounaments[m_lastTab].part;

        // Test mode replaces the data with 100 generated users and overrides the part's last
        // position.
        if (useTestData)
        {
            leaderBoardData = UITournamentTestUsersData.NewTestData(minePos, 100);
            part.LastPosition = lastPos;
        }

        ShowWaiting(false);

        if (leaderBoardData != null)
        {
            // This previous own position is read before SetData refreshes it, and it is compared
            // with the part's current position to choose the animation.
            int lastPosition = usersContainer.SelfPosition;
            int position = part.Position;

            SetupLeagueSprite();
            usersContainer.SetData(leaderBoardData, part.LastPosition, part.SettingsData);
            part.ClearLastPositionByLeaderboard(usersContainer.SelfPosition);
            ProcessSpine(position, lastPosition);
        }
        else
        {
            // Null data, such as from a failed fetch, shows the error view and hides the league
            // images.
            ShowSomethingWentWrong(true);
            leagueView.enabled = false;
            leagueStick.enabled = false;
        }
    }

    public void OpenTab(int tab)
    {
        // The container is reset before the request, because a cached leaderboard is pushed back
        // at once inside GetLeaderBoard.
        usersContainer.Clear();
        usersContainer.currentType = tab;

        tabs[m_lastTab].SetActive(false, this);
        tabs[tab].SetActive(true, this);

        // m_lastTab still names the old tab here, so the old tab is deactivated first.
        tounaments[m_lastTab].active = false;
        tounaments[tab].active = true;

        m_lastTab = tab;

        ShowSomethingWentWrong(false);
        tounaments[tab].GetLeaderBoard();
        // Set from the wrapper flag after the request, so the waiting view stays on only while a
        // fetch is pending.
        ShowWaiting(tounaments[tab].waiting);
    }

    private void SetupLeagueSprite()
    {
        // The league is clamped to between 0 and Count - 1, both included. With 5 sprites, league 9
        // becomes 4.
        int league = Mathf.Clamp(m_tornament.GetFirstTournament().League, 0, leagueSprites.Count() - 1);
        leagueView.sprite = leagueSprites.GetAsset(league);
        leagueView.enabled = true;
        leagueStick.enabled = true;
    }

    public void ShowWaiting(bool state)
    {
        waiting.SetActive(state);
    }

    public void ShowSomethingWentWrong(bool state)
    {
        somethingWentWrong.SetActive(state);
    }

    public void ShowRewardTooltip(UITournamentUser user)
    {
        UIRewardTooltipPopup tooltip = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardTooltipPopup>("RewardTooltip");
        if (tooltip)
        {
            // The tooltip shows the reward for the first tournament's league at the user's rank,
            // placed at the user's reward icon.
            tooltip.SetData<Product>(tounaments[m_lastTab].part.GetReward(m_tornament.GetFirstTournament().League, user.Origin.rank).Products, user.rewardIcon.transform.position);
            tooltip.OpenWindow();
        }
    }

    public override void OpenWindow()
    {
        for (int i = 0; i < allButtons.Length; i++)
        {
            allButtons[i].interactable = true;
        }

        userEffect.SetActive(true);
        base.OpenWindow();

        if (spineOpenHideAnimation)
        {
            spineOpenHideAnimation.ShowElement(UIAnimationMode.Default);
        }
    }

    public override void CloseWindow()
    {
        for (int i = 0; i < allButtons.Length; i++)
        {
            allButtons[i].interactable = false;
        }

        userEffect.SetActive(false);
        base.CloseWindow();

        // This pairs with the subscription made in ProcessSpine on each leaderboard update.
        spineController.OnComplete -= OnSpineComplete;

        if (spineOpenHideAnimation)
        {
            spineOpenHideAnimation.HideElement(UIAnimationMode.Default);
        }
    }

    private void ProcessSpine(int position, int lastPosition)
    {
        spineController.OnComplete += OnSpineComplete;

        // A smaller position number counts as a rise: going from 7 to 3 plays the happy animation,
        // and going from 3 to 7 plays the sad one.
        if (position < lastPosition)
        {
            spineController.SetHappy(false, false);
        }
        else if (position.Equals(lastPosition))
        {
            spineController.SetIdle(false);
        }
        else
        {
            spineController.SetSad(false, false);
        }
    }

    private void OnSpineComplete(string animaName)
    {
        spineOpenHideAnimation.HideElement(UIAnimationMode.Default);
    }

    public override void OnStartLevel()
    {
    }

    public void UseTestDataTrigger()
    {
        useTestData = !useTestData;
    }

    [Serializable]
    public class Tab
    {
        public TournamentEventItem.TournamentType tournamentType;

        [Header("Components")]
        public GameObject disabled;
        public GameObject enabled;

        [Header("Sprites")]
        public Sprite maskSprite;

        /// <summary>
        /// Swaps the tab's enabled and disabled visuals; activating a tab that has a mask sprite
        /// also sets the popup's mask.
        /// </summary>
        public void SetActive(bool value, UITournamentPopup popup)
        {
            if (disabled)
            {
                disabled.gameObject.SetActive(!value);
            }

            if (enabled)
            {
                enabled.gameObject.SetActive(value);
            }

            if (value && maskSprite)
            {
                popup.mask.sprite = maskSprite;
            }
        }
    }

    /// <summary>
    /// Per-part state: the cached leaderboard, whether its tab is shown, whether the cache is
    /// current and whether a fetch is pending.
    /// </summary>
    public class Tournament
    {
        public readonly TournamentPart part;
        public TournamentLeaderBoardData leaderBoard;
        public bool active;
        public bool updated;
        public bool waiting;

        private UITournamentPopup popup;

        public Tournament(TournamentPart part, UITournamentPopup popup)
        {
            this.part = part;
            this.popup = popup;
        }

        public void GetLeaderBoard()
        {
            // Only one fetch runs at a time; requests made while waiting do nothing.
            if (!updated)
            {
                if (!waiting)
                {
                    waiting = true;
                    part.GetLeaderBoard(OnGotLeaderBoard);
                }
            }
            else
            {
                popup.UpdateLeaderBoard(leaderBoard);
            }
        }

        private void OnGotLeaderBoard(TournamentLeaderBoardData leaderBoardData)
        {
            waiting = false;

            // A null result is not cached, so the next request fetches again, but an active tab
            // still receives it and shows the error view.
            if (leaderBoardData != null)
            {
                updated = true;
                leaderBoard = leaderBoardData;
            }

            // Results for a hidden tab are only cached, and they are shown when that tab is
            // opened.
            if (active)
            {
                popup.UpdateLeaderBoard(leaderBoardData);
            }
        }
    }
}
