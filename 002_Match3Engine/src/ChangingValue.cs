/*
 * Holds a struct value and raises a UnityEvent with the previous and new value whenever an
 * assignment changes it. Because this is a struct, each copy has its own value but shares the same
 * event object, so listeners added through one copy hear changes made through another.
 */
using System;
using UnityEngine.Events;

public struct ChangingValue<T>
    where T : struct
{
    [Serializable]
    public class ChangingValueEvent: UnityEvent<T, T>
    {}

    private T m_value;
    private ChangingValueEvent m_OnValueChanged;

    public ChangingValue(T value)
    {
        m_value = value;
        m_OnValueChanged = new ChangingValueEvent();
    }
    public ChangingValue(T value, UnityAction<T, T> onValueChanged)
    {
        m_value = value;
        m_OnValueChanged = new ChangingValueEvent();
        m_OnValueChanged.AddListener(onValueChanged);
    }

    public T Value
    {
        get
        {
            return m_value;
        }
        set
        {
            // Assigning an equal value does nothing, so setting 5 when the value is already 5
            // fires no event.
            if (!m_value.Equals(value))
            {
                T prevValue = m_value;
                m_value = value;
                EventHelper.SafeCall(m_OnValueChanged, prevValue, m_value);
            }
        }
    }

    public ChangingValueEvent OnValueChanged
    {
        get
        {
            // A default struct never ran a constructor, so the event is created here on first
            // access.
            if (m_OnValueChanged == null)
            {
                m_OnValueChanged = new ChangingValueEvent();
            }
            return m_OnValueChanged;
        }
    }
}
