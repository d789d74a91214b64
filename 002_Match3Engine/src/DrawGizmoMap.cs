/*
 * Draws editor gizmo guide grids: a 2:1 isometric diamond lattice, optional horizontal and
 * vertical lines through its rows, and two mirrored families of sloped lines set by k, b, size and
 * step.
 */
using UnityEngine;

public class DrawGizmoMap : MonoBehaviour
{
    public Color gizmoColor;
    public int halfLongDiagonal = 40;
    
    private float y1;
    private float y2;

    public bool drawOrthographicGrid;
    public bool drawHorizontalGrid;
    public bool drawVerticalGrid;
    public bool drawLinesGrid;

    [Space]
    public float k;
    public float b;

    public float size;
    public float step;

    void OnDrawGizmos()
    {
        Gizmos.color = gizmoColor;
        // x steps by 0.25 across [-halfLongDiagonal, 0); with halfLongDiagonal 40, x = -40 gives
        // y1 = 0 and y2 = 20, and each step lowers y1 by 0.125.
        for (float x = -halfLongDiagonal; x < 0; x += 0.25f)
        {
            y1 = (-x) * 0.5f - halfLongDiagonal / 2f;
            y2 = -(x + halfLongDiagonal) * 0.5f + halfLongDiagonal / 2f;

            if (drawOrthographicGrid)
            {
                // Endpoints differ by halfLongDiagonal in x and by halfLongDiagonal/2 in y, so
                // each line has slope 1/2; the negated-y twin has slope -1/2.
                Gizmos.DrawLine(new Vector3(x + 0.25f, y1), new Vector3(x + 0.25f + halfLongDiagonal, y2));
                Gizmos.DrawLine(new Vector3(x + 0.25f, -y1), new Vector3(x + 0.25f + halfLongDiagonal, -y2));
            }

            if (drawHorizontalGrid)
            {
                Gizmos.DrawLine(new Vector3(x + 0.25f, y1),  new Vector3(x + 0.25f + 2 * halfLongDiagonal, y1));
                Gizmos.DrawLine(new Vector3(x + 0.25f, -y1), new Vector3(x + 0.25f + 2 * halfLongDiagonal, -y1));
            }

            if (drawVerticalGrid)
            {
                Gizmos.DrawLine(new Vector3(x + 0.25f, y1),  new Vector3(x + 0.25f, -y1));
                Gizmos.DrawLine(new Vector3(x + 0.25f + halfLongDiagonal, y2), new Vector3(x + 0.25f + halfLongDiagonal, -y2));
            }
        }
        if (drawLinesGrid)
            DrawLinesGrid();
    }

    private void DrawLinesGrid()
    {
        // A non-positive step would never advance x, so the loop below would not end.
        if (step <= 0)
        {
            Debug.LogError("Set step > 0");
            return;
        }

        var x = -size;
        var b1 = b;
        var b2 = -b;
        var k = this.k;

        while (x < 0)
        {
            // Draws y = kx + b1 and its x-axis mirror y = -kx + b2 over a span of size; each pass
            // shifts the start and both intercepts by step.
            Gizmos.DrawLine(new Vector3(x, GetY(x, k, b1)), new Vector3(x + size, GetY(x + size, k, b1)));
            Gizmos.DrawLine(new Vector3(x, GetY(x, -k, b2)), new Vector3(x + size, GetY(x + size, -k, b2)));
            b1 += step;
            b2 -= step;
            x += step;
        }

    }

    private float GetY(float x, float k, float b)
    {
        return k * x + b;
    }
}
