// Stand-in for Unity's colliders and 2D queries: Collider, BoxCollider, Collider2D, BoxCollider2D, PolygonCollider2D,
// Physics2D and RaycastHit2D. There is no simulation; queries test points against the enabled colliders of active
// objects, in each collider's own transform space.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
    }

    public abstract class Collider2D : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public Vector2 offset { get; set; }

        public bool OverlapPoint(Vector2 point)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            Vector3 local = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return ContainsLocal(new Vector2(local.x, local.y) - offset);
        }

        protected abstract bool ContainsLocal(Vector2 p);
    }

    public class BoxCollider2D : Collider2D
    {
        [field: SerializeField] public Vector2 size { get; set; } = Vector2.one;

        protected override bool ContainsLocal(Vector2 p) { return Mathf.Abs(p.x) <= size.x * 0.5f && Mathf.Abs(p.y) <= size.y * 0.5f; }
    }

    public class PolygonCollider2D : Collider2D
    {
        [field: SerializeField] public Vector2[] points { get; set; } = new Vector2[0];

        // Even-odd rule: a point is inside when a ray from it crosses the outline an odd number of times.
        protected override bool ContainsLocal(Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
            {
                Vector2 a = points[i], b = points[j];
                if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
            }
            return inside;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        // Hits under a point, nearest to the viewer (lowest z) first.
        private static List<RaycastHit2D> HitsAt(Vector2 point)
        {
            var hits = new List<Collider2D>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if (c.OverlapPoint(point)) hits.Add(c);
            hits.Sort((a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
            return hits.ConvertAll(c => new RaycastHit2D { collider = c });
        }

        // The game casts only with a zero direction, which hits the colliders at the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            List<RaycastHit2D> hits = HitsAt(origin);
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        // A ray along the view axis meets the 2D colliders at its x and y.
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray)
        {
            return HitsAt(new Vector2(ray.origin.x, ray.origin.y)).ToArray();
        }
    }
}
