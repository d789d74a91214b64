/*
 * Places child transforms at points along a UILineRenderer. Setting Childrens stores the list and
 * at once moves each child to the point that EvaluatePoints returns for its index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;

[RequireComponent(typeof(UILineRenderer))]
public class UILineRendererLayout : MonoBehaviour
{
    public UILineRenderer lineRenderer;

    [SerializeField]
    private List<Transform> m_childrens;

    public List<Transform> Childrens
    {
        get { return m_childrens; }
        set
        {
            m_childrens = value;
            RecalculatePositions();
        }
    }

    [ContextMenu("RecalculatePositions")]
    public void RecalculatePositions()
    {
        Vector2[] positions = lineRenderer.EvaluatePoints(m_childrens.Count);
        for (int i = 0; i < m_childrens.Count; i++)
        {
            // EvaluatePoints is asked for as many points as there are children, one per child in
            // list order.
            m_childrens[i].localPosition = positions[i];
        }
    }

    private void OnValidate()
    {
        // OnValidate runs on inspector changes and recalculates only when the renderer has points
        // and every child is assigned.
        if (lineRenderer.PointsToDraw > 0 && m_childrens.Count > 0)
        {
            var isChildrenReady = m_childrens.TrueForAll(x => x != null);
            if (isChildrenReady)
            {
                RecalculatePositions();
            }
        }
    }
}
