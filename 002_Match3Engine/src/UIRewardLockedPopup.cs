/*
 * Popup shown while the chest is locked. It shows completed levels against the level that unlocks
 * the next chest, and it can close itself and start a match-3 level.
 */
using TMPro;
using UnityEngine;

public class UIRewardLockedPopup : UIPopupWindow
{
    public UIChestAnimation ChestAnimationController;
    public TMP_Text levelsToComplete;

    private int _currentLevel;
    private int _levelToComplete;
    [SerializeField] private bool _isClosePressed = false;

    public override void OpenPopup()
    {
        SetPopupData();
        base.OpenPopup();
        ChestAnimationController.StartPlaying();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    public void CloseWithMatch3Call()
    {
        if (_isClosePressed)
        {
            return;
        }

        _isClosePressed = true;

        // Guards against double taps: the flag clears only once the window reaches the Closed
        // state, so repeated calls before then do nothing.
        InvokeHelper.Invoke(() => _isClosePressed = false, new WaitUntil(() => CurrentState == WindowState.Closed));
        
        CloseWindow();
        MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI")
            .OnStartMatch3ButtonClick();
    }

    public void TapReaction()
    {
        ChestAnimationController.TapReaction();
    }

    private void SetPopupData()
    {
        _isClosePressed = false;
        // Example: with match-3 level 12, the last chest at level 10 and a limit of 10, the text
        // shows "11/20".
        _currentLevel = MonoSingleton<GameController>.Instance.GetMatch3Level() - 1;
        _levelToComplete = MonoSingleton<Match3ChestRewardController>.Instance.lastRewardChestMatch3Level +
                           MonoSingleton<Match3ChestRewardController>.Instance.rewardLevelLimit;
        levelsToComplete.text = $"{_currentLevel}/{_levelToComplete}";
    }
}
