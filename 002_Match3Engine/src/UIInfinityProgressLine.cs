/*
 * Maps a level range onto the progress line, shifting levels so the line starts at minStartValue.
 * Element states are set only after the line renderer has points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIInfinityProgressLine : UIProgressLine
{
    protected int minStartValue;
    protected int maxStartValue;

    protected override void SetElementsState()
    {
        StartCoroutine(WaitUntilReady());
    }

    private IEnumerator WaitUntilReady()
    {
        // Waits for PointsToDraw, because assigning Childrens below evaluates points on the line
        // to place each element.
        yield return new WaitUntil(() => layout.lineRenderer.PointsToDraw > 0);
        var transforms = new List<Transform>();

        for (int i = 0; i < elements.Count; i++)
        {
            var state = State(i, needValue);
            elements[i].SetState(state, i + minStartValue);
            transforms.Add(elements[i].transform);
        }

        layout.Childrens = transforms;
    }

    public void SetData(int needValue, int minStartValue, int maxStartValue)
    {
        this.minStartValue = minStartValue;
        // The maximum is made inclusive. For levels 3 to 7 with current 5, size is 8 - 3 = 5, and
        // with no existing elements the base creates 4 of them, labelled 3 to 6. Index 2, level 5,
        // gets state 1.
        ++maxStartValue;
        this.maxStartValue = maxStartValue;
        
        var size = maxStartValue - minStartValue;

        base.SetData(size, needValue - minStartValue, 0, false);
        layout.lineRenderer.SetVerticesDirty();
    }
}
