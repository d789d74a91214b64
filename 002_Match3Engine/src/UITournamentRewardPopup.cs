/*
 * Reward popup that, after the base opening, puts the tournament part's position, wrapped in a
 * TextMeshPro colour tag of _positionColor, into the {0} slot of the localized award text.
 * tournamentPart must be set before the popup opens.
 */
using System;
using TMPro;
using UnityEngine;

public class UITournamentRewardPopup : UIRewardPopup
{
    [SerializeField]
    private Color _positionColor;

    [SerializeField]
    private TMP_Text _getAwardText;

    [SerializeField]
    private Localize _getAwardLocalize;

    [NonSerialized]
    [HideInInspector]
    public TournamentPart tournamentPart;

    public override void OpenWindow()
    {
        base.OpenWindow();

        string position = string.Format("<#{0}>", ColorUtility.ToHtmlStringRGB(_positionColor)) + tournamentPart.Position + "</color>";
        _getAwardText.text = string.Format(_getAwardLocalize.GetText(), position);
    }
}
