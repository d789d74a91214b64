/*
 * The stored form of one waypoint inside the pathfinder asset. Only the name, the animation
 * settings, the position and neighbors_id are serialized. neighbors, ID, the costs and the lock
 * state are rebuilt or reset at runtime.
 */
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;

[System.Serializable]
public class WaypointData : IWaypoint
{
    [System.NonSerialized]
    public bool locked;
    public string nodeName;

    /// <summary>
    /// DefaultValue is metadata only and does not set the field.
    /// </summary>
    [DefaultValue(AnimationType.Trigger)]
    public AnimationType animationPlayType;
    [DefaultValue(1)]
    public int playTime;
#pragma warning disable 0169
    public enum AnimationType
    {
        Trigger = 1,
        Bool = 0
    }
#pragma warning restore 0169


    public string inAnimation;
    public Vector3 _position;
    public Vector3 position { get { return _position; } set { _position = value; } }
    public WaypointType waypointType => WaypointType.Node;

    [System.NonSerialized]
    public int ID;

    [System.NonSerialized]
    public float F, H, G;

    public List<int> neighbors_id;

    [System.NonSerialized]
    public List<WaypointData> neighbors;

    [System.NonSerialized]
    public bool isActive;
}
