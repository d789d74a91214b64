/*
 * Serializable preset asset with UI line renderer settings, read-only through getters.
 */
using System;
using UnityEngine;
using UnityEngine.UI.Extensions;

namespace Presets
{
    /// <summary>
    /// Look of a progress line: its points, thickness, curve settings and the stage marker.
    /// </summary>
    [Serializable]
    [CreateAssetMenu(menuName = "Presets/LinePrimitivePresetData")]
    public class LinePrimitivePresetData : PresetData
    {
        [SerializeField]
        private Color keyColor = Color.white;
        [SerializeField]
        private float lineThikness = 2f;
        /// <summary>
        /// Uses the curve type enum of the UI Extensions line renderer.
        /// </summary>
        [SerializeField]
        private UILineRenderer.BezierType bezierMode;
        /// <summary>
        /// Number of segments drawn for each curve; the default is 10.
        /// </summary>
        [SerializeField]
        private int bezierSegmentPerCurve = 10;
        [SerializeField]
        private bool lineCaps;
        /// <summary>
        /// Starts empty, so an unedited preset has no points to draw.
        /// </summary>
        [SerializeField]
        private Vector2[] positions = new Vector2[0];
        [SerializeField]
        private SpriteObjectData stageElementData;

        public Color KeyColor
        {
            get { return keyColor; }
        }

        public float LineThikness
        {
            get { return lineThikness; }
        }

        public UILineRenderer.BezierType BezierMode
        {
            get { return bezierMode; }
        }

        public int BezierSegmentPerCurve
        {
            get { return bezierSegmentPerCurve; }
        }

        public bool LineCaps
        {
            get { return lineCaps; }
        }

        /// <summary>
        /// Returns the serialized array itself; writing into it changes the preset asset's data.
        /// </summary>
        public Vector2[] Positions
        {
            get { return positions; }
        }

        public SpriteObjectData StageElementData
        {
            get { return stageElementData; }
        }
    }
}
