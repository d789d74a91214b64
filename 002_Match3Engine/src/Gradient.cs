/*
 * Tints a UI graphic with a vertical gradient. It finds the lowest and highest vertex y, then
 * colors each vertex by its height between them, from bottomColor at the bottom to topColor at the
 * top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
 
[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    public Color32 topColor = Color.white;
    public Color32 bottomColor = Color.black;
   
    public override void ModifyMesh(VertexHelper helper)
    {
        if (!IsActive() || helper.currentVertCount == 0)
        {
            return;
        }
        List<UIVertex> vertexList = new List<UIVertex>();
        helper.GetUIVertexStream(vertexList);
        // Both bounds start at the first vertex, so the else-if is enough: a y above topY can
        // never also be below bottomY.
        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;
        for (int i = 1; i < vertexList.Count; i++)
        {
            float y = vertexList[i].position.y;
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }
        float uiElementHeight = topY - bottomY;
        UIVertex uiVertex = new UIVertex();
        for (int i = 0; i < helper.currentVertCount; i++)
        {
            helper.PopulateUIVertex(ref uiVertex, i);
            // Example: with bottomY -50 and topY 50, a vertex at y 0 gets t 0.5, halfway between
            // the two colors.
            uiVertex.color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY)/ uiElementHeight);
            helper.SetUIVertex(uiVertex, i);
        }
    }
}
