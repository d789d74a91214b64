/*
 * Rating popup whose stars fill up to the tapped index. Submitting sends 4 or 5 stars to the store
 * page and 1 to 3 stars to a mail link, records the result in analytics and closes the window.
 * SetScreenSource supplies the context values that go into the analytics record.
 */
using Assets.Scripts.Core;
using MTools;
using UnityEngine;
using UnityEngine.UI;

public class UIRateUsPopup : UIPopupWindow
{
    public Sprite StarSelectedSprite;
    public Sprite StarDeselectedSprite;
    public Image[] Stars;
    
    public int _selectedStarIndex;
    
    private string screenSource;
    private string triggeredBy;
    
    public void SetScreenSource(string screenSource, string triggeredBy)
    {
        this.screenSource = screenSource;
        this.triggeredBy = triggeredBy;
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        // -1 means nothing is selected, so every open starts with all stars empty, and submit is
        // ignored until a star is tapped.
        UpdateStarsUI(-1);
    }
    
    #region UI Callbacks

    public void UpdateStarsUI(int selectedStarIndex)
    {
        if (selectedStarIndex < 0)
        {
            for (int i = 0; i < Stars.Length; i++)
            {
                var star = Stars[i];
                star.sprite = StarDeselectedSprite;
            }
        }
        else
        {
            for (int i = 0; i < Stars.Length; i++)
            {
                var star = Stars[i];

                // Example: index 2 fills stars 0, 1 and 2 and empties the rest, and is later
                // tracked as 3 stars.
                if (i <= selectedStarIndex)
                {
                    star.sprite = StarSelectedSprite;
                }
                else
                {
                    star.sprite = StarDeselectedSprite;
                }
            }
        }
        
        _selectedStarIndex = selectedStarIndex;
    }
    public void RateUsAction()
    {
        if (_selectedStarIndex < 0)
            return;
        
        var analytics = new TrackRateAppData(screenSource, triggeredBy);
        analytics.stars = _selectedStarIndex + 1;
        
        // Index 3 or more means 4 or 5 stars.
        if (_selectedStarIndex > 2)
        {
            AppUtils.OpenLinkInNewTab("https://play.google.com/store/apps/details?id=com.jaldator.zooisland", false);
            analytics.storeProceed = 1;
            MonoSingleton<StorageController>.Instance.Progress.EverRatedUs = true;
        }
        else
        {
            analytics.storeProceed = 0;
            Application.OpenURL("mailto:support@game-studio.example?subject=Rate&body=");
        }

        // Tracking is skipped when no analytics controller exists; the window still closes.
        if (MonoSingleton<AnalyticsController>.HasInstance)
        {
            MonoSingleton<AnalyticsController>.Instance.TrackRateApp(analytics);
        }
        CloseWindow();
    }

    public void LaterAction()
    {
        // Sets the rated flag back to false even if it was set earlier.
        MonoSingleton<StorageController>.Instance.Progress.EverRatedUs = false;
        CloseWindow();
    }
    #endregion
}
