/*
 * Holds the serialized settings shared by every tutorial step: the popup text key and positions,
 * and the mask settings. GetScale sizes the mask from the board's on-screen slot spacing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
    [Serializable]
    public abstract class FUEBaseStepData
    {
        public string popupTextKey;
        public List<Vector2> popupShownPositions;
        public Vector2 popupHidePositions;
        public FUEMaskProperties maskProperties;

        private const float SLOT_SIZE = 135f;

        /// <summary>
        /// Projects the origin and a point offset by slotOffset on every axis to the screen. It
        /// converts that pixel distance to canvas units using canvas width over screen width, then
        /// divides by 135. For example, 270 px on a screen as wide as the canvas gives 2.
        /// </summary>
        public virtual float GetScale()
        {
            var orig = FieldCamera.WorldToScreenPoint(Vector3.one * FieldAssistant.main.slotOffset);
            var zero = FieldCamera.WorldToScreenPoint(Vector3.zero);
            var dist = Vector3.Distance(orig, zero);
            var size = MonoSingleton<UIMainController>.Instance.transform.GetComponent<RectTransform>().sizeDelta;
            var scale = new Vector2(size.x / Screen.width, size.y / Screen.height);

            return dist * scale.x / SLOT_SIZE;
        }
    }
}
