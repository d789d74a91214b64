/*
 * Displays a chest reward. Setting Origin writes the label: infinity-lives products show the
 * remaining time from their count, and anything else shows "x" plus the count, for example "x3".
 * ApplyOnUI refreshes the infinity-lives counter for infinity-lives products only. It uses the HUD
 * in "Match3Scene" and the GameUI window elsewhere.
 */
using System;
using UnityEngine;

public class UIChestProduct : UIBaseProduct
{
    public CanvasGroup canvasGroup;

    public override Products.BaseProduct Origin
    {
        get
        {
            return origin;
        }
        set
        {
            // Writes the origin field directly instead of calling the base setter.
            origin = value;
            var productIsInfinityLive = (origin is Products.Product) && (((Products.Product)origin).Source is Products.InfinityLivesSource);
            if (productIsInfinityLive)
            {
                text.text = UnlimitedLivesReward.GetLeftTime(origin.Count);
            }
            else
            {
                text.text = "x" + origin.Count;
            }
        }
    }

    public override void ApplyOnUI()
    {
        // In "Match3Scene" only the HUD counter may refresh, and the method returns without
        // touching the GameUI window.
        if (MonoSingleton<SceneLoader>.Instance.CurrentSceneName.Equals("Match3Scene"))
        {
            var productIsInfinityLive = (origin is Products.Product) && (((Products.Product)origin).Source is Products.InfinityLivesSource);

            if (productIsInfinityLive)
            {
                MonoSingleton<HUDController>.Instance.RefreshInfinityLivesCounter();
            }
            return;
        }
        UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");

        var needApplyUnlimitedLives = (origin is Products.Product) && (((Products.Product)origin).Source is Products.InfinityLivesSource);
        if (needApplyUnlimitedLives)
        {
            window.RefreshInfinityLivesCounter();
        }
    }
}
