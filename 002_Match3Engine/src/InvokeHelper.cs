using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a call later, after a delay in game seconds or once a yield instruction (WaitUntil,
/// WaitForEndOfFrame, an AsyncOperation, an IEnumerator) is done. The coroutines run on one hidden
/// object that survives scene loads, so a call outlives the object that scheduled it; a call of a
/// method of a Unity object destroyed meanwhile is dropped, as Unity drops that object's own Invoke.
/// </summary>
public static class InvokeHelper
{
    private class InvokeRunner : MonoBehaviour
    {
    }

    private static InvokeRunner _runner;

    private static InvokeRunner Runner
    {
        get
        {
            if (_runner == null)
            {
                GameObject go = new GameObject("InvokeHelper");
                UnityEngine.Object.DontDestroyOnLoad(go);
                _runner = go.AddComponent<InvokeRunner>();
            }
            return _runner;
        }
    }

    public static Coroutine Invoke(IEnumerator routine)
    {
        return Runner.StartCoroutine(routine);
    }

    public static void Invoke(Action action, float delay)
    {
        Invoke(action, new WaitForSeconds(delay));
    }

    public static void Invoke(Action action, object waiter)
    {
        Runner.StartCoroutine(InvokeAfter(action, waiter));
    }

    public static void Invoke<T>(Action<T> action, T arg, float delay)
    {
        Invoke(() => action(arg), delay);
    }

    public static void Invoke<T>(Action<T> action, T arg, object waiter)
    {
        Invoke(() => action(arg), waiter);
    }

    public static void Invoke<T1, T2>(Action<T1, T2> action, T1 arg1, T2 arg2, float delay)
    {
        Invoke(() => action(arg1, arg2), delay);
    }

    private static IEnumerator InvokeAfter(Action action, object waiter)
    {
        yield return waiter;
        if (action.Target is UnityEngine.Object target && !target)
        {
            yield break;
        }
        action();
    }
}
