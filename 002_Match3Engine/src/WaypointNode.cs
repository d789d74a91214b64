/*
 * A waypoint edited as a scene component. Its neighbours are linked directly as WaypointNode
 * references, and the bake in EditorWaypointPathfinder turns them into index lists in
 * WaypointData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class WaypointNode : MonoBehaviour, IWaypoint
{
    [System.NonSerialized]
    public bool locked;
    public string nodeName;

    public enum AnimationType
    {
        Trigger = 1,
        Bool = 0
    }


    public AnimationType animationPlayType = AnimationType.Trigger;
    public string inAnimation;
    public int playTime = 1;

    public Vector3 _position;
    public Vector3 position { get { return _position; } set { _position = value; } }
    public WaypointType waypointType => WaypointType.Node;

    /// <summary>
    /// The bake writes the node's index in the baked Map here. It is not saved.
    /// </summary>
    [System.NonSerialized]
    public int ID;

    [System.NonSerialized]
    public float F, H, G;

    [FormerlySerializedAs("neighbors")]
    public List<WaypointNode> neighbors;
    [System.NonSerialized]
    public bool isActive;
}
