/*
 * Samples quadratic (three control points) and cubic (four control points) Bézier curves in the XY
 * plane into an array the caller supplies, and can draw the result as debug lines. GetPath fills
 * every slot at evenly spaced parameters from 0 to 1, and CalculateBezierPoint evaluates one
 * parameter.
 */
using UnityEngine;

public class SimpleBezierPath
{
    #region Two Points Variant
    
        public static void GetPath(Vector3 p0, Vector3 p1, Vector3 p2, ref Vector3[] points)
        {
            var numOfPints = points.Length;

            for (int i = 0; i < numOfPints; i++)
            {
                // The parameter runs from 0 to 1 inclusive, e.g. 5 points give 0, 0.25, 0.5, 0.75
                // and 1; a one-element array divides 0 by 0 and gets NaN.
                float norDist = (float) i / (float) (numOfPints - 1);
                // Passing the element by ref writes straight into the array slot.
                CalculateBezierPoint(norDist, p0, p1, p2, ref points[i]);
            }
        }
        
        public static void CalculateBezierPoint(float r, Vector3 p0, Vector3 p1, Vector3 p2,  ref Vector3 point)
        {
            float r2 = 1f - r;
            // Quadratic Bernstein weights, e.g. at r = 0.5 they are 0.25, 0.5 and 0.25. Only x and
            // y are written, so z keeps whatever the array already held.
            point.x = r2 * r2 * p0.x + 2f * r * r2 * p1.x + r*r * p2.x;
            point.y = r2 * r2 * p0.y + 2f * r * r2 * p1.y + r*r * p2.y;
        }
    #endregion

    #region Three Points Variant
        public static void GetPath(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, ref Vector3[] points)
        {
            var numOfPints = points.Length;

            for (int i = 0; i < numOfPints; i++)
            {
                float norDist = (float) i / (float) (numOfPints - 1);
                CalculateBezierPoint(norDist, p0, p1, p2, p3, ref points[i]);
            }
        }
        
        public static void CalculateBezierPoint(float r, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, ref Vector3 point)
        {
            float r2 = 1f - r;
            // Cubic Bernstein weights, e.g. at r = 0.5 they are 0.125, 0.375, 0.375 and 0.125; z
            // again stays untouched.
            point.x = r2 * r2 * r2 * p0.x + 3f * r * r2 * r2 * p1.x + 3f * r * r * r2 * p2.x  + r * r * r * p3.x;
            point.y = r2 * r2 * r2 * p0.y + 3f * r * r2 * r2 * p1.y + 3f * r * r * r2 * p2.y  + r * r * r * p3.y;
        }
    #endregion
    
    public static void DebugDrawPath(Vector3[] points)
    {
        for (int i = 0; i < points.Length - 1; i++)
        {
            // i % 2 is 0 or 1, so the segments alternate red and green, which shows the sampling.
            Debug.DrawLine(points[i], points[i+1], Color.Lerp(Color.red, Color.green, i % 2));
        }
    }
}
