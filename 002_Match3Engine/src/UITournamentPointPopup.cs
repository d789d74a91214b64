/*
 * Tournament point popup that shows a goal sprite and a heading chosen by local rank, and follows
 * its parent window's lifetime. Init sets the content and marks the popup as inited. Callers read
 * that flag to let the next exit attempt go straight through. When the parent starts its close
 * animation this popup closes too, and once the parent is closed the flag is cleared.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UITournamentPointPopup : UIEventWindow
{
    [HideInInspector] public bool inited;
    [SerializeField] protected TMP_Text scoreText;
    [SerializeField] private Image goalImage;
    [Space] [SerializeField] private Localize topPanelLocalize;
    [SerializeField] private TMP_Text topPanelText;
    [SerializeField] private LocalizeArraySO localizes;
    [Space] [SerializeField] private SpriteDataBase goalSprites;


    public TMP_Text ScoreText => scoreText;

    /// <summary>
    /// ParentWindow must be assigned before this call, because the subscription below uses it.
    /// </summary>
    public void Init(SpecialEventItem item, int localRank)
    {
        base.Init(item);

        // localRank indexes both the sprite database and the localized text array, so both need
        // entries for every rank used.
        goalImage.sprite = goalSprites.GetAsset(localRank);
        goalImage.preserveAspect = true;
        ParentWindow.OnCurrentWindowState += OnParentWindowStateChanged;
        string localizeText = localizes.GetText(localRank);
        // The localized heading must contain a {0} placeholder for the rank text.
        topPanelText.text =
            string.Format(topPanelLocalize.GetText(), localizeText);
        inited = true;
    }

    private void OnParentWindowStateChanged(WindowState state)
    {
        if (state == WindowState.CloseAnimation)
            CloseWindow();
        if (state == WindowState.Closed)
            inited = false;
    }
}
