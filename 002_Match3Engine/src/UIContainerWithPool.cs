/*
 * Container variant that takes view instances from an object pool and returns them to it instead
 * of destroying them. The pool is created once, lazily, from the template and the optional pool
 * parent.
 */
using UnityEngine;

public abstract class UIContainerWithPool<T, TOrigin, TKey> : UIContainer<T, TOrigin, TKey>
    where T : UIObject<TOrigin>, IPoolableObject
{
    private ObjectsPool<T> m_elementsPool;
    public GameObject poolContainer;
    bool initialized = false;

    public virtual void Init()
    {
        if (!initialized)
        {
            if (poolContainer)
            {
                m_elementsPool = new ObjectsPool<T>(elementTemplate, poolContainer.transform);
            }
            else
            {
                m_elementsPool = new ObjectsPool<T>(elementTemplate);
            }

            initialized = true;
        }
    }

    protected override T GetInstance(TOrigin origin)
    {
        if (!initialized)
            Init();

        var instance = m_elementsPool.Pop();
        instance.gameObject.SetActive(true);
        return instance;
    }

    protected override void DestroyInstance(T uiObject)
    {
        uiObject.gameObject.SetActive(false);
        m_elementsPool.Push(uiObject);
    }

    protected override void DestroyAllInstances()
    {
        // The dictionary is emptied first and the views are then found under elementsRoot.
        // GetComponentsInChildren skips inactive objects, so only active views are deactivated and
        // pushed back to the pool.
        OnlyClear();
        var items = elementsRoot.GetComponentsInChildren<T>();
        for (int i = items.Length - 1; i >= 0; i--)
        {
            DestroyInstance(items[i]);
        }
    }

    protected override void OnlyClear()
    {
        base.OnlyClear();
    }
}
