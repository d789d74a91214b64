/*
 * Base class for a Unity component that sits inside a content composite. SetParent moves its
 * transform under the composite at local zero, or detaches it when given null, and records the
 * composite that GetParent returns. Destroy clears that link before destroying the GameObject.
 */
using Match3Engine.Core;
using UnityEngine;

namespace Match3Engine
{
	public abstract class ContentItem
		: MonoBehaviour,
			IContentItem
	{
		ContentComposite _rootComposite;

		public abstract ArtRootComponent ArtRoot { get; }

		public virtual void Destroy()
		{
			_rootComposite = null;
			Destroy(gameObject);
		}

		public virtual IContentComposite GetParent()
		{
			return _rootComposite;
		}

		public virtual void SetParent(ContentComposite composite)
		{
			if(composite != null)
			{
				transform.SetParent(composite.transform,false);
				transform.localPosition = Vector3.zero;
			}
			else
			{
				// Detaches this item's transform from the previous composite.
				transform.SetParent(null,false);
			}
			_rootComposite = composite;
		}
        public abstract bool Attack();
	}
}
