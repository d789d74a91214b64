/*
 * Keeps an ordered list of UI handlers and dispatches an action to those of a given type. Dispatch
 * either reaches them all at once or runs as a coroutine that holds each call until the handler
 * before it reports completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

public class UIEventSystem : MonoBehaviour
{
    [SerializeField]
    private List<UIEventHandler> handlers = new List<UIEventHandler>();

    public void AddHandler(UIEventHandler handler)
    {
        handlers.Add(handler);
    }

    public void InsertHandler(UIEventHandler handler)
    {
        // Inserting at index 0 makes this handler the first one called, and the one the second
        // handler waits on in CallWithQueue.
        handlers.Insert(0, handler);
    }

    public void RemoveHandler(UIEventHandler handler)
    {
        handlers.Remove(handler);
    }

    public void Call<T>(UnityAction<T> call) where T : UIEventHandler
    {
        for (int i = 0; i < handlers.Count; i++)
        {
            if (handlers[i] is T)
            {
                EventHelper.SafeCall(call, handlers[i] as T);
            }
        }
    }

    public IEnumerator CallWithQueue<T>(UnityAction<T> call) where T : UIEventHandler
    {
        for (int i = 0; i < handlers.Count; i++)
        {
            if (handlers[i] is T)
            {
                if(i > 0)
                {
                    // Waits on the previous list entry, whatever its type. OnCallComplete defaults
                    // to true, so only handlers that override it delay the queue.
                    yield return new WaitUntil(() => handlers[i - 1].OnCallComplete()); 
                }
                EventHelper.SafeCall(call, handlers[i] as T);
            }
        }
    }
}

public abstract class UIEventHandler : MonoBehaviour
{
    public virtual bool OnCallComplete()
    {
        return true;
    }
}
