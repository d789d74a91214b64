/*
 * Turns a polygon's points into a triangle index list by ear clipping. Triangulate first measures
 * the signed area to learn the winding, then walks a working list of vertex indices that is always
 * kept counter-clockwise. It tests each vertex with IsEar, and on success it records the triangle
 * and drops that vertex. The loop ends when two vertices remain or when too many vertices in a row
 * fail the test. Cross is the shared orientation test behind both the convexity and the
 * inside-triangle checks.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MeshCreator
{
    /// <summary>
    /// Splits a simple polygon into triangles by ear clipping; the indices point into the given
    /// points and wind the way the polygon does.
    /// </summary>
    public class Triangulator
    {
        private readonly Vector2[] _points;

        public Triangulator(Vector2[] points)
        {
            // A null array is treated as empty, so Triangulate returns no triangles instead of
            // throwing.
            _points = points ?? new Vector2[0];
        }

        public int[] Triangulate()
        {
            var indices = new List<int>();
            int n = _points.Length;
            if (n < 3)
            {
                return indices.ToArray();
            }

            var polygon = new List<int>(n);
            // Shoelace sign: the square (0,0),(1,0),(1,1),(0,1) gives area 1, so it counts as
            // counter-clockwise and keeps index order 0,1,2,3.
            bool counterClockwise = Area() > 0f;
            for (int i = 0; i < n; i++)
            {
                // A clockwise input is walked in reverse so that the convexity test in IsEar can
                // always expect a positive cross product.
                polygon.Add(counterClockwise ? i : n - 1 - i);
            }

            // Each pass clips one ear; a pass that finds none means the polygon is not simple.
            int guard = 2 * n;
            int v = 0;
            // If the guard runs out, the triangles clipped so far are returned and the rest of the
            // polygon is left uncovered.
            while (polygon.Count > 2 && guard-- > 0)
            {
                int count = polygon.Count;
                int prev = polygon[(v + count - 1) % count];
                int cur = polygon[v % count];
                int next = polygon[(v + 1) % count];

                if (IsEar(prev, cur, next, polygon))
                {
                    // Reversing the triple for clockwise input makes each triangle wind the same
                    // way as the input points. For the square above, the first ear is 3,0,1 and
                    // the second is 3,1,2.
                    if (counterClockwise)
                    {
                        indices.Add(prev);
                        indices.Add(cur);
                        indices.Add(next);
                    }
                    else
                    {
                        indices.Add(next);
                        indices.Add(cur);
                        indices.Add(prev);
                    }
                    polygon.RemoveAt(v % count);
                    // Each clip gives the shrunken polygon a fresh budget of two full laps.
                    guard = 2 * polygon.Count;
                }
                else
                {
                    v++;
                }
                // The index stays at the removed slot, so the next vertex is tried next; the count
                // never drops below 2 here, so the modulo cannot divide by zero.
                v %= polygon.Count;
            }

            return indices.ToArray();
        }

        private float Area()
        {
            float area = 0f;
            for (int p = _points.Length - 1, q = 0; q < _points.Length; p = q++)
            {
                area += _points[p].x * _points[q].y - _points[q].x * _points[p].y;
            }
            return area * 0.5f;
        }

        private bool IsEar(int prev, int cur, int next, List<int> polygon)
        {
            Vector2 a = _points[prev];
            Vector2 b = _points[cur];
            Vector2 c = _points[next];

            // A zero or negative turn means the vertex is reflex or collinear, so it can't be
            // clipped.
            if (Cross(a, b, c) <= Mathf.Epsilon)
            {
                return false;
            }

            foreach (int i in polygon)
            {
                if (i == prev || i == cur || i == next)
                {
                    continue;
                }
                // Points on the triangle's edges count as inside, so a vertex touching the
                // candidate ear blocks it.
                if (InsideTriangle(a, b, c, _points[i]))
                {
                    return false;
                }
            }
            return true;
        }

        private static float Cross(Vector2 a, Vector2 b, Vector2 c)
        {
            // The result is twice the signed area of a, b, c. It is positive when c lies to the
            // left of the line from a to b.
            return (b.x - a.x) * (c.y - a.y) - (b.y - a.y) * (c.x - a.x);
        }

        private static bool InsideTriangle(Vector2 a, Vector2 b, Vector2 c, Vector2 p)
        {
            return Cross(a, b, p) >= 0f && Cross(b, c, p) >= 0f && Cross(c, a, p) >= 0f;
        }
    }
}
