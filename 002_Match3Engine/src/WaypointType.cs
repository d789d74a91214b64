/// <summary>
/// Node: a graph waypoint that may carry an animation. Point: a plain position on a path.
/// </summary>
public enum WaypointType
{
    Node,
    Point
}
