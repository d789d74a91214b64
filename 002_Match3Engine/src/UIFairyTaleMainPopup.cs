/*
 * Shows the fairy-tale event as a book whose pages each hold a match-3 level and a reward.
 * _currentPageIndex is the page being viewed, while the event item's CurrentPageIndex is the
 * player's progress. The player can browse left freely. Moving right is allowed only into pages
 * already unlocked, and only once the viewed page's level is complete. OnInit wires the
 * page-switch event, the periodic timer and the progress-bar reward markers. Each OpenWindow
 * unlocks the next page if possible, syncs the view to progress, renders it and fades the overlay
 * in. Each timer tick refreshes lives, the play button and the current page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class UIFairyTaleMainPopup : UISpecialEventPopup
{
    [Header("FairyTale properties")]
    [SerializeField]
    private Button _leftButton;
    [SerializeField]
    private Button _rightButton;
    [SerializeField]
    private ParticleSystem _flipPageBookLeft;
    [SerializeField]
    private ParticleSystem _flipPageBookRight;
    [Space]
    [SerializeField]
    private UIEventBookManager _bookManager;
    [SerializeField]
    private UIEventLivesBlock _uiEventLives;
    [Space]
    [SerializeField]
    private CanvasGroup _fadeItems;
    [SerializeField]
    private float _showFadeDuration;
    [Space]
    [SerializeField]
    private GameObject _reward;
    [SerializeField]
    private Image _rewardImage;
    [SerializeField]
    private List<AssetBundleSprite> _rewardSprites;
    [SerializeField]
    private UIProgressBarWithCustomParts _progressBar;
    [SerializeField]
    private Transform _progressBarRewardImage;
    [Space]
    [Header("Play button")]
    [SerializeField]
    private TMP_Text _match3ButtonText;
    [SerializeField]
    private Localize _playButtonText;

    /// <summary>
    /// The left button is available from page 1 onward.
    /// </summary>
    private bool AvailiableLeft
    {
        get
        {
            return _currentPageIndex - 1 >= 0;
        }
    }
    /// <summary>
    /// This controls only the right button's visibility. Whether the page actually turns depends on
    /// AvailableNextPage in OpenRightPageClick.
    /// </summary>
    private bool AvailableRight
    {
        get
        {
            return _currentPageIndex != _fairyTaleEventItem.pages.Count - 1;
        }
    }
    /// <summary>
    /// For example, with the view on page 1, MaxAvailablePageIndex 1 and page 1 completed, the
    /// result is false. The right click then opens the info popup instead of turning the page.
    /// </summary>
    private bool AvailableNextPage
    {
        get
        {
            return (_currentPageIndex + 1 <= _fairyTaleEventItem.MaxAvailablePageIndex) && _fairyTaleEventItem.pages[_currentPageIndex].IsMatch3Completed();
        }
    }
    /// <summary>
    /// pageIndex is the viewed page and currentPageIndex is the event's progress. The two differ
    /// while the player browses earlier pages.
    /// </summary>
    private UIEventBookManager.UpdatePageArgs UpdatePageArgs
    {
        get
        {
            UIEventBookManager.UpdatePageArgs args = new UIEventBookManager.UpdatePageArgs();
            args.isLastPage = _fairyTaleEventItem.IsLastPage;
            args.pageIndex = _currentPageIndex;
            args.currentPageIndex = _fairyTaleEventItem.CurrentPageIndex;

            return args;
        }
    }

    private FairyTale.FairyTaleEventItem _fairyTaleEventItem;
    private int _currentPageIndex;

    /// <summary>
    /// OpenNextPage runs before the index is read, so a page unlocked while the popup was closed is
    /// shown right away.
    /// </summary>
    public override void OpenWindow()
    {
        base.OpenWindow();
        _fairyTaleEventItem.OpenNextPage();
        _currentPageIndex = _fairyTaleEventItem.CurrentPageIndex;
        ShowCurrentPage();
        SetActiveLeftRightButtons();
        UpdateTimerText();
        DoFadeItems(1f, true);
        OnUpdateTimer();

        MonoSingleton<GameController>.Instance.SetCurrentLives<FairyTaleLives>();
    }

    /// <summary>
    /// The match-3 button is cast to UIMatch3FairyTaleEventButton, whose Init ignores repeated
    /// calls.
    /// </summary>
    protected override void OnInit(SpecialEventItem specialEvent)
    {
        base.OnInit(specialEvent);
        _fairyTaleEventItem = specialEvent as FairyTale.FairyTaleEventItem;
        (match3Button as UIMatch3FairyTaleEventButton).Init(specialEvent);
        _currentPageIndex = _fairyTaleEventItem.CurrentPageIndex;
        _bookManager.OnPageSwich += SetActiveLeftRightButtons;

        timerUpdater.onUpdate += OnUpdateTimer;
        InitProgressBar();
    }

    /// <summary>
    /// The timer is shown only when no lives remain. The lives row is hidden on the last page,
    /// which has no match-3 level.
    /// </summary>
    protected override void UpdateTimerText()
    {
        if(_fairyTaleEventItem.Lives > 0)
        {
            timerTextElement.gameObject.SetActive(false);
        }
        else
        {
            base.UpdateTimerText();
            timerTextElement.gameObject.SetActive(true);
        }

        if(_fairyTaleEventItem.IsLastPage)
        {
            _uiEventLives.gameObject.SetActive(false);
        }
        else
        {
            _uiEventLives.gameObject.SetActive(true);
            _uiEventLives.SetLivesAmound(_fairyTaleEventItem.Lives);
        }
    }

    protected override int GetSecondsLeft()
    {
        return MonoSingleton<GameController>.Instance.GetHeartRecoveryTimeLeft<FairyTaleLives>();
    }

    public override void SetupPopupCondition(string conditionID = "")
    {
    }

    /// <summary>
    /// The point effect on the open page is stopped and its particles cleared, so they do not
    /// linger after the popup hides.
    /// </summary>
    public override void CloseWindow()
    {
        base.CloseWindow();
        _bookManager.CurrentPage.PointEffect.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
    }
    public override void TryCloseWindowByEscapeButton()
    {
        base.TryCloseWindowByEscapeButton();
        var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        gameWindow.ShowHUD();
    }
    /// <summary>
    /// This calls base.CloseWindow directly, not the override above, and repeats its effect stop.
    /// It then hides or shows the main HUD depending on hideHUD.
    /// </summary>
    public void CloseWindow(bool hideHUD)
    {
        base.CloseWindow();
        _bookManager.CurrentPage.PointEffect.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);

        if(hideHUD)
        {
            var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            gameWindow.HideHUD();
        }
        else
        {
            var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            gameWindow.ShowHUD();
        }
    }

    public override void ShowMainHUD()
    {
        // nothing to do
    }

    /// <summary>
    /// The info popup's callback reopens this window. The HUD is hidden whether or not this window
    /// closes.
    /// </summary>
    public void OpenInfoPopup(bool closeThis)
    {
        var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        _fairyTaleEventItem.OpenEventInfoPopup(x =>
        {
            OpenWindow();
        });

        if(closeThis)
        {
            CloseWindow();
        }

        gameWindow.HideHUD();
    }

    /// <summary>
    /// This window closes before the lives popup is requested. If GameController returns no popup,
    /// nothing is opened. The lives popup's callback reopens this window.
    /// </summary>
    public void OpenEventLivesPopup(bool closeThis)
    {
        if(closeThis)
        {
            CloseWindow();
        }
        var eventLives = MonoSingleton<GameController>.Instance.GetMoreLivesPopup<UIFairyTaleLivesPopup, FairyTaleLives>();
        if(eventLives != null)
        {
            eventLives.OpenPopup(x =>
                {
                    OpenWindow();
                }, false);
        }
    }

    /// <summary>
    /// Clicks are ignored while the book animation plays. The index changes before OpenPage because
    /// OpenPage reads it.
    /// </summary>
    public void OpenLeftPageClick()
    {
        if(AvailiableLeft && !_bookManager.IsPlaying)
        {
            _currentPageIndex--;
            OpenPage(UIEventBookManager.Side.Left);
        }
    }

    /// <summary>
    /// If the next page is not yet reachable, the click opens the event info popup and closes this
    /// one.
    /// </summary>
    public void OpenRightPageClick()
    {
        if(!_bookManager.IsPlaying)
        {
            if(AvailableNextPage)
            {
                _currentPageIndex++;
                OpenPage(UIEventBookManager.Side.Right);
            }
            else
            {
                OpenInfoPopup(true);
            }
        }
    }

    public void DoFade(float endValue)
    {
        DoFadeItems(endValue, false);
    }

    /// <summary>
    /// This shows the last reward in the list, anchored one unit left of the image at the end of
    /// the progress bar.
    /// </summary>
    public void ShowProgressBarTooltip()
    {
        ShowTooltip(_fairyTaleEventItem.rewards.Count - 1, _progressBarRewardImage.position - new Vector3(1f, 0f, 0f));
    }

    public void ShowTooltip()
    {
        ShowTooltip(_currentPageIndex, _rewardImage.transform.position);
    }

    /// <summary>
    /// Turns the book to the already-updated _currentPageIndex. It plays the flip particles for
    /// that side, starts fading the overlay items to zero, and refreshes the reward image and the
    /// progress bar. isLastPage here comes from the viewed index, not from the event's progress.
    /// </summary>
    private void OpenPage(UIEventBookManager.Side side)
    {
        if(side == UIEventBookManager.Side.Left)
        {
            _flipPageBookLeft.Play();
        }
        else if(side == UIEventBookManager.Side.Right)
        {
            _flipPageBookRight.Play();
        }

        UIEventBookManager.PageArgs args = new UIEventBookManager.PageArgs();

        args.moveSide = side;
        args.page = _fairyTaleEventItem.pages[_currentPageIndex];
        args.isLastPage = (_currentPageIndex == _fairyTaleEventItem.pages.Count - 1);
        args.updateArgs = UpdatePageArgs;

        _bookManager.OpenPage(args);
        DoFadeItems(0f, false);
        SetActiveRewardImage();
        SetupProgressBar();
    }

    private void SetActiveLeftRightButtons()
    {
        _leftButton.gameObject.SetActive(AvailiableLeft);
        _rightButton.gameObject.SetActive(AvailableRight);
    }

    /// <summary>
    /// Renders the page without a flip animation (Side.None). On the event's last page, the match-3
    /// button is hidden. Otherwise the button is bound to the type and key of the event's current
    /// page.
    /// </summary>
    private void ShowCurrentPage()
    {
        UIEventBookManager.PageArgs args = new UIEventBookManager.PageArgs();

        args.page = _fairyTaleEventItem.pages[_currentPageIndex];
        args.moveSide = UIEventBookManager.Side.None;
        args.isLastPage = _fairyTaleEventItem.IsLastPage;
        args.updateArgs = UpdatePageArgs;

        _bookManager.OpenPage(args);
        if(args.isLastPage)
        {
            match3Button.gameObject.SetActive(false);
        }
        else
        {
            match3Button.gameObject.SetActive(true);
            SetupMatch3Button(_fairyTaleEventItem.CurrentPage.match3Data);
        }

        SetActiveRewardImage();
        SetupProgressBar();
    }

    private void SetupMatch3Button(Match3EventData data)
    {
        match3Button.type = data.type;
        match3Button.key = data.key;
    }

    /// <summary>
    /// Visibility changes are delayed by _showFadeDuration, but the sprite is swapped immediately.
    /// The reward shows only on a page other than the last whose level is not complete.
    /// </summary>
    private void SetActiveRewardImage()
    {
        if(_currentPageIndex == _fairyTaleEventItem.pages.Count - 1)
        {
            InvokeHelper.Invoke(() =>
            {
                _reward.SetActive(false);
            }, _showFadeDuration);
            return ;
        }

        bool completed = _fairyTaleEventItem.pages[_currentPageIndex].IsMatch3Completed();
        InvokeHelper.Invoke(() =>
        {
            _reward.SetActive(!completed);
        }, _showFadeDuration);
        if(!completed)
        {
            // The index is clamped so extra pages reuse the last sprite. For example, with 3
            // sprites and page index 5, sprite 2 is used.
            _rewardImage.sprite = _rewardSprites[Mathf.Clamp(_currentPageIndex, 0, _rewardSprites.Count - 1)].GetSource();
        }
    }

    /// <summary>
    /// The bar spans all match-3 levels of the event. Markers are placed at running totals of each
    /// page's MaxMatch3Level, for every page except the last two. For example, with 5 pages of 3
    /// levels each, markers go at 3, 6 and 9. Each marker needs a matching _rewardSprites entry and
    /// must be a UIFairyTaleProgressBarPart. Clicking one shows reward i slightly left of the
    /// marker.
    /// </summary>
    private void InitProgressBar()
    {
        _progressBar.CurrentValue = 0;
        _progressBar.MinValue = 0;
        _progressBar.MaxValue = _fairyTaleEventItem.Match3LevelCount;
        int count = 0;

        for (int i = 0; i < _fairyTaleEventItem.pages.Count - 2; i++)
        {
            count += _fairyTaleEventItem.pages[i].MaxMatch3Level;
            _progressBar.CreatePart(i, count);
            _progressBar.m_Parts[i].Image.sprite = _rewardSprites[i].GetSource();
            UIFairyTaleProgressBarPart part = _progressBar.m_Parts[i] as UIFairyTaleProgressBarPart;
            part.index = i;
            part.Init(x =>
            {
                ShowTooltip(x.index, x.transform.position - new Vector3(0.1f, 0f, 0f));
            });
        }
    }

    /// <summary>
    /// The value comes from the event's overall match-3 level. The bar's setter clamps it to the
    /// bar's range.
    /// </summary>
    private void SetupProgressBar()
    {
        if(_fairyTaleEventItem.IsLastPage)
        {
            _progressBar.gameObject.SetActive(false);
            return;
        }
        _progressBar.gameObject.SetActive(true);
        _progressBar.CurrentValue = _fairyTaleEventItem.CurrentMatch3Level;
    }

    /// <summary>
    /// Uses a DOTween fade on the canvas group. The immediately flag sets the duration to zero.
    /// </summary>
    private void DoFadeItems(float endValue, bool immediately = false)
    {
        _fadeItems.DOFade(endValue, (immediately == false) ? _showFadeDuration : 0f);
    }

    private void ShowTooltip(int index, Vector3 position)
    {
        UIRewardTooltipPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UIRewardTooltipPopup>("RewardTooltip");
        window.SetData(_fairyTaleEventItem.rewards[index].Products, position);
        window.OpenPopup();
    }

    /// <summary>
    /// Runs on every UIUpdater tick and once in OpenWindow. When the current page is done, the play
    /// button becomes a disabled countdown to the next page, and OpenNextPage is retried so that a
    /// page unlocks as soon as its time comes.
    /// </summary>
    private void OnUpdateTimer()
    {
        UpdateTimerText();
        if(!_fairyTaleEventItem.IsLastPage && _fairyTaleEventItem.CurrentPage.IsMatch3Completed())
        {
            _match3ButtonText.text = DateTimeUtils.GetFormattedTimerData(_fairyTaleEventItem.TimeToNextAvailablePage);
            match3Button.button.interactable = false;
            _fairyTaleEventItem.OpenNextPage();
            SetActiveLeftRightButtons();
        }
        else
        {
            _match3ButtonText.text = _playButtonText.GetText();
            match3Button.button.interactable = true;
        }
        _bookManager.CurrentPage.UpdatePage(UpdatePageArgs);
    }
}
