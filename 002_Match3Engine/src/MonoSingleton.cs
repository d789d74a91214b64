using UnityEngine;

/// <summary>
/// Base of the game's scene singletons. Instance answers the object already in the scene, or makes
/// one on a new GameObject, kept across scene loads; HasInstance only looks. Init runs once per
/// singleton: from Awake, or on first lookup when a subclass hides Awake with its own. A copy that
/// a reloaded scene brings beside the kept one (GameController in ZooScene) removes itself on Awake.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static T _instance;

    private bool _initialized;

    public static T Instance
    {
        get { return CreateInstance(true); }
    }

    public static bool HasInstance
    {
        get { return Find() != null; }
    }

    public static T CreateInstance(bool createIfAbsent = true)
    {
        T instance = Find();
        if (instance == null && createIfAbsent)
        {
            // AddComponent runs Awake, which registers the new object and calls Init.
            instance = new GameObject(typeof(T).Name).AddComponent<T>();
            DontDestroyOnLoad(instance.gameObject);
            instance.Register();
        }
        return instance;
    }

    private static T Find()
    {
        if (_instance == null)
        {
            T[] found = FindObjectsOfType<T>();
            if (found.Length > 0)
            {
                found[0].Register();
            }
        }
        return _instance;
    }

    private void Register()
    {
        if (_instance == null)
        {
            _instance = (T)this;
        }
        if (_instance == this && !_initialized)
        {
            _initialized = true;
            Init();
        }
    }

    protected virtual void Awake()
    {
        if (_instance != null && _instance != this)
        {
            DestroyImmediate(this);
            return;
        }
        Register();
    }

    protected virtual void Init()
    {
    }

    protected virtual void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
