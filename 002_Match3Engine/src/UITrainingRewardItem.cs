/*
 * A reward item that shows training progress on a slider and, when played, animates it one step to
 * the current level. Reaching the last trainable level opens the day-completed reward popup, and
 * the item hides after the popup closes. SetRewardImage must run before ProcessReward, because it
 * sets the slider range and the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using Match3Engine;

public class UITrainingRewardItem : UIPseudoRewardItem
{
    public Slider trainingProgress;

    private int targetValue;
    private int maxLevel;
    private int currentLevel;

    private Sequence _processReward;

    public override void SetRewardImage()
    {
        GetLevelData();
        trainingProgress.maxValue = maxLevel;
        // The slider starts one below the current level so the reward can animate the step. With a
        // settings maximum of 10, maxLevel is 9, and level 4 starts at 3 and moves to 4.
        trainingProgress.value = currentLevel - 1;
        // The lower bound is currentLevel itself, so the result is currentLevel capped at
        // maxLevel.
        targetValue = Mathf.Clamp(currentLevel, currentLevel, maxLevel);
        base.SetRewardImage();
    }

    public override void SetIdleRewardAnim()
    {
        base.SetIdleRewardAnim();
    }

    public override IEnumerator ProcessReward()
    {
        _processReward = DOTween.Sequence();
        _processReward.Append(DOTweenModuleUI.DOValue(trainingProgress, targetValue, 0.75f).SetEase(Ease.InOutBack));
        _processReward.Play();
        // Duration is read after the tween is appended, so the waits below match the 0.75 second
        // fill.
        float animDuration = _processReward.Duration();
        // The popup flow runs only when the target reaches maxLevel; otherwise the coroutine just
        // waits out the animation.
        if (targetValue >= maxLevel)
        {
            yield return new WaitForSeconds(animDuration);
            string match3Key = LevelLoadController.LevelKey;
            UIDayCompletedRewardPopup rewardPopup =
            MonoSingleton<UIMainController>.Instance.GetWindow<UIDayCompletedRewardPopup>("DayCompletedRewardPopup");
            rewardPopup.isTrainingReward = true;
            rewardPopup.chapter = match3Key;
            // The analytics category, source id and level id are built from the current match-3
            // type, level number and level key.
            rewardPopup.analyticsRewardParams = new RewardParams
            {
                category = "match3_" + AnalyticsConstants.GetMatch3SourceTypeID(
                    LevelLoadController.Match3Type.ToString()).ToLower(),
                sourceTypeId = "level_" + LevelLoadController.CurrentLevel,
                levelSourceTypeId = AnalyticsConstants.GetMatch3LevelSourceTypeId(
                    LevelLoadController.Match3Type,
                    LevelLoadController.LevelKey)
            };
            rewardPopup.OpenPopup();
            // The item is hidden only after the popup reports that it is closed.
            yield return new WaitUntil(() => rewardPopup.IsPopupClosed);
            gameObject.SetActive(false);
        }
        else
        {
            yield return new WaitForSeconds(animDuration);
        }
    }

    private void GetLevelData()
    {
        string match3Key = LevelLoadController.LevelKey;
        Match3Type match3Type = LevelLoadController.Match3Type;
        currentLevel = LevelLoadController.GetCurrentLevelNum();
        // The settings maximum minus one is treated as the last level.
        maxLevel = ResourceManager.GetGameSettings().GetMaxMatch3Level(match3Type, match3Key) - 1;
    }

    private void OnDestroy()
    {
        // Stops the slider tween when the item is destroyed.
        _processReward.Kill();
    }
}
