// Stand-in for Unity's Canvas, CanvasGroup, RenderMode and RectTransformUtility. Screen points map to canvas space
// one to one for an overlay canvas (no camera) and through Camera's orthographic mapping otherwise.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        [field: SerializeField] public RenderMode renderMode { get; set; }
        [field: SerializeField] public Camera worldCamera { get; set; }
        [field: SerializeField] public int sortingOrder { get; set; }
        [field: SerializeField] public bool overrideSorting { get; set; }
        [field: SerializeField] public float scaleFactor { get; set; } = 1f;
    }

    public sealed class CanvasGroup : Behaviour
    {
        [field: SerializeField] public float alpha { get; set; } = 1f;
        [field: SerializeField] public bool interactable { get; set; } = true;
        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
    }

    public static class RectTransformUtility
    {
        private static Vector3 ScreenToWorld(Vector2 screenPoint, Camera cam)
        {
            return cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(ScreenToWorld(screenPoint, cam));
            // Always true; Unity returns false when the screen ray misses the rect's plane, which
            // cannot happen here since no ray is cast.
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local);
            return rect.rect.Contains(local);
        }

        // Swaps the rect's x and y layout values (size, anchors, pivot and, with keepPositioning, position).
        public static void FlipLayoutAxes(RectTransform rect, bool keepPositioning, bool recursive)
        {
            if (rect == null) return;
            if (recursive)
                for (int i = 0; i < rect.childCount; i++)
                    FlipLayoutAxes(rect.GetChild(i) as RectTransform, false, true);
            rect.sizeDelta = Flip(rect.sizeDelta);
            if (keepPositioning) return;
            rect.anchoredPosition = Flip(rect.anchoredPosition);
            rect.anchorMin = Flip(rect.anchorMin);
            rect.anchorMax = Flip(rect.anchorMax);
            rect.pivot = Flip(rect.pivot);
        }

        private static Vector2 Flip(Vector2 v) { return new Vector2(v.y, v.x); }
    }
}
