// Stand-in for UnityEngine.TextAnchor and UnityEngine.UI layout: LayoutGroup, GridLayoutGroup, LayoutElement,
// LayoutRebuilder, RectMask2D and CanvasScaler. A layout runs on the frame after it changes, or at once through
// LayoutRebuilder.ForceRebuildLayoutImmediate: each group sizes and places its children with Unity's anchor rules.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
}

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private bool m_IgnoreLayout;
        [SerializeField] private float m_PreferredWidth = -1;

        public virtual bool ignoreLayout { get { return m_IgnoreLayout; } set { m_IgnoreLayout = value; } }
        public virtual float preferredWidth { get { return m_PreferredWidth; } set { m_PreferredWidth = value; } }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        [SerializeField] protected TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

        protected DrivenRectTransformTracker m_Tracker;
        private readonly List<RectTransform> m_RectChildren = new List<RectTransform>();
        private Vector2 m_TotalMinSize, m_TotalPreferredSize, m_TotalFlexibleSize;

        public RectOffset padding { get { return m_Padding; } set { SetProperty(ref m_Padding, value); } }
        public TextAnchor childAlignment { get { return m_ChildAlignment; } set { SetProperty(ref m_ChildAlignment, value); } }

        protected RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
        protected List<RectTransform> rectChildren { get { return m_RectChildren; } }

        // Collects the active children that take part in layout, as Unity does at the start of the horizontal pass.
        public virtual void CalculateLayoutInputHorizontal()
        {
            m_RectChildren.Clear();
            RectTransform rt = rectTransform;
            if (rt == null) return;
            for (int i = 0; i < rt.childCount; i++)
            {
                var child = rt.GetChild(i) as RectTransform;
                if (child == null || !child.gameObject.activeInHierarchy) continue;
                LayoutElement element = child.GetComponent<LayoutElement>();
                if (element != null && element.enabled && element.ignoreLayout) continue;
                m_RectChildren.Add(child);
            }
            m_Tracker.Clear();
        }

        public abstract void CalculateLayoutInputVertical();
        public abstract void SetLayoutHorizontal();
        public abstract void SetLayoutVertical();

        internal static readonly List<LayoutGroup> s_Enabled = new List<LayoutGroup>();
        internal int m_LaidOutChildren = -1;

        protected override void OnEnable() { s_Enabled.Add(this); SetDirty(); }

        /// <summary>
        /// Disabling marks nothing for rebuild here, whereas Unity's LayoutGroup marks its layout
        /// dirty when disabled, so the surrounding layout is not redone.
        /// </summary>
        protected override void OnDisable() { s_Enabled.Remove(this); m_Tracker.Clear(); }

        internal int ActiveChildCount()
        {
            int n = 0;
            foreach (Transform child in transform) if (child.gameObject.activeSelf) n++;
            return n;
        }

        protected float GetStartOffset(int axis, float requiredSpaceWithoutPadding)
        {
            float requiredSpace = requiredSpaceWithoutPadding + (axis == 0 ? padding.horizontal : padding.vertical);
            float availableSpace = rectTransform.rect.size[axis];
            float surplusSpace = availableSpace - requiredSpace;
            float alignment = axis == 0 ? ((int)childAlignment % 3) * 0.5f : ((int)childAlignment / 3) * 0.5f;
            return (axis == 0 ? padding.left : padding.top) + surplusSpace * alignment;
        }

        // Places a child from the parent's left (axis 0) or top (axis 1) edge.
        protected void SetChildAlongAxis(RectTransform rect, int axis, float pos, float size)
        {
            if (rect == null) return;
            rect.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, size);
        }

        protected void SetLayoutInputForAxis(float totalMin, float totalPreferred, float totalFlexible, int axis)
        {
            m_TotalMinSize[axis] = totalMin;
            m_TotalPreferredSize[axis] = totalPreferred;
            m_TotalFlexibleSize[axis] = totalFlexible;
        }

        protected void SetProperty<T>(ref T currentValue, T newValue)
        {
            if ((currentValue == null && newValue == null) || (currentValue != null && currentValue.Equals(newValue))) return;
            currentValue = newValue;
            SetDirty();
        }

        protected void SetDirty()
        {
            if (IsActive()) LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
        }
    }

    /// <summary>
    /// Cells always start at the upper left and fill row by row; unlike Unity's GridLayoutGroup,
    /// there is no start corner, start axis or fixed column or row count.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;

        public Vector2 cellSize { get { return m_CellSize; } set { SetProperty(ref m_CellSize, value); } }
        public Vector2 spacing { get { return m_Spacing; } set { SetProperty(ref m_Spacing, value); } }

        public override void CalculateLayoutInputHorizontal()
        {
            base.CalculateLayoutInputHorizontal();
            float min = padding.horizontal + cellSize.x;
            float preferred = padding.horizontal + (cellSize.x + spacing.x) * Mathf.CeilToInt(Mathf.Sqrt(rectChildren.Count)) - spacing.x;
            SetLayoutInputForAxis(min, preferred, -1, 0);
        }

        public override void CalculateLayoutInputVertical()
        {
            int rows = Mathf.CeilToInt(rectChildren.Count / (float)Columns() - 0.001f);
            float minSpace = padding.vertical + (cellSize.y + spacing.y) * rows - spacing.y;
            SetLayoutInputForAxis(minSpace, minSpace, -1, 1);
        }

        public override void SetLayoutHorizontal() { SetCellsAlongAxis(0); }

        public override void SetLayoutVertical() { SetCellsAlongAxis(1); }

        // Cells fill rows from the upper left, as many to a row as the width holds.
        private int Columns()
        {
            float width = rectTransform.rect.size.x;
            return Mathf.Max(1, Mathf.FloorToInt((width - padding.horizontal + spacing.x + 0.001f) / (cellSize.x + spacing.x)));
        }

        private void SetCellsAlongAxis(int axis)
        {
            int count = rectChildren.Count;
            if (axis == 0)
            {
                foreach (var rect in rectChildren)
                {
                    rect.anchorMin = Vector2.up;
                    rect.anchorMax = Vector2.up;
                    rect.sizeDelta = cellSize;
                }
                return;
            }
            int cols = Mathf.Clamp(Columns(), 1, Mathf.Max(1, count));
            int rows = Mathf.Max(1, Mathf.CeilToInt(count / (float)cols));
            Vector2 required = new Vector2(cols * cellSize.x + (cols - 1) * spacing.x, rows * cellSize.y + (rows - 1) * spacing.y);
            Vector2 start = new Vector2(GetStartOffset(0, required.x), GetStartOffset(1, required.y));
            for (int i = 0; i < count; i++)
            {
                SetChildAlongAxis(rectChildren[i], 0, start.x + (cellSize.x + spacing.x) * (i % cols), cellSize.x);
                SetChildAlongAxis(rectChildren[i], 1, start.y + (cellSize.y + spacing.y) * (i / cols), cellSize.y);
            }
        }
    }

    // As Unity's canvas update does before drawing, layouts marked dirty (or whose groups gained or lost active
    // children) are rebuilt on the next frame; a layout that nothing changed is left alone.
    public static class LayoutRebuilder
    {
        private static readonly HashSet<RectTransform> s_Dirty = new HashSet<RectTransform>();
        private static bool s_Hooked;

        /// <summary>
        /// Only the given rect is queued; Unity walks up to the outermost layout controller above
        /// it and rebuilds from there.
        /// </summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            if (rect == null) return;
            s_Dirty.Add(rect);
            if (!s_Hooked) { s_Hooked = true; PlayerLoop.AddFrameAction(RebuildDirty); }
        }

        private static void RebuildDirty()
        {
            foreach (var g in LayoutGroup.s_Enabled.ToArray())
                if (g && g.m_LaidOutChildren != g.ActiveChildCount()) s_Dirty.Add(g.GetComponent<RectTransform>());
            var dirty = new List<RectTransform>(s_Dirty);
            s_Dirty.Clear();
            foreach (var rect in dirty) if (rect) ForceRebuildLayoutImmediate(rect);
        }

        // Inner groups are laid out before outer ones, horizontal pass then vertical pass.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            // Only LayoutGroup components take part; Unity's rebuild also runs every layout
            // element and controller under the root, such as content size fitters and text.
            if (layoutRoot == null) return;
            s_Dirty.Remove(layoutRoot);
            LayoutGroup[] groups = layoutRoot.GetComponentsInChildren<LayoutGroup>();
            for (int i = groups.Length - 1; i >= 0; i--) if (groups[i].isActiveAndEnabled) groups[i].CalculateLayoutInputHorizontal();
            foreach (var g in groups) if (g.isActiveAndEnabled) g.SetLayoutHorizontal();
            for (int i = groups.Length - 1; i >= 0; i--) if (groups[i].isActiveAndEnabled) groups[i].CalculateLayoutInputVertical();
            foreach (var g in groups) if (g.isActiveAndEnabled) { g.SetLayoutVertical(); g.m_LaidOutChildren = g.ActiveChildCount(); }
        }
    }

    /// <summary>
    /// Empty: nothing is clipped, unlike Unity's RectMask2D, which clips its children's graphics to
    /// its rectangle.
    /// </summary>
    public class RectMask2D : UIBehaviour
    {
    }

    /// <summary>
    /// Empty: the canvas scale never changes, unlike Unity's CanvasScaler, which sets it from the
    /// screen size and its scale mode.
    /// </summary>
    public class CanvasScaler : UIBehaviour
    {
    }
}
