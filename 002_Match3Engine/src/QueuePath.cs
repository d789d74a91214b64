/*
 * Holds one path request: its endpoints, the list that receives the waypoints, an ignore-lock flag
 * and a completion callback. Set lets a kept instance be refilled for the next request.
 */
using System.Collections.Generic;
using UnityEngine;

public class QueuePath
{
    public Vector3 startPos, endPos;
    public List<IWaypoint> storePath;
    public bool ignoreLock;

    public event System.Action<bool> OnCompleteCalculatePath;
    public System.Action<List<IWaypoint>> storeRef;
    public QueuePath(Vector3 sPos, Vector3 ePos, List<IWaypoint> path, ref System.Action<bool> callback, bool ignoreLockedPoint = false)
    {
        startPos = sPos;
        endPos = ePos;
        storePath = path; 
        // Stores the delegate the caller's variable holds now, so handlers added to that variable
        // later are not reached.
        OnCompleteCalculatePath = callback;
        ignoreLock = ignoreLockedPoint;
    }


    public QueuePath(Vector3 sPos, Vector3 ePos, System.Action<List<IWaypoint>> callback)
    {
        startPos = sPos;
        endPos = ePos;
        storeRef = callback;
    }

    public void Set(Vector3 sPos, Vector3 ePos, List<IWaypoint> path, ref System.Action<bool> callback, bool ignoreLockedPoint = false)
    {
        startPos = sPos;
        endPos = ePos;
        storePath = path;
        OnCompleteCalculatePath = callback;
        ignoreLock = ignoreLockedPoint;
    }

    /// <summary>
    /// Fires the callback once and then clears it, so a reused instance cannot call a previous
    /// requester.
    /// </summary>
    public void CompleteCalcuatePath(bool successful)
    {
        if (OnCompleteCalculatePath != null)
        {
            OnCompleteCalculatePath(successful);
        }
        OnCompleteCalculatePath = null;
    }
}
