/*
 * One popup in three modes: event info, event start and event end. The modes differ in their
 * localized description key. End mode also hides the timer and the play button.
 */
using Assets.Scripts.Cutscene;

public class UIFairyTaleStartPopup : UISpecialEventPopup
{
    [UnityEngine.Header("Fairy Tale Start Popup")]
    public string descriptionKeyInfo;
    public string descriptionKeyStart;
    public string descriptionKeyEnd;

    public UnityEngine.UI.Button playButton;
    
    private FairyTale.FairyTaleEventItem fairyTaleEventItem;
    
    protected override void OnInit(SpecialEventItem specialEvent)
    {
        base.OnInit(specialEvent);
        // The cast is kept so that OpenMainEventPopup can reach the event item's main popup.
        fairyTaleEventItem = m_SpecialEvent as FairyTale.FairyTaleEventItem;
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
    }
    
    public void OpenAsInfoPopup(System.Action<PopupCallbackParameters> callback = null)
    {
        // The base opens the popup before the info text is written.
        base.OpenPopup(callback, false);

        descriptionText.text = Language.Get(descriptionKeyInfo, "Events");
    }

    public void SetupAsEventStartPopup()
    {
        descriptionText.text = Language.Get(descriptionKeyStart, "Events");
    }
    
    public void SetupAsEventEndPopup()
    {
        timerUpdater.gameObject.SetActive(false);
        playButton.gameObject.SetActive(false);
        
        descriptionText.text = Language.Get(descriptionKeyEnd, "Events");
    }
    
    public override void SetupPopupCondition(string conditionID = "")
    {
    }
    
    public override void CloseWindow()
    {
        // While the ActionManager is running, the game HUD is shown again before the window
        // closes.
        if (MonoSingleton<ActionManager>.Instance.IsRunning)
        {
            var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
            if (gameWindow != null)
            {
                gameWindow.ShowHUD();
            }
        }
        base.CloseWindow();
    }
    
    /// <summary>
    /// The empty override keeps the base from showing the main HUD.
    /// </summary>
    public override void ShowMainHUD()
    {
    }
    
    public void CloseAndOpenMainEventPopup()
    {
        // The main popup is opened through the event item, which calls Init on it before opening.
        CloseWindow();
        OpenMainEventPopup();
    }
    
    public void OpenMainEventPopup()
    {
        fairyTaleEventItem.GetFairyTaleMainPopup().OpenWindow();
    }

    public void SetupMatch3Button(Match3EventData data)
    {
    }
}
