/*
 * A popup for a tournament special event that shows a goal sprite chosen by local rank and follows
 * its parent window's state: it closes when the parent starts its close animation and clears
 * inited once the parent has closed.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UITournamentPointPoup : UIEventWindow
{
    [HideInInspector]
    public bool inited;

    [SerializeField]
    protected TMP_Text scoreText;
    public TMP_Text ScoreText
    {
        get
        {
            return scoreText;
        }
    }

    [SerializeField] private Image goalImage;
    [SerializeField] private SpriteArraySO goalSprites;
    public void Init(SpecialEventItem item, int localRank)
    {
        base.Init(item);
        // localRank is a zero-based index into goalSprites.array, so it must fall within that
        // array's length.
        goalImage.sprite = goalSprites.array[localRank];
        ParentWindow.OnCurrentWindowState += OnParentWindowStateChanged;
        inited = true;
    }

    private void OnParentWindowStateChanged(UIBaseWindow.WindowState state)
    {
        if (state == UIBaseWindow.WindowState.CloseAnimation)
        {
            CloseWindow();
        }
        if (state == UIBaseWindow.WindowState.Closed)
        {
            // inited returns to false only after the parent is fully closed, not when the close
            // animation starts.
            inited = false;
        }
    }
}
