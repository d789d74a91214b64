/*
 * Editor gizmo that previews a Bézier curve starting at this transform. With point1 and point2 set
 * it draws the quadratic curve; with point3 also set it draws the cubic curve as well. Each curve
 * gets a sphere at parameter range.
 */
using System;
using UnityEngine;

public class SimpleBezierPathPreview : MonoBehaviour
{
    public Transform point1;
    public Transform point2;
    public Transform point3;
    
    [Range(0, 1)]
    public float range;

    private void OnDrawGizmos()
    {
        // Twenty samples give 19 line segments.
        Vector3[] points = new Vector3[20];
        Vector3 lastPoint = new Vector3();
        
        if (point1 && point2)
        {
            SimpleBezierPath.GetPath(transform.position,point1.position, point2.position, ref points);
            SimpleBezierPath.DebugDrawPath(points);
            SimpleBezierPath.CalculateBezierPoint(range, transform.position,point1.position, point2.position, ref lastPoint);
            // The sphere radius is 1 world unit.
            Gizmos.DrawSphere(lastPoint,1);
        }
        
        // With all three points set, both curves are drawn, and the cubic one reuses the same
        // points array.
        if (point1 && point2 && point3)
        {
            SimpleBezierPath.GetPath(transform.position,point1.position, point2.position, point3.position, ref points);
            SimpleBezierPath.DebugDrawPath(points);
            SimpleBezierPath.CalculateBezierPoint(range, transform.position,point1.position, point2.position, point3.position, ref lastPoint);
            Gizmos.DrawSphere(lastPoint,1);
        }
    }
}
