/*
 * Rebuilds the Image's mesh as a rounded square of side size centred on the pivot, drawn as a
 * triangle fan around a centre vertex. The corner arcs have a radius of radius times half the
 * size, and points sets how many extra samples each arc gets.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIAvatarMask : BaseMeshEffect
{
    public float size = 100;
    [Range(0.0f, 1.0f)]
    public float radius = 0.1f;
    [Range(0.0f, 10.0f)]
    public int points = 2;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;

        vh.Clear();

        UIVertex vert = new UIVertex();
        vert.color = graphic.color;
        vert.uv0 = new Vector2(0.5f, 0.5f);
        vh.AddVert(vert);

        float halfSize = size / 2;
        // Splits a full turn into (points + 1) * 4 steps. With points 2 that gives 12 steps of 30
        // degrees, so each quarter holds one axis direction plus two arc samples.
        float angle = Mathf.PI * 2 / ((points + 1) * 4);
        for (int i = 0; i < (points + 1) * 4; i++)
        {
            float x = Mathf.Cos(i * angle);
            float y = Mathf.Sin(i * angle);

            // Sign moves the point out to the corner centre at (1 - radius) of half the size, and
            // the cosine adds the arc around it. A radius of 1 gives a circle and 0 gives a
            // square.
            float xPos = (Mathf.Sign(x) * (1.0f - radius) + x * radius) * halfSize;
            float yPos = (Mathf.Sign(y) * (1.0f - radius) + y * radius) * halfSize;

            // On the four axis directions, one extra vertex is added, mirrored across that axis,
            // so the flat side runs from one corner arc to the next.
            if (i % (points + 1) == 0)
            {
                if (Mathf.Abs(x) < 0.001f && Mathf.Abs(y) == 1.0f)
                {
                    vert.position.x = -xPos;
                    vert.position.y = yPos;
                    vert.uv0.x = (-xPos + halfSize) / size;
                    vert.uv0.y = (yPos + halfSize) / size;
                }

                if (Mathf.Abs(y) < 0.001f && Mathf.Abs(x) == 1.0f)
                {
                    vert.position.x = xPos;
                    vert.position.y = -yPos;
                    vert.uv0.x = (xPos + halfSize) / size;
                    vert.uv0.y = (-yPos + halfSize) / size;
                }

                vh.AddVert(vert);
            }

            vert.position.x = xPos;
            vert.position.y = yPos;
            // Maps positions from minus half size to plus half size onto UVs from 0 to 1.
            vert.uv0.x = (xPos + halfSize) / size;
            vert.uv0.y = (yPos + halfSize) / size;
            vh.AddVert(vert);
        }

        // The ring holds (points + 2) * 4 vertices from index 1 onward, which is 16 for points 2.
        // Each neighbouring pair forms a triangle with the centre, and the last call closes the
        // ring from its final vertex back to index 1.
        for (int i = 0; i < (points + 2) * 4 - 1; i++)
        {
            vh.AddTriangle(0, i + 2,  i + 1);
        }
        vh.AddTriangle(0, 1, (points + 2) * 4);
    }
}
