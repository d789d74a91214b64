/*
 * Replaces straight path segments with spiral approaches: for each pair of consecutive waypoints
 * in a snapshot of the path, MakePathSmooth inserts points on a spiral centred on the second
 * waypoint. After each segment it drops leading path points that lie more than 50 units from the
 * bird. MoveMethod only defers to the base movement.
 */
using System.Collections.Generic;
using UnityEngine;

public class BirdMovementController : MovementController
{
    [Header("X = stretchX * angle * Mathf.Cos(angle) / Mathf.PI + offsetX")]
    [Header("Z = stretchZ * angle * Mathf.Sin(angle) / Mathf.PI + offsetZ")]
    [Header("angle += deltaAngle")]
    public float deltaAngle = 0.2f;

    public float stretchX = 10;
    public float stretchZ = 10;
    public int smoothCount = 40;

    public override void MakePathSmooth()
    {
        if (Path.Count < 2)
        {
            return;
        }

        // The copy keeps the original waypoints to pair up while Path grows with inserted points.
        List<IWaypoint> source = new List<IWaypoint>(Path);
        for (int i = 0, count = source.Count - 1; i < count; i++)
        {
            IWaypoint waypoint = source[i];
            int listIndex = Path.IndexOf(waypoint);
            IWaypoint waypoint2 = source[i + 1];
            // The starting angle scales with segment length: deltaAngle 0.2 and distance 10 give
            // 0.2*π*10 ≈ 6.28, so 32 points are inserted (6.28, 6.08, … 0.08), the first at radius
            // stretchX*6.28/π = 20.
            float angle = deltaAngle * Mathf.PI * Vector3.Distance(waypoint.position, waypoint2.position);

            float x = waypoint.position.x;
            float y = waypoint2.position.y;
            float z = waypoint.position.z;
            while (angle > 0)
            {
                x = stretchX * angle * Mathf.Cos(angle) / Mathf.PI + waypoint2.position.x;
                z = stretchZ * angle * Mathf.Sin(angle) / Mathf.PI + waypoint2.position.z;

                Path.Insert(listIndex + 1,
                    new Waypoint(new Vector3(x, y, z)));

                angle -= deltaAngle;
                // Advancing the index keeps the points in decreasing-angle order, so the spiral
                // tightens toward the second waypoint.
                ++listIndex;
            }

            float maxDistance = 50;

            // Removal stops at the first point within range, so only a leading run of far points
            // is dropped.
            for (int j = 0; j < Path.Count; j++)
            {
                float distance = Vector3.Distance(_transform.position, Path[j].position);

                if (distance > maxDistance)
                {
                    Path.Remove(Path[j--]);
                }
                else
                {
                    break;
                }
            }
        }
    }

    protected override void MoveMethod()
    {
        base.MoveMethod();
    }
}
