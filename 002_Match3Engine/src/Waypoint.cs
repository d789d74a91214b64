using UnityEngine;

/// <summary>
/// A plain path point added between graph nodes when a path is smoothed or curved.
/// </summary>
public class Waypoint : IWaypoint
{
    public Waypoint(Vector3 position)
    {
        this.position = position;
    }

    public WaypointType waypointType => WaypointType.Point;

    public Vector3 position { get; set; }
}
