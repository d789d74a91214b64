/*
 * Serializable snapshot of a RectTransform layout. Static helpers copy it onto a transform or read
 * it back from one, and Clone yields an independent copy. Both helpers do nothing when either
 * argument is null.
 */
using System;
using UnityEngine;

namespace Presets
{
    [Serializable]
    public class RectTransformData : ICloneable
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        /// <summary>
        /// By default the rect stretches across the whole parent, with a centred pivot, no rotation
        /// and unit scale.
        /// </summary>
        public Vector2 anchorMin = Vector2.zero;
        public Vector2 anchorMax = Vector2.one;
        public Vector2 pivot = Vector2.one * 0.5f;
        public Vector3 rotation = Vector3.zero;
        public Vector3 scale = Vector3.one;

        public static void CopyRectTranformFromData(RectTransform rectTransform, RectTransformData data)
        {
            if (rectTransform == null || data == null)
            {
                return;
            }
            rectTransform.anchoredPosition = data.anchoredPosition;
            rectTransform.sizeDelta = data.sizeDelta;
            rectTransform.anchorMin = data.anchorMin;
            rectTransform.anchorMax = data.anchorMax;
            rectTransform.pivot = data.pivot;
            // Rotation is applied as world-space euler angles.
            rectTransform.eulerAngles = data.rotation;
            rectTransform.localScale = data.scale;
        }

        public static void CopyDataFromRectTransform(RectTransform rectTransform, RectTransformData data)
        {
            if (rectTransform == null || data == null)
            {
                return;
            }
            data.anchoredPosition = rectTransform.anchoredPosition;
            data.sizeDelta = rectTransform.sizeDelta;
            data.anchorMin = rectTransform.anchorMin;
            data.anchorMax = rectTransform.anchorMax;
            data.pivot = rectTransform.pivot;
            // Set changes the stored Vector3 field in place.
            data.rotation.Set(rectTransform.eulerAngles.x, rectTransform.eulerAngles.y, rectTransform.eulerAngles.z);
            data.scale = rectTransform.localScale;
        }

        public object Clone()
        {
            RectTransformData rectTransformData = new RectTransformData();
            rectTransformData.anchoredPosition = this.anchoredPosition;
            rectTransformData.sizeDelta = this.sizeDelta;
            rectTransformData.anchorMin = this.anchorMin;
            rectTransformData.anchorMax = this.anchorMax;
            rectTransformData.pivot = this.pivot;
            // Vector2 and Vector3 are structs, so each assignment copies the value and the clone
            // shares nothing with the source.
            rectTransformData.rotation = this.rotation;
            rectTransformData.scale = this.scale;
            return rectTransformData;
        }
    }
}
