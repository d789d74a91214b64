using TMPro;
using UnityEngine;

/// <summary>
/// A state element of an event's progress that also shows its step number.
/// </summary>
public class UIEventStateElement : UIStateElement
{
    [SerializeField]
    private TMP_Text numberText;

    public virtual void SetState(int state, int number)
    {
        SetState(state);

        if (numberText)
        {
            numberText.text = number.ToString();
        }
    }
}
