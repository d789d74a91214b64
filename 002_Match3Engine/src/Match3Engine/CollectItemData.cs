/*
 * A plain mutable record describing one collected item's flight: where it spawns, how it scales
 * and moves, and which prefab it uses.
 */
using UnityEngine;

namespace Match3Engine
{
    public class CollectItemData
    {
        public int id;
        public Transform item;
        public Vector3 bornPos;
        public Vector3 punchDir;
        public float upScale;
        public float endScale;
        public string prefabName;
        public bool simple;
        public bool advanced;
        public float speed;
    }
}
