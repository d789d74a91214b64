/*
 * Keeps an ordered list of content items on a ground cell and mirrors each item's art root in the
 * art root composite's list. Adding or removing an item also points that item's parent at this
 * composite or clears it. Attack is forwarded to the first item only. Destroy tears down every
 * item, this object and the parent ground.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Match3Engine
{
    public class ContentComposite : MonoBehaviour, IContentComposite, IContentItem
    {
        [SerializeField]    private GroundComposite _parent;
        [SerializeField]    private ArtRootComposite _artRoot;
        private List<ContentItem> _contentList;

        private void Awake()
        {
            // The list is created in Awake, so AddContent, Empty or Attack called before Awake
            // throws NullReferenceException.
            _contentList = new List<ContentItem>();
        }
        
        public bool Empty { get { return _contentList.Count <= 0; } }
        
        public void AddContent(ContentItem content)
        {
            _contentList.Add(content);
            // Inserting at index 0 puts the newest art first, while _contentList appends at the
            // end, so the two lists run in opposite orders.
            _artRoot.compositeList.Insert(0, content.ArtRoot);
            content.SetParent(this);
        }

        public void RemoveContent(ContentItem content)
        {
            _contentList.Remove(content);
            _artRoot.compositeList.Remove(content.ArtRoot);
            content.SetParent(null);
        }

        public bool Attack()
        {
            // The oldest item answers for the whole composite; an empty list throws
            // ArgumentOutOfRangeException.
            return _contentList[0].Attack();
        }

        public IContentComposite GetParent()
        {
            return _parent;
        }

        /// <summary>
        /// Does nothing: this composite's parent comes only from the serialized _parent field.
        /// </summary>
        public void SetParent(ContentComposite composite)
        {
        }

        public Slot GetSlot()
        {
            return _parent.GetSlot();
        }

        public void Destroy()
        {
            // Walks backward so RemoveAt never shifts an index still to be visited.
            for (int i = _contentList.Count - 1; 0 <= i; --i)
            {
                _contentList[i].Destroy();
                _contentList.RemoveAt(i);
            }
            
            Destroy(gameObject);
            Destroy(_parent.gameObject);
            _parent.ParentRemove();
            _parent = null;
            // After this the list is null, so any later AddContent, RemoveContent, Empty or Attack
            // throws NullReferenceException.
            _contentList = null;
        }
    }
}
