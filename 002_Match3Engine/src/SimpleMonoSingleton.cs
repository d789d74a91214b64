using UnityEngine;

/// <summary>
/// Singleton without the Init hook: Instance answers the scene's object, or makes one.
/// </summary>
public abstract class SimpleMonoSingleton<T> : MonoBehaviour where T : SimpleMonoSingleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                T[] found = FindObjectsOfType<T>();
                _instance = found.Length > 0 ? found[0] : null;
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return _instance;
        }
    }
}
