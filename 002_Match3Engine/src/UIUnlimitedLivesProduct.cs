/*
 * Displays an unlimited-lives product. Each Origin set rewrites the label with the remaining time
 * derived from the count. ApplyOnUI refreshes the infinity-lives counter on the HUD in
 * "Match3Scene", and on the GameUI window elsewhere.
 */
using UnityEngine;

public class UIUnlimitedLivesProduct : UIBaseProduct
{
    public override Products.BaseProduct Origin
    {
        get
        {
            return base.Origin;
        }
        set
        {
            base.Origin = value;
            UpdateText();
        }
    }

    /// <summary>
    /// Public, so the label can be refreshed without resetting Origin.
    /// </summary>
    public void UpdateText()
    {
        text.text = UnlimitedLivesReward.GetLeftTime(Origin.Count);
    }

    public override void ApplyOnUI()
    {
        if (MonoSingleton<SceneLoader>.Instance.CurrentSceneName.Equals("Match3Scene"))
        {
            MonoSingleton<HUDController>.Instance.RefreshInfinityLivesCounter();
            return;
        }
        UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
        window.RefreshInfinityLivesCounter();
    }
}
