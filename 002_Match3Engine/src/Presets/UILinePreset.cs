/*
 * Applies a line preset to a progress line and a stage element image. Init stores the preset data.
 * Set pushes the data's colour, thickness, Bezier, cap and point settings into the line renderer,
 * then copies the stage element's sprite and rect transform. Clear empties the points and the
 * image and drops the data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Presets
{
    public class UILinePreset : UIPreset
    {
        public LinePrimitivePresetData data;
        public UIProgressLine line;
        public ImageAssetReference stageElementReference;

        public override void Init(PresetData data)
        {
            // The as cast leaves data null when the preset is of another type, and Set reads data,
            // so Init must be given LinePrimitivePresetData first.
            this.data = data as LinePrimitivePresetData;
        }

        public override void Set()
        {
            if (line != null)
            {
                line.keyColor = data.KeyColor;
                line.layout.lineRenderer.LineThickness = data.LineThikness;
                line.layout.lineRenderer.BezierMode = data.BezierMode;
                line.layout.lineRenderer.BezierSegmentsPerCurve = data.BezierSegmentPerCurve;
                line.layout.lineRenderer.LineCaps = data.LineCaps;
                line.layout.lineRenderer.Points = data.Positions;
                // Marks the mesh for rebuild so the new points and settings are drawn.
                line.layout.lineRenderer.SetVerticesDirty();
            }

            SpriteObjectData.CopySpriteReferenceFromData(stageElementReference, data.StageElementData);
            if (stageElementReference)
            {
                RectTransformData.CopyRectTranformFromData((RectTransform)stageElementReference.transform, data.StageElementData.position);
            }

        }
        public override void Clear()
        {
            if (line != null)
            {
                line.layout.lineRenderer.Points = null;
            }
            if (stageElementReference)
            {
                stageElementReference.Clear();
            }
            data = null;
        }
    }
}
