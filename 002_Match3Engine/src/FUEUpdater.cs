/*
 * Exposes Start and Update as inspector events: onStart is raised once and onUpdate every frame.
 */
using UnityEngine;
using UnityEngine.Events;

public class FUEUpdater : MonoBehaviour
{
    public UnityEvent onStart, onUpdate;

    public void Start()
    {
        EventHelper.SafeCall(onStart);
    }

    public void Update()
    {
        EventHelper.SafeCall(onUpdate);
    }
}
