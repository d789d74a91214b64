/*
 * Reward item that shows the puzzle piece for the current level, pulses it while idle, and shrinks
 * it away when the reward is processed.
 */
using System.Collections;
using DG.Tweening;
using Match3Engine;
using Puzzle;
using UnityEngine;

public class UIPuzzleRewardItem : UIPseudoRewardItem
{
    private Sequence _rewardProcess;

    public override void SetRewardImage()
    {
        if (MonoSingleton<PuzzleController>.HasInstance)
        {
            // Level numbers start at 1 while items start at 0, so level 3 reads items[2]; the
            // level must not exceed the item count.
            var puzzleSpriteName =
                MonoSingleton<PuzzleController>.Instance.currentPuzzle.items[LevelLoadController.GetCurrentLevelNum() -
                                                                             1].spriteName;
            rewardImage.sprite = MonoSingleton<PuzzleController>.Instance.puzzleSpriteDataBase.GetAsset(puzzleSpriteName);
        }

        base.SetRewardImage();
    }

    public override void SetIdleRewardAnim()
    {
        rewardImage.rectTransform.DOScale(1.25f, 0.75f).SetLoops(-1, LoopType.Yoyo);
    }

    public override IEnumerator ProcessReward()
    {
        // Stops the idle pulse on the transform so it cannot fight the shrink.
        rewardImage.rectTransform.DOKill();
        _rewardProcess = DOTween.Sequence();
        _rewardProcess.Append(rewardImage.rectTransform.DOScale(0, 1f).SetEase(Ease.InBack));

        // Waits the sequence's full length, one second here, so the caller resumes once the piece
        // has vanished.
        var animDuration = _rewardProcess.Duration(true);
        yield return new WaitForSeconds(animDuration);
    }

    void OnDestroy()
    {
        _rewardProcess.Kill(false);
    }
}
