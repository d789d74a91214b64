/*
 * Lays out all children in one row of equal cells. It can add an extra gap after every
 * m_ConstraintCount children, and it can bend the row into a circular arc with a per-child tilt.
 * Unity's layout system first calls the CalculateLayoutInput methods for size. It then calls
 * SetLayoutHorizontal, which only anchors and sizes children, and then SetLayoutVertical, which
 * places them on both axes. Each pass rebuilds finishPosition, so the array holds the computed
 * positions only after the vertical pass. With turnOffLayout set, children get x 0 and their y is
 * not set, but finishPosition still records where they would go.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Layout/Horizontal Grid Layout Group", 153)]
public class UIHorizontalGridLayout : LayoutGroup
{
    public enum Corner
    {
        UpperLeft = 0,
        UpperRight = 1,
        LowerLeft = 2,
        LowerRight = 3
    }

    public enum Axis
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum Constraint
    {
        Flexible = 0,
        FixedColumnCount = 1,
        FixedRowCount = 2
    }

    [SerializeField]
    protected Corner m_StartCorner = Corner.UpperLeft;

    protected Axis m_StartAxis = Axis.Horizontal;

    [SerializeField]
    protected Vector2 m_CellSize = new Vector2(100f, 100f);

    [SerializeField]
    protected Vector2 m_Spacing = Vector2.zero;

    [SerializeField]
    protected float m_GroupsSpace=0f;

    [SerializeField]
    protected float m_CurveScale = 0f;

    protected Constraint m_Constraint = Constraint.FixedRowCount;

    [SerializeField]
    protected int m_ConstraintCount = 3;

    [SerializeField]
    protected bool m_CurveRotation = true;
    public bool turnOffLayout = false;

    /// <summary>
    /// Recomputed on every layout pass; index i matches rectChildren[i].
    /// </summary>
    protected Vector3[] m_finishPosition;

    public Corner startCorner { get { return m_StartCorner; } set { SetProperty(ref m_StartCorner, value); } }
    public Vector2 cellSize { get { return m_CellSize; } set { SetProperty(ref m_CellSize, value); } }
    public Vector2 spacing { get { return m_Spacing; } set { SetProperty(ref m_Spacing, value); } }
    public int constraintCount { get { return m_ConstraintCount; } set { SetProperty(ref m_ConstraintCount, Mathf.Max(1, value)); } }
    public float groupsSpace { get { return m_GroupsSpace; } set { SetProperty(ref m_GroupsSpace, Mathf.Max(0, value)); } }
    public float curveScale { get { return m_CurveScale; } set { SetProperty(ref m_CurveScale, value); } }
    public bool curveRotation { get { return m_CurveRotation; } set { SetProperty(ref m_CurveRotation, value); } }
    public Vector3[] finishPosition { get { return m_finishPosition; } }

    public override void CalculateLayoutInputHorizontal()
    {
        base.CalculateLayoutInputHorizontal();

        // Minimum and preferred width cover the padding plus a single cell, so the reported width
        // does not grow with the child count. Flexible width is -1.
        SetLayoutInputForAxis(padding.horizontal + (cellSize.x + spacing.x) - spacing.x, padding.horizontal + (cellSize.x + spacing.x) - spacing.x, -1, 0);
    }

    public override void CalculateLayoutInputVertical()
    {
        int minRows = 0;
        minRows = 1;
       

        // Height likewise covers the padding plus one row.
        var minSpace = padding.vertical + (cellSize.y + spacing.y) * minRows - spacing.y;
        SetLayoutInputForAxis(minSpace, minSpace, -1, 1);
    }

    public override void SetLayoutHorizontal()
    {
        SetCellsAlongAxis(0);
    }

    public override void SetLayoutVertical()
    {
        SetCellsAlongAxis(1);
    }

    private void SetCellsAlongAxis(int axis)
    {
        int cnt=  rectChildren.Count;
        m_finishPosition = new Vector3[cnt];
        if (axis == 0)
        {
            // Only set the sizes
            for (int i = 0; i < cnt; i++)
            {
               
                var rect = rectChildren[i];



                // Marks these properties as driven by this layout. The top-left anchors
                // (Vector2.up) are the reference point that SetChildAlongAxis positions from.
                m_Tracker.Add(this, rect,
                    DrivenTransformProperties.AnchoredPositionX |
                    DrivenTransformProperties.AnchoredPositionY |
                    DrivenTransformProperties.AnchorMinX |
                    DrivenTransformProperties.AnchorMinY |
                    DrivenTransformProperties.AnchorMaxX |
                    DrivenTransformProperties.AnchorMaxY |
                    DrivenTransformProperties.SizeDeltaX |
                    DrivenTransformProperties.SizeDeltaY);

                rect.anchorMin = Vector2.up;
                rect.anchorMax = Vector2.up;
                rect.sizeDelta = cellSize;
            }
            return;
        }

        int cellCountX = 1;

        // This local shadows the constraintCount property and stays 1. As a result, cellCountX
        // equals the child count and every child sits in one row, with positionX equal to i and
        // positionY equal to 0.
        int constraintCount = 1;
        constraintCount = 1;

        cellCountX = Mathf.CeilToInt(cnt / (float)constraintCount - 0.001f);

        // Right-hand corners (UpperRight, LowerRight) give cornerX 1 and reverse the order: with 4
        // children, child 0 lands in column 3. The lower corners flip rows, which has no effect
        // with a single row.
        int cornerX = (int)startCorner % 2;
        int cornerY = (int)startCorner / 2;


        int cellsPerMainAxis, actualCellCountX, actualCellCountY;
        cellsPerMainAxis = cellCountX;
        actualCellCountX = Mathf.Clamp(cellCountX, 1, cnt);
        actualCellCountY = Mathf.Clamp(constraintCount, 1, Mathf.CeilToInt(cnt / (float)cellsPerMainAxis));

        // Example: 4 cells 100 wide with spacing 10 need 430 across. GetStartOffset uses this
        // width and childAlignment to place the row inside the padded rect.
        Vector2 requiredSpace = new Vector2(
                actualCellCountX * cellSize.x + (actualCellCountX - 1) * spacing.x,
                actualCellCountY * cellSize.y + (actualCellCountY - 1) * spacing.y
            );
        var startOffset = new Vector2(GetStartOffset(0, requiredSpace.x), GetStartOffset(1, requiredSpace.y));

        for (int i = 0; i < cnt; i++)
        {
            int positionX;
            int positionY;
            positionX = i % cellsPerMainAxis;
            positionY = i / cellsPerMainAxis;

            if (cornerX == 1)
                positionX = actualCellCountX - 1 - positionX;
            if (cornerY == 1)
                positionY = actualCellCountY - 1 - positionY;


            // Each completed group of m_ConstraintCount children shifts later children by
            // m_GroupsSpace. With a count of 3 and a gap of 20, children 0–2 get 0, children 3–5
            // get 20 and children 6–8 get 40.
            if (m_GroupsSpace > 0)
            {
                if (turnOffLayout)
                {
                    SetChildAlongAxis(rectChildren[i], 0, 0, cellSize[0]);
                }
                else
                {
                    SetChildAlongAxis(rectChildren[i], 0, startOffset.x + (cellSize[0] + spacing[0] ) * positionX + Mathf.Floor(i / (float)m_ConstraintCount) * m_GroupsSpace , cellSize[0]);
                }
                m_finishPosition[i].x = startOffset.x + (cellSize[0] + spacing[0]) * positionX + Mathf.Floor(i / (float)m_ConstraintCount) * m_GroupsSpace;
            }
            else
            {
                if (turnOffLayout)
                {
                    SetChildAlongAxis(rectChildren[i], 0, 0, cellSize[0]);
                }
                else
                {
                    SetChildAlongAxis(rectChildren[i], 0, startOffset.x + (cellSize[0] + spacing[0]) * positionX, cellSize[0]);
                }
                m_finishPosition[i].x = startOffset.x + (cellSize[0] + spacing[0]) * positionX;
            }

            // A non-zero curveScale acts as a circle radius. The vertical offset is the radius
            // minus the square root of (radius² minus x²), where x is the child's placed x or,
            // with layout off, its recorded x. Example: radius 500 at x 300 gives 500 - 400 = 100.
            // Abs keeps the root defined when |x| exceeds the radius.
            if (!Mathf.Approximately(curveScale, 0))
            {
                float finalCurveScale;
                if(!turnOffLayout)
                    finalCurveScale = curveScale - Mathf.Sqrt(Mathf.Abs(curveScale * curveScale - Mathf.Pow(rectChildren[i].localPosition.x, 2)));
                else
                    finalCurveScale = curveScale - Mathf.Sqrt(Mathf.Abs(curveScale * curveScale - Mathf.Pow(m_finishPosition[i].x, 2)));

                // The curved y also adds spacing.y times (child count - 1).
                if(!turnOffLayout)
                    SetChildAlongAxis(rectChildren[i], 1, startOffset.y + (cellSize[1] + spacing[1]) * positionY + finalCurveScale + spacing.y * (cnt-1), cellSize[1]);
                m_finishPosition[i].y = startOffset.y + (cellSize[1] + spacing[1]) * positionY - finalCurveScale + spacing.y * (cnt - 1);

                if (curveRotation)
                {
                    // Acos of x over the radius gives radians, which are converted to degrees.
                    // Subtracting 90 leaves a child at x 0 upright; with radius 500, a child at x
                    // 250 is tilted by -30.
                    rectChildren[i].localEulerAngles = new Vector3(0, 0, Mathf.Acos(rectChildren[i].localPosition.x / curveScale) * 57.29578f - 90);
                }
            }
            else
            {
                if (!turnOffLayout)
                    SetChildAlongAxis(rectChildren[i], 1, startOffset.y + (cellSize[1] + spacing[1]) * positionY, cellSize[1]);
                m_finishPosition[i].y = startOffset.y + (cellSize[1] + spacing[1]) * positionY;
            }

        }
    }
}
