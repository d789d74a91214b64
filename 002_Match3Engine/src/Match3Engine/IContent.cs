/*
 * Content items know their parent and can be attacked or destroyed. A composite is also an item
 * that adds and removes content, reports whether it is empty and exposes its Slot.
 */
using UnityEngine;
using Match3Engine;
using Match3Engine.Abilities;

namespace Match3Engine
{
    public interface IContentItem
    {
        IContentComposite GetParent();
        void SetParent(ContentComposite composite);
        bool Attack();
        void Destroy();
    }

    public interface IContentComposite : IContentItem
    {
        bool Empty { get; }

        void AddContent(ContentItem content);
        void RemoveContent(ContentItem content);
        Slot GetSlot();
    }
}
