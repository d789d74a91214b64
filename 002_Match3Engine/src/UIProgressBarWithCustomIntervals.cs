/*
 * Moves a marker between checkpoint transforms so that its position tracks a value against the
 * thresholds in values. Only x or only y changes, depending on axis. Init must run before SetData,
 * because it stores the thresholds and records the marker's start position, which is used for
 * values below the first threshold. The abstract UIProgress overload does nothing here.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBarWithCustomIntervals : UIProgress
{
    [SerializeField]
    protected RectTransform target;
    [SerializeField]
    protected int[] values;
    
    protected Vector3 startTargetPosition;

    [SerializeField]
    protected List<RectTransform> checkPoints = new List<RectTransform>();

    [SerializeField]
    protected UIHorizontalGridLayout.Axis axis = UIHorizontalGridLayout.Axis.Vertical;

    public Vector3 TargetPosition => target.position;

    public void Init(int[] values)
    {
        this.values = values;
        startTargetPosition = target.position;
    }


    public void SetData(int value)
    {

        // values[i] pairs with checkPoints[i]. Fewer than two values move nothing, and a value
        // above the last threshold leaves the marker where it is.
        for (int i = 0; i < values.Length - 1; i++)
        {
            var left = values[i];
            var right = values[i + 1];

            var leftPos = checkPoints[i].transform.position;
            var rightPos = checkPoints[i + 1].transform.position;

            // Example: values [0, 10, 30] with value 20 falls in (10, 30] with k 0.5, so the
            // marker sits halfway between checkpoints 1 and 2.
            if (value <= right && value > left)
            {
                var k = (value - left) / (float)(right - left);
                // Any axis other than Vertical moves x.
                target.position = axis != UIHorizontalGridLayout.Axis.Vertical ? new Vector3((rightPos.x - leftPos.x) * k + leftPos.x, target.position.y) : new Vector3(target.position.x, (rightPos.y - leftPos.y) * k + leftPos.y);
                return;
            }

            // Values at or below the first bound are interpolated from the start position; a zero
            // left bound places the marker on the first checkpoint.
            if (value <= left)
            {
                var k = left == 0 ? 1f : value / (float)left;
                target.position =  axis != UIHorizontalGridLayout.Axis.Vertical ? new Vector3((leftPos.x - startTargetPosition.x) * k + startTargetPosition.x, target.position.y) : new Vector3(target.position.x, (leftPos.y - startTargetPosition.y) * k + startTargetPosition.y);
                return;
            }
        }
    }

    public override void SetData(int maxValue, int needValue, int oldValue, bool needAnimation, bool isFull = false)
    {
    }
}

public abstract class UIProgress : MonoBehaviour
{
    public abstract void SetData(int maxValue, int needValue, int oldValue, bool needAnimation = true, bool isFull = false);
}
