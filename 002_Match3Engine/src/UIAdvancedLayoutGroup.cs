using UnityEngine.UI;

/// <summary>
/// Grid layout that callers rebuild at once after adding or removing children.
/// </summary>
public class UIAdvancedLayoutGroup : GridLayoutGroup
{
    public void RebuildLayout()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);
    }
}
