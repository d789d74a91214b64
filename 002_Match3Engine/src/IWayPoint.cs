/*
 * Waypoint contract with a read-only waypointType and a settable position.
 */
using UnityEngine;

public interface IWaypoint
{
    WaypointType waypointType { get; }

    Vector3 position { get; set; }
}
