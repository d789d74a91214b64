/*
 * Base for an object's art root. Subclasses must implement getting and setting the sorting layer
 * name and order. The renderer accessors return null and the order shift does nothing unless
 * overridden.
 */
using UnityEngine;

namespace Match3Engine.Core
{
	public abstract class ArtRootComponent : MonoBehaviour
	{
		public virtual void ChangeLayerOrderByValue(int value) { }
		
		public virtual SpriteRenderer BaseRenderer { get { return null;} }
		
		public virtual T GetBaseRenderer<T>() where T : Renderer { return null; }
		
		public abstract string GetLayer();

		public abstract void SetLayer(string layer);
		
		public abstract int GetOrderLayer();

		public abstract void SetOrderLayer(int layer);
	}
}
