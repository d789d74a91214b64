/*
 * Enables the back and close buttons while the current level is below the block's maximum and
 * disables both once it reaches it. It also reports whether both buttons are interactable.
 */
using UnityEngine.UI;

public class UIInfinityPopupButtonsEventItemHandler : UIInfinityLevelsEventItemHandler 
{
    public Button backButton;
    public Button closeButton;

    public override void OnInit(InfinityLevelsEventItem item)
    {
        base.OnInit(item);
    }

    public override void UpdateProgress(InfinityLevelsEventItem item)
    {
        InfinityLevelEventPart levelPart = item.GetPart<InfinityLevelEventPart>();
        if (levelPart)
        {
            var levelBlock = levelPart.GetBlock();
            // Without a level part, the buttons keep their previous state.
            if (levelBlock.currentLevel >= levelBlock.maxLevel)
            {
                backButton.interactable = false;
                closeButton.interactable = false;
            }
            else
            {
                backButton.interactable = true;
                closeButton.interactable = true;
            }
        }
    }

    public bool GetButtonCondition()
    {
        // Used by the popup's escape handling.
        return backButton.interactable && closeButton.interactable;
    }
}
