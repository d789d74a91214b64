/*
 * Flies a reward chest to sendDestination with a tween, waits out the tween's duration, and then
 * yields on the chest's full sending routine.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class UILineRewardItem : UIPseudoRewardItem
{
    public RectTransform sendDestination;
    public UIAnimatedSendingChest rewardItem;

    private Tween _sendTween;
    private const string MOVE_CHEST = "MoveChest";

    public override IEnumerator ProcessReward()
    {
        rewardItem.SwitchActiveAdditionalImages(false);

        _sendTween = rewardItem.productFlyHelper.Play(
            rewardItem.transform, rewardItem.transform.position,
            sendDestination.position, MOVE_CHEST);
        // The chest's OnChestFlightComplete is raised when the flight tween finishes.
        _sendTween.OnComplete(() => { rewardItem.FlightComplete(); });
        yield return new WaitForSeconds(_sendTween.Duration());
        yield return rewardItem.StartSendingRoutine();
    }

    private void OnDestroy()
    {
        // Kills the tween without completing it, so FlightComplete is not raised for a destroyed
        // item.
        _sendTween.Kill(false);
    }
}
