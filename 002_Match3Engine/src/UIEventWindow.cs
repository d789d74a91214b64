/*
 * Base popup for special events. It keeps the event item passed to Init and a serialized Sibling
 * value, and exposes both through overridable properties.
 */
using Match3Engine.Core.EventSystem;
using UnityEngine;

public class UIEventWindow : UIPopupWindow
{
    [SerializeField]
    [Header("UIEventWindow")]
    protected SpecialEventItem m_Item;
    
    [SerializeField]
    protected Sibling m_Sibling;
    
    public virtual Sibling Sibling
    {
        get { return m_Sibling; }
        set { m_Sibling = value;}
    }

    public virtual SpecialEventItem Item
    {
        get { return m_Item; }
    }

    public virtual void Init(SpecialEventItem item)
    {
        m_Item = item;
    }
}
