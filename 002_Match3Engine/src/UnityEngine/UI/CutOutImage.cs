/*
 * Image that lets raycasts through only inside a set rectangle. Points inside borderRect count as
 * not hit, and points outside count as hit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI
{
	public class CutOutImage : CustomShapeImage
	{

		private Rect borderRect;

		public void SetTargetRect (Rect border) {
			borderRect = border;
		}

		public override bool IsRaycastLocationValid (Vector2 screenPoint, Camera eventCamera) {
			Vector2 localPos;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, screenPoint, eventCamera, out localPos);
			// borderRect is in this transform's local space. Before SetTargetRect it is empty, so
			// every point counts as a hit.
			isRaycasting = !borderRect.Contains(localPos);
			return isRaycasting;
		}
	}
}
