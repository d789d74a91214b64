/*
 * Object pool for UI components. The constructor clones a template into a holder parent. Get moves
 * an item from the free list to the active list and onto a target parent, and the Destroy methods
 * move items back, deactivate them and call Reset. Because UIPool is a struct, copies share the
 * two lists but not later field assignments, and a default instance has no lists until a
 * constructor runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public struct UIPool<T> where T : Component, IPoolableObject
{
    /// <summary>
    /// Free, inactive items. Get takes from the end, so the most recently returned item is reused
    /// first.
    /// </summary>
    readonly List<T> _itemPool;
    /// <summary>
    /// Items handed out by Get and not yet returned.
    /// </summary>
    List<T> _activedPool;

    readonly Transform _poolParent;
    /// <summary>
    /// Parent used by Get when no transform is given.
    /// </summary>
    Transform _baseTransform;

    readonly T _baseObject;

    /// <summary>
    /// False only when the holder given to the constructor is baseParent itself; then items never
    /// change parent and are only toggled active.
    /// </summary>
    bool _needChangeParent;

    /// <summary>
    /// Without parentGameObjcet, a new holder named after the template is created under
    /// UIMainController.poolContainer. startSize clones are made up front, 64 by default.
    /// </summary>
    public UIPool(T baseObject, Transform baseParent, int startSize = 64, GameObject parentGameObjcet = null)
    {
        _baseTransform = baseParent;

        if (parentGameObjcet == null)
        {
            _poolParent = new GameObject(baseObject.name + "_PoolParent").transform;
            _poolParent.SetParent(MonoSingleton<UIMainController>.Instance.poolContainer);
            _needChangeParent = true;
        }
        else
        {
            _needChangeParent = baseParent.GetInstanceID() != parentGameObjcet.transform.GetInstanceID();
            _poolParent = parentGameObjcet.transform;
        }

        _baseObject = baseObject;
        _itemPool = new List<T>(startSize);
        _activedPool = new List<T>();

        for (var i = 0; i < startSize; i++)
        {
            Instantiate();
        }
    }

    /// <summary>
    /// Same setup as the other constructor, but async true skips the up-front clones, so the pool
    /// starts empty and Get creates items on demand.
    /// </summary>
    public UIPool(T baseObject, Transform baseParent, int startSize, GameObject parentGameObjcet, bool async)
    {
        _baseTransform = baseParent;

        if (parentGameObjcet == null)
        {
            _poolParent = new GameObject(baseObject.name + "_PoolParent").transform;
            _poolParent.SetParent(MonoSingleton<UIMainController>.Instance.poolContainer);
            _needChangeParent = true;
        }
        else
        {
            _needChangeParent = baseParent.GetInstanceID() != parentGameObjcet.transform.GetInstanceID();
            _poolParent = parentGameObjcet.transform;
        }

        _baseObject = baseObject;
        _itemPool = new List<T>(startSize);
        _activedPool = new List<T>();

        if (async) { }
        else
        {
            for (var i = 0; i < startSize; i++)
            {
                Instantiate();
            }
        }
    }

    /// <summary>
    /// Clones the template under the holder, inactive at scale one, then calls InitPool. With
    /// notAddToPool true, the clone stays off the free list; Get uses this for items that go
    /// straight to the active list.
    /// </summary>
    public T Instantiate(bool notAddToPool = false)
    {
        var newObject = Object.Instantiate(_baseObject);

        newObject.transform.SetParent(_poolParent);
        newObject.gameObject.SetActive(false);

        newObject.transform.localScale = Vector3.one;

        if (!notAddToPool)
        {
            _itemPool.Add(newObject);
        }

        newObject.InitPool();

        return newObject;
    }

    public T Get(bool createWhenNoneLeft = true)
    {
        return Get(_baseTransform, createWhenNoneLeft);
    }

    /// <summary>
    /// On a default, unconstructed pool it logs an error and returns null. Otherwise it reuses the
    /// last free item, or clones a new one unless createWhenNoneLeft is false, in which case an
    /// empty pool gives null.
    /// </summary>
    public T Get(Transform cTransform, bool createWhenNoneLeft = true)
    {
        if (_itemPool == null)
        {
            Debug.LogError("Error: pool not created!");
            return null;
        }

        if (_itemPool.Count > 0)
        {
            var poolElement = _itemPool[_itemPool.Count - 1];
            if (_needChangeParent)
            {
                poolElement.gameObject.transform.SetParent(cTransform);
            }
            poolElement.gameObject.SetActive(true);

            _itemPool.RemoveAt(_itemPool.Count - 1);
            _activedPool.Add(poolElement);

            // Scale and z are reset after reparenting because SetParent keeps the world position
            // by default, which changes the local values.
            poolElement.gameObject.transform.localScale = Vector3.one;

            var pos = poolElement.gameObject.transform.localPosition;
            pos.z = 0;
            poolElement.gameObject.transform.localPosition = pos;

            return poolElement;
        }

        if (!createWhenNoneLeft)
        {
            return null;
        }

        var newObject = Instantiate(true);

        _activedPool.Add(newObject);

        if (_needChangeParent)
        {
            newObject.gameObject.transform.SetParent(cTransform);
        }
        newObject.gameObject.SetActive(true);
        newObject.gameObject.transform.localScale = Vector3.one;

        var position = newObject.gameObject.transform.localPosition;
        position.z = 0;
        newObject.gameObject.transform.localPosition = position;

        return newObject;
    }

    /// <summary>
    /// Returns an item to the free list without checking the active list, so calling it twice for
    /// one item puts that item on the free list twice.
    /// </summary>
    public void Destroy(T item)
    {
        if (item == null)
        {
            return;
        }

        if (_needChangeParent)
        {
            item.gameObject.transform.SetParent(_poolParent);
            item.transform.localScale = Vector3.one;
        }
        item.gameObject.SetActive(false);
        _itemPool.Add(item);
        _activedPool.Remove(item);
        item.Reset();
    }

    /// <summary>
    /// Matches on the element's own GameObject, not its parent, so it returns only active items
    /// whose GameObject is cTransform's.
    /// </summary>
    public void DestroyAll(Transform cTransform)
    {
        if (_itemPool == null || _activedPool == null)
        {
            return;
        }

        // Walking backwards lets RemoveAt drop entries without skipping the one after.
        for (var i = _activedPool.Count - 1; i >= 0; i--)
        {
            var element = _activedPool[i];

            if (element.gameObject.GetInstanceID() != cTransform.gameObject.GetInstanceID())
            {
                continue;
            }

            if (_needChangeParent)
            {
                element.transform.localScale = Vector3.one;
                element.transform.SetParent(_poolParent);
            }

            element.gameObject.SetActive(false);
            element.Reset();
            _itemPool.Add(element);
            _activedPool.RemoveAt(i);
        }
    }

    /// <summary>
    /// Returns every active item whose direct parent is cTransform, e.g. all items handed out with
    /// Get(panel) when items change parent.
    /// </summary>
    public void DestroyAllFrom(Transform cTransform)
    {
        if (_itemPool == null || _activedPool == null)
        {
            return;
        }

        var instanceID = cTransform.GetInstanceID();

        for (var i = _activedPool.Count - 1; i >= 0; i--)
        {
            var element = _activedPool[i];

            if (element.gameObject.transform.parent.GetInstanceID() != instanceID)
            {
                continue;
            }

            if (_needChangeParent)
            {
                element.transform.localScale = Vector3.one;
                element.transform.SetParent(_poolParent);
            }

            element.gameObject.SetActive(false);
            element.Reset();
            _itemPool.Add(element);
            _activedPool.RemoveAt(i);
        }
    }

    /// <summary>
    /// Returns every active item to the free list, whatever its parent.
    /// </summary>
    public void DestroyAll()
    {
        if (_itemPool == null || _activedPool == null)
        {
            return;
        }

        for (int i = _activedPool.Count - 1; i >= 0; i--)
        {
            T element = _activedPool[i];

            if (_needChangeParent)
            {
                element.transform.localScale = Vector3.one;
                element.transform.SetParent(_poolParent);
            }

            element.gameObject.SetActive(false);
            element.Reset();

            _itemPool.Add(element);
            _activedPool.RemoveAt(i);
        }
    }

    /// <summary>
    /// Hands back the live list, not a copy, so changing the result changes the pool. On a default
    /// pool it creates an empty list that only this copy of the struct keeps.
    /// </summary>
    public List<T> GetActived()
    {
        if (_activedPool == null)
        {
            _activedPool = new List<T>();
        }

        return _activedPool;
    }
}
