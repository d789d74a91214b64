/*
 * Grid variant of the controlled layout: the active children go into cells of one fixed size, and
 * the whole block is centred on the parent's centre.
 */
using UnityEngine;

namespace ControlledLayout
{
    /// <summary>
    /// Controlled layout in rows of equal cells, filled left to right and top to bottom, centered.
    /// </summary>
    public class UIControlledGrid : UIControlledLayout
    {
        public int columns = 3;
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 cellSpacing;

        public override void CalculateLayout()
        {
            var children = GetActiveChildren();
            if (children.Count == 0)
            {
                return;
            }
            // With columns 3, zero spacing and five children in 100-unit cells, this gives 3
            // columns, 2 rows and a start of (-100, 50). Child 4 lands at (0, -50), so the short
            // last row starts at the left column.
            int cols = Mathf.Clamp(columns, 1, children.Count);
            int rows = Mathf.CeilToInt(children.Count / (float)cols);
            Vector2 step = cellSize + cellSpacing;
            Vector2 start = new Vector2(-(cols - 1) * step.x * 0.5f, (rows - 1) * step.y * 0.5f);
            for (int i = 0; i < children.Count; i++)
            {
                PlaceChild(children[i], start + new Vector2(step.x * (i % cols), -step.y * (i / cols)));
            }
        }
    }
}
