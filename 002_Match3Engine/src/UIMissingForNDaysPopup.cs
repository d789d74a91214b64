/*
 * Closes like any popup, then with a one-in-three chance opens the missing-for-N-days tooltip on
 * the lost-connection window.
 */
using System;
using UnityEngine;

public class UIMissingForNDaysPopup : UIPopupWindow
{
    public int rewardDay;

    public double absenceTotalDays;

    public GameObject layout;

    private UnityEngine.Events.UnityAction giftClick;

    public override void OpenWindow()
    {
        base.OpenWindow();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
        // Range with int arguments excludes the upper bound, so it yields 0, 1 or 2.
        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            MonoSingleton<UIMainController>.Instance.GetWindow<UILostConnectionPopup>("LostConnection").OpenPopupMissingForNDaysTooltip(delegate
            {
            });
        }
    }
}
