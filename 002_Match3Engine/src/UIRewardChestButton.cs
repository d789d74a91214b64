/*
 * Shows progress toward a chest reward as the fill of an Image, and pulses the chest when a reward
 * is available. Progress is the number of Match-3 levels since the last reward out of a 10-level
 * limit. If the button is not available yet, SetStartProgressValues hides it and waits for
 * OnChestButtonAvailable. Otherwise it sets the fill and subscribes to level changes and reward
 * confirmation. A level change delays the animated refill until the button's show animation
 * completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIRewardChestButton : MonoBehaviour
{
    public UITweenMoveAnimation rewardChestButtonAnimation;
    public Image rewardButtonView;

    public Transform chest;
    public float chestPulseTime;
    private float fillValue;
    private Sequence chestPulseAnim;
    
    public int LevelLimit => 10;
    public int LastRewardLevel => MonoSingleton<Match3ChestRewardController>.Instance.lastRewardChestMatch3Level;
    /// <summary>
    /// One less than the level GameController reports.
    /// </summary>
    public int CurrentLevel => MonoSingleton<GameController>.Instance.GetMatch3Level() - 1;
    public bool RewardAvailable => MonoSingleton<Match3ChestRewardController>.Instance.IsRewardAvailable();
    public bool IsButtonAvailable => MonoSingleton<Match3ChestRewardController>.Instance.ChestCutsceneIsShown;

    public void SetStartProgressValues()
    {
        if (!IsButtonAvailable && !MonoSingleton<Match3ChestRewardController>.Instance.CutSceneIsShowing)
        {
            // SetChestButtonAvailable later unsubscribes, runs this method again, activates the
            // object and plays the show animation.
            MonoSingleton<Match3ChestRewardController>.Instance.OnChestButtonAvailable += SetChestButtonAvailable;
            gameObject.SetActive(false);
            return;
        }
        
        ProcessProgressUI();
        MonoSingleton<GameController>.Instance.Mathc3LevelChanged += RecalculateProgressOnShowHUD;
        MonoSingleton<Match3ChestRewardController>.Instance.OnRewardConfirmed += SetProgressValuesOnGetReward;
    }

    public void SetChestButtonAvailable()
    {
        MonoSingleton<Match3ChestRewardController>.Instance.OnChestButtonAvailable -= SetChestButtonAvailable;
        SetStartProgressValues();
        gameObject.SetActive(true);
        rewardChestButtonAnimation.ShowElement(UIAnimationMode.Default);
    }

    private void RecalculateProgressOnShowHUD(ValueChangedArgs<int> args)
    {
        // The refill waits for the show animation to complete. The handler unsubscribes itself
        // after running once.
        rewardChestButtonAnimation.OnShowCompete += SetProgressValuesOnShowHUD;
    }
    
    private void SetProgressValuesOnShowHUD()                                                                                                                                                                                                                                                                            
    {
        ProcessProgressUI(true);
        rewardChestButtonAnimation.OnShowCompete -= SetProgressValuesOnShowHUD;
    }

    private void SetProgressValuesOnGetReward()
    {
        ProcessProgressUI(true);
    }
    
    private void ProcessProgressUI(bool withAnimation = false)
    { 
        if (!RewardAvailable)
        {
            // The int result is cast to float before dividing by LevelLimit. Example: last reward
            // at 20 and current level 26 gives 6 / 10 = 0.6. A current level below the last reward
            // level gives 10 / 10, a full bar.
            fillValue = (float) ((CurrentLevel < LastRewardLevel) ? LevelLimit : CurrentLevel - LastRewardLevel) / LevelLimit;
        }
        else
        {
            PulseButtonAnim(true);
            fillValue = 1.0f;
        }

        if (withAnimation)
        {
            FillRewardProgress();
            return; 
        }
        rewardButtonView.fillAmount = fillValue;
    }

    private void FillRewardProgress()
    {
        // Animates the fill to fillValue over one second with InOutBack easing.
        rewardButtonView.DOFillAmount(fillValue, 1).SetEase(Ease.InOutBack);
    }

    public void PulseButtonAnim(bool startPlay)
    {
        if (startPlay)
        {
            // A call with true builds a looping sequence only if none is running, so the one held in
            // chestPulseAnim is the one stopped by a call with false.
            if (chestPulseAnim != null && chestPulseAnim.IsActive())
            {
                return;
            }
            chestPulseAnim = DOTween.Sequence();
            // Scales the chest to 1.035 in X and 1.08 in Y over chestPulseTime, and yoyo loops
            // forever.
            chestPulseAnim.Append(chest.DOScaleX(1.035f, chestPulseTime));
            chestPulseAnim.Join(chest.DOScaleY(1.08f, chestPulseTime));
            chestPulseAnim.SetLoops(-1, LoopType.Yoyo);
            return;
        }

        // Completes and kills the sequence, then resets the chest scale to one.
        chestPulseAnim.Complete();
        chestPulseAnim.Kill(false);
        chest.localScale = Vector3.one;
    }
}
