/*
 * Tournament info popup. On open it highlights the sprite for the first tournament's league and
 * hides the game HUD. Its buttons open the helper popup or the tournament popup and close this
 * one, and Escape acts like the close button.
 */
using UnityEngine;

public class UITournamentEventInfoPopup : UIPopupWindow
{
    public GameObject[] choosedSprites;
    public string hidePopupName = "TournamentEventHelperPopup";
    public string closePopupName = "TournamentEventPopup";
    string tournamentId = "TournamentEvent";

    public void ShowInfo()
    {
        UIPopupWindow uIgift = MonoSingleton<UIMainController>.Instance.GetWindow<UIPopupWindow>(hidePopupName);
        uIgift.OpenPopup();
        CloseWindow();
    }

    public void CloseButton()
    {
        // A null name closes this popup without opening the tournament popup.
        if (closePopupName != null)
        {
            UIPopupWindow popupGift = MonoSingleton<UIMainController>.Instance.GetWindow<UIPopupWindow>(closePopupName);
            popupGift.OpenPopup();
        }

        CloseWindow();
    }

    public override void OpenWindow()
    {
        int bonusLeague = -1;
        MonoSingleton<GameController>.Instance.EventController.TryGetByKey(
            tournamentId,
            out var eventItem
        );
        TournamentEventItem tournamentEventITem = eventItem as TournamentEventItem;
        bonusLeague = tournamentEventITem.GetFirstTournament().League;

        // For league 2, only choosedSprites[2] is shown; a league of 0 or less leaves every sprite
        // as it was, so index 0 is never selected here.
        if (bonusLeague > 0)
        {
            for (int i = 0; i < choosedSprites.Length; i++)
            {
                if (i == bonusLeague)
                {
                    choosedSprites[i].SetActive(true);
                }
                else
                {
                    choosedSprites[i].SetActive(false);
                }
            }
        }

        UIGameWindow gameWindow =
            MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");

        // HUD hiding is skipped when the GameUI window is not found.
        if(gameWindow!=null)
        gameWindow.HideHUD();
        base.OpenWindow();
    }

    public override void TryCloseWindowByEscapeButton()
    {
        CloseButton();
    }
}
