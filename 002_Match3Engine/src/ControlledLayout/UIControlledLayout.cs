/*
 * Positions a hand-kept list of RectTransforms around the parent's centre. Children must be
 * registered through AddChild. Each CalculateLayout call places the active ones from scratch,
 * using their current rect sizes. UIControlledGrid reuses the list, the filtering and PlaceChild.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ControlledLayout
{
    /// <summary>
    /// Lays out only the children given to it, in their order, in one centered row or column.
    /// Nothing moves until CalculateLayout is called.
    /// </summary>
    public class UIControlledLayout : MonoBehaviour
    {
        public bool vertical;
        public float spacing;

        public List<RectTransform> rectChildren = new List<RectTransform>();

        /// <summary>
        /// A negative index appends.
        /// </summary>
        public void AddChild(RectTransform child, int index = -1)
        {
            // A null or already listed child is ignored, and an index past the end appends.
            if (child == null || rectChildren.Contains(child))
            {
                return;
            }
            if (index >= 0 && index < rectChildren.Count)
            {
                rectChildren.Insert(index, child);
            }
            else
            {
                rectChildren.Add(child);
            }
        }

        public void RemoveChild(RectTransform child)
        {
            rectChildren.Remove(child);
        }

        public void Clear()
        {
            rectChildren.Clear();
        }

        protected List<RectTransform> GetActiveChildren()
        {
            // Destroyed children are dropped from the list for good. Inactive ones stay listed and
            // only miss this layout pass; activeSelf ignores the state of parents.
            rectChildren.RemoveAll(x => x == null);
            return rectChildren.FindAll(x => x.gameObject.activeSelf);
        }

        protected static void PlaceChild(RectTransform child, Vector2 center)
        {
            child.anchorMin = new Vector2(0.5f, 0.5f);
            child.anchorMax = new Vector2(0.5f, 0.5f);
            Vector2 size = child.rect.size;
            // anchoredPosition places the pivot, so the pivot's offset from the rect centre is
            // added. A 100x40 rect with pivot (0, 1) gets (-50, 20) on top of the centre.
            child.anchoredPosition = center + new Vector2((child.pivot.x - 0.5f) * size.x, (child.pivot.y - 0.5f) * size.y);
        }

        public virtual void CalculateLayout()
        {
            var children = GetActiveChildren();
            int axis = vertical ? 1 : 0;
            // Horizontally, widths 100 and 50 with spacing 10 give a total of 160 and centres at
            // -30 and 55. A vertical layout negates the centre, so the first child sits on top.
            float total = spacing * Mathf.Max(0, children.Count - 1);
            foreach (var child in children)
            {
                total += child.rect.size[axis];
            }
            float position = -total * 0.5f;
            foreach (var child in children)
            {
                float size = child.rect.size[axis];
                float center = position + size * 0.5f;
                PlaceChild(child, vertical ? new Vector2(0f, -center) : new Vector2(center, 0f));
                position += size + spacing;
            }
        }
    }
}
