using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One A* search entry of WaypointPathfinder: a map node with its costs and the node it was
/// reached from.
/// </summary>
public class WaypointListNode
{
    public Vector3 position;
    public int ID;
    public WaypointListNode parent;
    public List<WaypointData> neighbors;
    public float F, G, H;
    public int sortedIndex = -1;

    public WaypointListNode(Vector3 position, int id, WaypointListNode parent, List<WaypointData> neighbors, float f, float g, float h)
    {
        this.position = position;
        ID = id;
        this.parent = parent;
        this.neighbors = neighbors;
        F = f;
        G = g;
        H = h;
    }
}
