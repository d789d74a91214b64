/*
 * Shows one of the states objects by index and hides the one shown before, ignoring indices
 * outside the array. If a canvas is set, it is turned off during the swap.
 */
using UnityEngine;

public class UIStateElement : MonoBehaviour
{
    [SerializeField]
    private int startState = 0;

    public Canvas elementCanvas;
    public GameObject[] states = new GameObject[0];

    private int m_currentState;

    protected virtual void OnDestroy()
    {
    }

    public virtual void SetState(int state)
    {
        if ((states.Length <= state) || (0 > state))
        {
            return;
        }

        if (elementCanvas)
        {
            elementCanvas.enabled = false;
        }

        // m_currentState starts at 0, so the first call hides states[0]. The states array must be
        // non-empty and hold no null at the current index.
        states[m_currentState].SetActive(false);
        states[state].SetActive(true);

        if (elementCanvas)
        {
            elementCanvas.enabled = true;
        }

        m_currentState = state;
    }

    public virtual GameObject GetState(int index)
    {
        if (index >= states.Length || index < 0)
        {
            return null;
        }

        return states[index];
    }

    /// <summary>
    /// Applies startState when the array holds at least one non-null entry. Repeated calls inside
    /// the loop end in the same state.
    /// </summary>
    public void OnApplyPrefab()
    {
        for (int i = 0; i < states.Length; i++)
        {
            if (states[i] == null) continue;
            SetState(startState);
        }
    }
}
