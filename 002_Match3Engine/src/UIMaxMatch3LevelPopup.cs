/*
 * Tells the player that the last available level or quest is reached, depending on blockType.
 * Opening sets the matching localized label and shows only that type's button block. The back
 * action opens the infinity levels event for the level variant, starting it first if needed, and
 * just closes for the quest variant.
 */
using System;
using TMPro;
using UnityEngine;

public class UIMaxMatch3LevelPopup : UIPopupWindow
{
    public enum BlockProgressType
    {
        Level,
        Quest
    }

    public TMP_Text mainLabel;

    public BlockProgressType blockType;

    [SerializeField]
    private GameObject maxQuestButtonBlock;

    [SerializeField]
    private GameObject maxMatch3LevelButtonBlock;

    public override void OpenWindow()
    {
        base.OpenWindow();
        switch (blockType)
        {
        case BlockProgressType.Level:
            mainLabel.text = Language.Get("MaxMatch3LevelPopup.Text", "Common");
            break;
        case BlockProgressType.Quest:
            mainLabel.text = Language.Get("MaxMatch3QuestPopup17.Text", "Common");
            break;
        }
        SwitchButtonBlocks(blockType.Equals(BlockProgressType.Level));
    }

    /// <summary>
    /// Sets the label from the given key before the base open, but unlike the parameterless
    /// overload it does not switch the button blocks.
    /// </summary>
    public void OpenWindow(string text)
    {
        mainLabel.text = Language.Get(text, "Common");
        base.OpenWindow();
    }

    public override void CloseWindow()
    {
        base.CloseWindow();
    }

    public void BackTapReaction()
    {
        if (blockType.Equals(BlockProgressType.Level))
        {
            OpenInfinityLevelsPopup();
        }
        else
        {
            CloseWindow();
        }
    }

    public void OpenInfinityLevelsPopup()
    {
        EventItem value;
        // With no event under that key, the popup just closes.
        if (MonoSingleton<GameController>.Instance.EventController.TryGetByKey("InfinityLevels", out value))
        {
            InfinityLevelsEventItem infinityLevelsEventItem = value as InfinityLevelsEventItem;
            if (infinityLevelsEventItem != null)
            {
                if (!infinityLevelsEventItem.IsStarted())
                {
                    infinityLevelsEventItem.StartEvent();
                }
                CloseWindow();
                infinityLevelsEventItem.ShowPopup();
            }
        }
        else
        {
            CloseWindow();
        }
    }

    /// <summary>
    /// true shows the level buttons and hides the quest buttons, and false does the reverse.
    /// </summary>
    private void SwitchButtonBlocks(bool blockCondition)
    {
        maxQuestButtonBlock.SetActive(!blockCondition);
        maxMatch3LevelButtonBlock.SetActive(blockCondition);
    }
}
