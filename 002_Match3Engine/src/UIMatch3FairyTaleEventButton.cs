/*
 * A match-3 start button bound to an event item. Init runs only once; it stores the item,
 * registers the click listener and sets the timer state. OnEnable repeats that setup after Init
 * and does nothing before it, without calling the base OnEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIMatch3FairyTaleEventButton : UIMatch3EventButton
{
    private bool _inited;

    public void Init(EventItem eventItem)
    {
        if(_inited)
        {
            return;
        }
        _inited = true;
        m_SpecialEvent = eventItem;
        InitComponents();
    }

    public override void OnEnable()
    {
        if(_inited)
            InitComponents();
    }

    private void InitComponents()
    {
        if(button)
        {
            button.onClick.AddListener(OnClickButton);
        }

        // The timer is shown only for an assigned event that reports itself as timed.
        if (m_SpecialEvent != null && m_SpecialEvent.IsTimedEvent())
        {
            SetTimer(true);
        }
        else
        {
            SetTimer(false);
        }
    }
}
