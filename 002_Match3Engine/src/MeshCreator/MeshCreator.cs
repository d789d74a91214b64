/*
 * Editor tool that turns a PolygonCollider2D outline into a flat mesh on the same object.
 * GenerateMesh triangulates the collider points with Triangulator and places the vertices at z 0.
 * It assigns UVs that are either the raw point coordinates or the points normalized into their
 * bounding box. LogUV prints the current mesh UVs.
 */
using UnityEngine;

namespace MeshCreator
{
    [RequireComponent(typeof(MeshFilter))]
    [RequireComponent(typeof(MeshRenderer))]
    public class MeshCreator : MonoBehaviour {
        public bool uvIsVertices;

        [ContextMenu("GenerateMesh")]
        public void GenerateMesh()
        {
            var coll = GetComponent<PolygonCollider2D>();
            if (coll == null)
            {
                Debug.LogError("No component PolygonCollider2D assigned to gameobject");
                return;
            }
            var points = coll.points;
            var trinaguler = new Triangulator(points);

            var uvs = new Vector2[points.Length];
            var uvs1 = new Vector2[points.Length];

            // The bounds start at the first point, so the collider needs at least one point.
            var right = points[0].x;
            var left = points[0].x;
            var top = points[0].y;
            var bottom = points[0].y;

            for (int i = 0; i < points.Length; ++i)
            {
                if (points[i].x > right)
                    right = points[i].x;
                if (points[i].y > top)
                    top = points[i].y;
                if (points[i].x < left)
                    left = points[i].x;
                if (points[i].y < bottom)
                    bottom = points[i].y;
            }

            for (int i = 0; i < points.Length; ++i)
            {
                // Normalized UVs map the bounding box to 0..1; with left -2 and right 2, x = 1
                // gives (1 + 2) / 4 = 0.75.
                uvs1[i] = new Vector2(GetNormalizedValue(left, right, points[i].x),
                                      GetNormalizedValue(bottom, top, points[i].y));
            }

            var vertices = new Vector3[points.Length];
            for (int i = 0; i < vertices.Length; ++i)
            {
                vertices[i] = new Vector3(points[i].x, points[i].y, 0);
                // Raw UVs copy the collider coordinates, so they can lie outside 0..1.
                uvs[i] = points[i];
            }

            var newTriangles = trinaguler.Triangulate();

            var mesh = new Mesh();
            mesh.vertices = vertices;
            mesh.triangles = newTriangles;
            mesh.uv = uvIsVertices ? uvs : uvs1;

            var meshFilter = gameObject.GetComponent<MeshFilter>();
            meshFilter.mesh = mesh;

        }

        [ContextMenu("Log UV")]
        public void LogUV()
        {
            var mesh = GetComponent<MeshFilter>().sharedMesh;
            for (int i = 0; i < mesh.uv.Length; ++i)
            {
                Debug.Log(i+"U = " + mesh.uv[i].x + " V = " + mesh.uv[i].y);
            }
        }

        private float GetNormalizedValue(float min, float max, float value)
        {
            // A zero-width range, such as all points sharing one x, divides by zero.
            return (value - min) / (max - min);
        }

        public Mesh CombinedMesh;
        public Texture2D outputTexture;

        [ContextMenu("Generate outline texture")]
        public void GenerateOutlineTexture()
        {
            
        }
    }
}
