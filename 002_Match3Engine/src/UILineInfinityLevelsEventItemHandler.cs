/*
 * Shows the level block on the progress line and writes maxLevel - 1 as the last level text, so a
 * maxLevel of 7 shows 6.
 */
using TMPro;
using UnityEngine;

public class UILineInfinityLevelsEventItemHandler : UIInfinityLevelsEventItemHandler
{
    public TMP_Text lastLevelText;
    public UIInfinityProgressLine progressBar;

    public override void UpdateProgress(InfinityLevelsEventItem item)
    {
        InfinityLevelEventPart levelPart = item.GetPart<InfinityLevelEventPart>();
        // Without a level part, nothing is updated.
        if (levelPart != null)
        {
            var levelBlock = levelPart.GetBlock();
            if (progressBar != null)
            {
                progressBar.SetData(levelBlock.currentLevel, levelBlock.minLevel, levelBlock.maxLevel);
            }
            if (lastLevelText != null)
            {
                lastLevelText.text = (levelBlock.maxLevel - 1).ToString();
            }
        }
    }
}
