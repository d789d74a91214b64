/*
 * Tournament start popup whose description says either that the player can join or which level and
 * quest are still needed. The text is built each time the window opens.
 */
using TMPro;
using UnityEngine;

public class UITournamentStartPopup : UIPopupWindow
{
    [Header("TournamentStartPopup")] public string readyTextKey;
    public string notReadyTextKey;

    [SerializeField] private TMP_Text descriptionText;
    private TournamentEventItem tItem;
    private string notReadyText;

    public void Init(TournamentEventItem item)
    {
        // Only the first item is kept; later Init calls are ignored.
        if (tItem != null) return;
        tItem = item;
    }

    public override void OpenWindow()
    {
        // The description is set before the base open so the window shows current join status.
        SetDescriptionText();
        base.OpenWindow();
    }

    private void SetDescriptionText()
    {
        if (tItem.CanJoinTournament())
        {
            descriptionText.text = Language.Get(readyTextKey, "Tournaments");
        }
        else
        {
            FormantNotReadyText();
            descriptionText.text = notReadyText;
        }
    }

    private void FormantNotReadyText()
    {
        // Both condition nodes are expected among the item's conditions; if either is missing, the
        // lookups below fail.
        var match3Level =
            tItem.Conditions.Find(x => x is Assets.Scripts.Cutscene.Match3LevelConditionNode) as
                Assets.Scripts.Cutscene.Match3LevelConditionNode;
        var questNode =
            tItem.Conditions.Find(x => x is Assets.Scripts.Cutscene.CompleteQuestConditionNode) as
                Assets.Scripts.Cutscene.CompleteQuestConditionNode;

        // Shows one less than LevelCount: a LevelCount of 15 appears as 14.
        int minMatch3Level = match3Level.LevelCount - 1;
        string questName = Language.Get(questNode.QuestName + ".Title", "Quests");
        string notReadyText = Language.Get(notReadyTextKey, "Tournaments");
        // The local notReadyText holds the format, and the field receives the result with {0} as
        // the level and {1} as the localized quest title.
        this.notReadyText = string.Format(notReadyText, minMatch3Level, questName);
    }
}
