/*
 * Serializable group of four Transforms: a start point, two intermediate points and a target.
 */
using UnityEngine;

namespace PiggyBank
{
    [System.Serializable]
    public class FlyPath
    {
        public Transform spawnPostion;
        public Transform p1;
        public Transform p2;
        public Transform targetPosition;
    }
}
