/*
 * Builds a named object pool per serialized prefab, keyed by the prefab's name, and hands items
 * out and takes them back by that key. InitPoolManager must run before any Pop or Push, because it
 * creates the dictionary and subscribes to the session's end. At session end, and again on
 * destroy, every pool is cleared and the shared parent object is destroyed. Items pushed to an
 * unknown group are destroyed rather than pooled.
 */
namespace Match3Engine.ObjectPool
{
    using System;
    using System.Collections.Generic;
    using Core.ObjectPool;
    using Memento;
    using UnityEngine;

    public class PoolManager : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] pooled;

        private Transform _poolParent;
        private Dictionary<string, Pool> _poolList;

        /// <summary>
        /// Created on first access. After the parent has been destroyed, Unity's null check fails,
        /// so the next access creates a fresh parent.
        /// </summary>
        public Transform PoolParent
        {
            get
            {
                if (_poolParent != null)
                    return _poolParent;
                else
                    return _poolParent = new GameObject("PoolParent").transform;
            }
        }

        private void Awake()
        {
        }

        private void Start()
        {
        }

        private void OnDestroy()
        {
            foreach (var pool in _poolList)
                pool.Value.Clear();

            _poolList.Clear();

            if (_poolParent != null)
                Destroy(_poolParent.gameObject);
        }

        public void InitPoolManager()
        {
            _poolList = new Dictionary<string, Pool>();
            // Prefab names become group keys. Two prefabs with the same name make Dictionary.Add
            // throw ArgumentException.
            for (var i = 0; i < pooled.Length; ++i)
            {
                var key = pooled[i].name;
                var value = new Pool(new PrefabCreator(pooled[i], PoolParent));
                _poolList.Add(key, value);
            }

            // The handler unsubscribes itself when it runs, so each InitPoolManager call gets
            // exactly one cleanup per session.
            MonoSingleton<SessionAssistant>.Instance.OnEndSession += DestroyPoolParent;
        }

        private void DestroyPoolParent()
        {
            MonoSingleton<SessionAssistant>.Instance.OnEndSession -= DestroyPoolParent;
            
            foreach(var pool in _poolList)
            {
                pool.Value.Clear();
            }
            _poolList.Clear();

            if(_poolParent != null)
            {
                UnityEngine.Object.Destroy(_poolParent.gameObject);
            }
        }

        public IPoolObject Pop(string group)
        {
            // With no state given, a DummyMemento is passed in its place.
            return Pop(group, new DummyMemento());
        }

        public IPoolObject Pop(string group, IMemento state)
        {
            // An unknown group throws KeyNotFoundException from the dictionary indexer.
            return _poolList[group].Pop(state);
        }

        public T Pop<T>(string group) where T : IPoolObject
        {
            return Pop<T>(group, new DummyMemento());
        }

        public T Pop<T>(string group, IMemento state) where T : IPoolObject
        {
            return _poolList[group].Pop<T>(state);
        }

        public void Push(string group, IPoolObject item)
        {
            // Unknown groups, including any after the pools are cleared, lead to the item being
            // destroyed instead of stored.
            if (_poolList.ContainsKey(group))
                _poolList[group].Push(item);
            else
                item.Destroy();
        }
    }
}
