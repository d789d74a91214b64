/*
 * Null-guarded invokers: each SafeCall does nothing when its delegate or UnityEvent is null and
 * otherwise invokes it with the given arguments. The Action overloads are extension methods, the
 * UnityEvent and UnityAction ones plain static methods.
 */
using System;
using UnityEngine.Events;


public static class EventHelper
{
    /// <summary>
    /// Because extension calls bind statically, callback.SafeCall() is valid even when callback is
    /// null.
    /// </summary>
    public static void SafeCall(this Action action)
    {
        if (action != null)
        {
            action();
        }
    }

    public static void SafeCall<T>(this Action<T> action, T param)
    {
        if (action != null)
        {
            action(param);
        }
    }


    public static void SafeCall<T1, T2>(this Action<T1, T2> action, T1 param1, T2 param2)
    {
        if (action != null)
        {
            action(param1, param2);
        }
    }

    public static void SafeCall(UnityEvent action)
    {
        if (action != null)
        {
            action.Invoke();
        }
    }

    public static void SafeCall<T>(UnityEvent<T> action, T param)
    {
        if (action != null)
        {
            action.Invoke(param);
        }
    }

    public static void SafeCall<T1, T2>(UnityEvent<T1, T2> action, T1 param1, T2 param2)
    {
        if (action != null)
        {
            action.Invoke(param1, param2);
        }
    }

    public static void SafeCall(UnityAction action)
    {
        if (action != null)
        {
            action();
        }
    }

    public static void SafeCall<T>(UnityAction<T> action, T param)
    {
        if (action != null)
        {
            action(param);
        }
    }
}
