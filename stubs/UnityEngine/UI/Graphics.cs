// Stand-in for UnityEngine.UI graphics: Graphic, MaskableGraphic, Image, Text, BaseMeshEffect,
// VertexHelper, UIVertex, GraphicRaycaster, and UnityEngine.Sprites.DataUtility. Nothing is drawn: graphics hold
// their values, build their mesh into a VertexHelper on request, and answer raycasts with rect maths.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    [Serializable]
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector2 uv0;
    }

    public class VertexHelper
    {
        private readonly List<UIVertex> m_Verts = new List<UIVertex>();
        private readonly List<int> m_Indices = new List<int>();

        public int currentVertCount { get { return m_Verts.Count; } }

        public void Clear() { m_Verts.Clear(); m_Indices.Clear(); }

        public void AddVert(UIVertex v) { m_Verts.Add(v); }

        public void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            m_Verts.Add(new UIVertex { position = position, color = color, uv0 = uv0 });
        }

        public void AddTriangle(int idx0, int idx1, int idx2) { m_Indices.Add(idx0); m_Indices.Add(idx1); m_Indices.Add(idx2); }

        public void AddUIVertexQuad(UIVertex[] verts)
        {
            int start = m_Verts.Count;
            for (int i = 0; i < 4; i++) m_Verts.Add(verts[i]);
            AddTriangle(start, start + 1, start + 2);
            AddTriangle(start + 2, start + 3, start);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Verts[i]; }

        public void SetUIVertex(UIVertex vertex, int i) { m_Verts[i] = vertex; }

        // One vertex per triangle corner, in index order.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in m_Indices) stream.Add(m_Verts[i]);
        }
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        [SerializeField] protected Material m_Material;
        private UnityAction m_OnDirtyVertsCallback;

        public virtual Color color { get { return m_Color; } set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); } }

        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }

        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

        // As in Unity, a graphic with no material of its own answers the shared default one.
        static Material s_DefaultMaterial;
        public virtual Material defaultMaterial { get { return s_DefaultMaterial ?? (s_DefaultMaterial = new Material((Shader)null) { name = "Default UI Material" }); } }
        public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { if (m_Material == value) return; m_Material = value; SetMaterialDirty(); } }

        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }

        /// <summary>
        /// Layout and material dirtying do nothing here, and vertex dirtying only fires the
        /// registered callback. Unity also queues the graphic for the next canvas rebuild and keeps
        /// separate layout and material callbacks.
        /// </summary>
        public virtual void SetLayoutDirty() { }

        public virtual void SetVerticesDirty() { if (m_OnDirtyVertsCallback != null) m_OnDirtyVertsCallback(); }

        public virtual void SetMaterialDirty() { }

        public void RegisterDirtyVerticesCallback(UnityAction action) { m_OnDirtyVertsCallback += action; }

        public void UnregisterDirtyVerticesCallback(UnityAction action) { m_OnDirtyVertsCallback -= action; }

        public virtual void SetNativeSize() { }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform != null ? rectTransform.rect : new Rect();
            AddQuad(vh, r, new Vector4(0, 0, 1, 1));
        }

        protected void AddQuad(VertexHelper vh, Rect r, Vector4 uv)
        {
            vh.Clear();
            Color32 c = color;
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(uv.x, uv.y));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(uv.x, uv.w));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(uv.z, uv.w));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(uv.z, uv.y));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        protected override void OnEnable() { SetAllDirty(); }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic, ICanvasRaycastFilter
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { if (m_Sprite == value) return; m_Sprite = value; SetAllDirty(); } }
        public Type type { get { return m_Type; } set { m_Type = value; SetVerticesDirty(); } }
        public FillMethod fillMethod { get { return m_FillMethod; } set { m_FillMethod = value; SetVerticesDirty(); } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
        [field: SerializeField] public bool fillClockwise { get; set; } = true;
        [field: SerializeField] public bool fillCenter { get; set; } = true;
        [field: SerializeField] public bool preserveAspect { get; set; }

        public override void SetNativeSize()
        {
            Sprite s = sprite;
            if (s == null || rectTransform == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            // The sprite's pixel size is used as is, whereas Unity divides it by the image's
            // pixelsPerUnit, so the sizes agree only when that ratio is 1.
            rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
            SetAllDirty();
        }

        /// <summary>
        /// Unity also answers true while alphaHitTestMinimumThreshold is 0, but above that it tests
        /// the sprite's alpha at the point.
        /// </summary>
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) { return true; }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            Rect r = rectTransform != null ? rectTransform.rect : new Rect();
            // One quad covers the whole rect whatever type, fill settings or preserveAspect say,
            // whereas Unity builds sliced, tiled and filled meshes from them.
            AddQuad(toFill, r, sprite != null ? Sprites.DataUtility.GetOuterUV(sprite) : new Vector4(0, 0, 1, 1));
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = string.Empty;

        /// <summary>
        /// With no glyph generation, a Text here draws the single quad inherited from Graphic,
        /// whereas Unity's Text builds a quad per visible character.
        /// </summary>
        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; SetVerticesDirty(); } }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public Graphic graphic { get { return GetComponent<Graphic>(); } }

        protected override void OnEnable() { if (graphic != null) graphic.SetVerticesDirty(); }

        protected override void OnDisable() { if (graphic != null) graphic.SetVerticesDirty(); }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    // Hits every active raycast target of its canvas whose rect holds the point, topmost (last in hierarchy order) first.
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            Camera cam = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            int depth = 0;
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                if (!g.raycastTarget || !g.isActiveAndEnabled || g.rectTransform == null) continue;
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, cam)) continue;
                if (!PassesFilters(g.transform, eventData.position, cam)) continue;
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = g.gameObject,
                    module = this,
                    depth = depth++,
                    screenPosition = eventData.position,
                    worldPosition = g.transform.position
                });
            }
        }

        private static bool PassesFilters(Transform t, Vector2 sp, Camera cam)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.blocksRaycasts) return false;
                foreach (var filter in t.GetComponents<ICanvasRaycastFilter>())
                {
                    if (filter is Behaviour b && !b.isActiveAndEnabled) continue;
                    if (!filter.IsRaycastLocationValid(sp, cam)) return false;
                }
                // The walk ends at the first Canvas, whereas Unity's goes past nested canvases
                // unless one has overrideSorting. Unity's walk also honours ignoreParentGroups,
                // which this walk does not.
                if (t.GetComponent<Canvas>() != null) break;
            }
            return true;
        }
    }
}

namespace UnityEngine.Sprites
{
    public static class DataUtility
    {
        // (xMin, yMin, xMax, yMax) of the sprite's rect inside its texture, in 0..1.
        public static Vector4 GetOuterUV(Sprite sprite)
        {
            if (sprite == null || sprite.texture == null) return new Vector4(0, 0, 1, 1);
            Rect r = sprite.textureRect;
            float w = sprite.texture.width, h = sprite.texture.height;
            return new Vector4(r.xMin / w, r.yMin / h, r.xMax / w, r.yMax / h);
        }
    }
}
