/*
 * Pools Unity objects per prefab name, each name with its own Pool<T> and a parent transform under
 * the shared pool root. Objects are named after their prefab and PutObject routes by that name, so
 * renaming an object sends it to a different pool. Each new object's DespawnAction returns it
 * here. In an active pool, objects are switched off while pooled and on when taken; otherwise the
 * root stays inactive and hides them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnityPool<T> where T : UnityEngine.Object, IUnityPoolable
{
    private readonly Dictionary<string, Pool<T>> _objectPools;
    private readonly Func<string, T> _objectGenerator;

    private readonly Dictionary<string, Transform> _objParents;

    private readonly Transform _poolParent;

    private readonly bool _active;

    public UnityPool(Func<string, T> objGenerator, Transform parent, bool activePool = false)
    {
        if (objGenerator == null)
        {
            throw new ArgumentNullException();
        }
        
        _objectPools = new Dictionary<string, Pool<T>>();
        _objParents = new Dictionary<string, Transform>();

        _objectGenerator = objGenerator;
        
        _poolParent = parent;
        _active = activePool;
        _poolParent.gameObject.SetActive(_active);
    }

    public void Precache(string prefabName, int count)
    {
        if (!_objectPools.ContainsKey(prefabName))
        {
            CreateNewPool(prefabName);
        }

        // Adds straight to the inner pool, so precached objects skip OnPoolEnter; a count of zero
        // or less adds nothing.
        for (int i = 0; i < count; i++)
        {
            _objectPools[prefabName].PutObject(CreateNewObject(prefabName));
        }
    }

    public T GetObject(string prefabName)
    {
        if (!_objectPools.ContainsKey(prefabName))
        {
            CreateNewPool(prefabName);
        }

        // Taken objects stay under their pool parent, so in an inactive pool they remain hidden
        // until the caller reparents them.
        T t = _objectPools[prefabName].IsEmpty ? CreateNewObject(prefabName) : _objectPools[prefabName].GetObject();

        if (_active)
        {
            t.gameObject.SetActive(true);
        }

        t.OnPoolExit();
        return t;
    }

    public void PutObject(T item)
    {
        // An object whose name isn't yet known gets a new pool and parent under that name.
        if (!_objectPools.ContainsKey(item.gameObject.name))
        {
            CreateNewPool(item.gameObject.name);
        }
        
        if (_active)
        {
            item.gameObject.SetActive(false);
        }

        item.gameObject.transform.SetParent(_objParents[item.gameObject.name]);
        _objectPools[item.gameObject.name].PutObject(item);
        item.OnPoolEnter();
    }

    private T CreateNewObject(string prefabName)
    {
        T t = _objectPools[prefabName].ObjectGenerator.Invoke();
        t.gameObject.name = prefabName;

        if (_active)
        {
            t.gameObject.SetActive(false);
        }

        t.gameObject.transform.SetParent(_objParents[prefabName]);
        
        // Lets the object return itself to this pool when despawned.
        t.DespawnAction = () => PutObject(t);
        return t;
    }

    private void CreateNewPool(string prefabName)
    {
        // The inner pool's generator closes over prefabName, so each pool builds only its own
        // prefab.
        _objectPools.Add(prefabName, new Pool<T>(() => _objectGenerator.Invoke(prefabName)));
        
        Transform pool = new GameObject("[Pool]" + prefabName).transform;
        pool.SetParent(_poolParent);
        _objParents.Add(prefabName, pool);
    }

    private void Clear()
    {
        foreach (string pool in _objectPools.Keys)
        {
            foreach (T item in _objectPools[pool].GetObjectReferences())
            {
                UnityEngine.Object.Destroy(item);
            }

            _objectPools[pool].Clear();
        }
        
        _objectPools.Clear();

        foreach (Transform objParent in _objParents.Values)
        {
            UnityEngine.Object.Destroy(objParent);
        }
        
        _objParents.Clear();
    }
}
