/*
 * Progress bar that places a part at a given value and adds no second part for a value already
 * present.
 */
using UnityEngine;

public class UIProgressBarWithEqualGap : UIProgressBarWithCustomParts
{
    public override void CreatePart(int index, int value, int realValue = -1)
    {
        if (m_Parts.FindIndex(x => x.GetValue() == value) == -1)
        {
            var copy = this.InstantiateClone(m_Template, m_Root, Sibling.SetAsLastSibling, true);

            // Shows realValue when given, while the anchors still follow value.
            copy.SetValue(realValue != -1 ? realValue : value);

            var rectTransform = (RectTransform) copy.transform;

            rectTransform.anchorMin = GetMinAnchorValue(value);
            rectTransform.anchorMax = GetMaxAnchorValue(value);
            rectTransform.anchoredPosition = Vector2.zero;
            m_Parts.Add(copy);
        }
    }
}
