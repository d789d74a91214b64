/*
 * A slider-based progress bar that places marker parts at chosen values. MinValue and MaxValue
 * keep the backing fields and the Slider in step. CurrentValue clamps writes into that range.
 * CreatePart clones the template under m_Root and anchors each clone at value / max along the bar,
 * so MaxValue has to be set to a nonzero value before parts are created.
 */
using System.Collections.Generic;
using UnityEngine;


public class UIProgressBarWithCustomParts : UIProgressBar
{
    [SerializeField]
    protected bool isHorizontal;
    [SerializeField]
    protected int m_MinValue;
    [SerializeField]
    protected int m_MaxValue;
    [SerializeField]
    protected RectTransform m_Root;
    [SerializeField]
    protected UIProgressBarPart m_Template;

    public List<UIProgressBarPart> m_Parts = new List<UIProgressBarPart>();

    public int MinValue
    {
        get
        {
            return m_MinValue;
        }
        set
        {
            m_MinValue = value;
            Slider.minValue = value;
        }
    }
    /// <summary>
    /// Values at or past the Slider's bounds snap to the stored min or max. For example, with a
    /// range of 0 to 12, setting 15 gives 12 and setting -2 gives 0.
    /// </summary>
    public int CurrentValue
    {
        get
        {
            return (Slider == null) ? 0 : (int)Slider.value;
        }
        set
        {
            if(value >= Slider.maxValue)
            {
                Slider.value = m_MaxValue;
            }
            else if(value <= Slider.minValue)
            {
                Slider.value = m_MinValue;
            }
            else
            {
                Slider.value = value;
            }
        }
    }
    public int MaxValue
    {
        get
        {
            return m_MaxValue;
        }
        set
        {
            m_MaxValue = value;
            Slider.maxValue = value;
        }
    }

    /// <summary>
    /// A value that already has a part is skipped, so each value gets at most one marker. The
    /// anchors collapse to a line at the value's fraction, and a zero anchored position places the
    /// part on that line.
    /// </summary>
    public virtual void CreatePart(int index, int value)
    {
        if(m_Parts.FindIndex(x => x.GetValue() == value) == -1)
        {
            UIProgressBarPart part = this.InstantiateClone(m_Template, m_Root, Sibling.SetAsLastSibling, true);
            part.SetValue(value);
            RectTransform rect = part.transform as RectTransform;
            rect.anchorMin = GetMinAnchorValue(value);
            rect.anchorMax = GetMaxAnchorValue(value);
            rect.anchoredPosition = Vector2.zero;
            m_Parts.Add(part);
        }
    }
    public virtual void CreatePart(int index, int value, int realValue = -1)
    {
    }

    /// <summary>
    /// The fraction runs across the bar's length, while the cross axis spans 0 to 1. For example, a
    /// horizontal bar with max 12 and point 3 gets anchorMin (0.25, 0) and anchorMax (0.25, 1).
    /// </summary>
    public Vector2 GetMaxAnchorValue(int point)
    {
        if(isHorizontal)
        {
            return new Vector2((float)point / (float)m_MaxValue, 1f);
        }
        else
        {
            return new Vector2(1f, (float)point / (float)m_MaxValue);
        }
    }

    public Vector2 GetMinAnchorValue(int point)
    {
        if(isHorizontal)
        {
            return new Vector2((float)point / (float)m_MaxValue, 0f);
        }
        else
        {
            return new Vector2(0f, (float)point / (float)m_MaxValue);
        }
    }
}
