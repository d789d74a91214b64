/*
 * Serializable pair of a pool group name and its prototype object.
 */
using System;
using UnityEngine;

namespace Match3Engine.ObjectPool
{
    [Serializable]
    public class PoolPrototype
    {
        public string group;

        public GameObject prototype;
    }
}
