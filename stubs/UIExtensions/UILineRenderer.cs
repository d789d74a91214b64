// Stand-in for Unity UI Extensions' UILineRenderer: holds its points and spreads positions along them.
// Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    public class UILineRenderer : MaskableGraphic
    {
        /// <summary>
        /// Defines only None; the UI Extensions enum also has curve modes.
        /// </summary>
        public enum BezierType
        {
            None
        }

        [SerializeField]
        private Vector2[] m_points = new Vector2[0];

        [SerializeField]
        private Gradient m_gradient = new Gradient();

        public Vector2[] Points
        {
            get { return m_points; }
            set { m_points = value ?? new Vector2[0]; }
        }

        public float LineThickness { get; set; } = 2f;

        public BezierType BezierMode { get; set; }

        public int BezierSegmentsPerCurve { get; set; } = 10;

        public bool LineCaps { get; set; }

        public int PointsToDraw
        {
            get { return m_points.Length; }
        }

        public Gradient Gradient
        {
            get { return m_gradient; }
            set { m_gradient = value; }
        }

        /// <summary>
        /// count positions spaced evenly by length along the line, from its first point to its last.
        /// </summary>
        public Vector2[] EvaluatePoints(int count)
        {
            var result = new Vector2[count];
            if (count == 0 || m_points.Length == 0)
            {
                return result;
            }

            var lengths = new List<float> { 0f };
            for (int i = 1; i < m_points.Length; i++)
            {
                lengths.Add(lengths[i - 1] + Vector2.Distance(m_points[i - 1], m_points[i]));
            }
            float total = lengths[lengths.Count - 1];

            int segment = 1;
            for (int k = 0; k < count; k++)
            {
                float target = count == 1 ? 0f : total * k / (count - 1);
                while (segment < m_points.Length - 1 && lengths[segment] < target)
                {
                    segment++;
                }
                if (m_points.Length == 1 || total <= 0f)
                {
                    result[k] = m_points[0];
                    continue;
                }
                float segLength = lengths[segment] - lengths[segment - 1];
                float t = segLength > 0f ? (target - lengths[segment - 1]) / segLength : 0f;
                result[k] = Vector2.Lerp(m_points[segment - 1], m_points[segment], t);
            }
            return result;
        }
    }
}
