/*
 * Compares Vector2 keys with Unity's == operator, which treats nearly equal vectors as equal, and
 * hashes with Vector2's own GetHashCode.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace Match3Engine
{
    public class Vector2EqualityComparer: IEqualityComparer<Vector2>
    {
        public bool Equals(Vector2 x, Vector2 y)
        {
            return x == y;
        }

        public int GetHashCode(Vector2 obj)
        {
            return obj.GetHashCode();
        }
    }
}
