/*
 * A grid cell for a search, holding grid indices x and y, integer A* costs F, G and H, a parent
 * link for tracing a path back, and world coordinates. The constructor zeroes all three costs.
 */
using UnityEngine;

public class Node : IWaypoint
{
    public int x, y, ID, F, H, G, sortedIndex = -1;
    public float yCoord, xCoord, zCoord;
    public bool walkable = true;
    public Node parent;
    public Vector3 _position;
    public Vector3 position { get { return _position; } set { _position = value; } }
    public WaypointType waypointType => WaypointType.Point;

    public Node(int indexX, int indexY, float height, int idValue, float xcoord, float zcoord, bool w, Node p = null)
    {
        x = indexX;
        y = indexY;
        yCoord = height;
        ID = idValue;
        xCoord = xcoord;
        zCoord = zcoord;
        walkable = w;
        parent = p;

        F = 0;
        G = 0;
        H = 0;
    }
}
