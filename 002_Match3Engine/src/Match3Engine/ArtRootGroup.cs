/*
 * Treats several sprite renderers as one art root, with the first renderer standing for the
 * group's layer and order. Changing the order shifts every renderer by the same amount. With no
 * renderers, the layer reads as "Default" and the order as 0.
 */
using Match3Engine.Core;
using UnityEngine;

namespace Match3Engine
{
	/// <summary>
	/// Art root made of several sprites that keep their order offsets from the first one.
	/// </summary>
	public class ArtRootGroup : ArtRootComponent
	{
		public SpriteRenderer[] renderers = new SpriteRenderer[0];

		public override SpriteRenderer BaseRenderer
		{
			get { return renderers.Length > 0 ? renderers[0] : null; }
		}

		public override T GetBaseRenderer<T>()
		{
			return BaseRenderer as T;
		}

		public override string GetLayer()
		{
			return BaseRenderer ? BaseRenderer.sortingLayerName : "Default";
		}

		public override void SetLayer(string layer)
		{
			foreach (var r in renderers)
			{
				if (r)
					r.sortingLayerName = layer;
			}
		}

		public override int GetOrderLayer()
		{
			return BaseRenderer ? BaseRenderer.sortingOrder : 0;
		}

		public override void SetOrderLayer(int layer)
		{
			// Orders 5, 6 and 8 with SetOrderLayer(10) shift by 5 to 10, 11 and 13, so the offsets
			// between sprites stay.
			ChangeLayerOrderByValue(layer - GetOrderLayer());
		}

		public override void ChangeLayerOrderByValue(int value)
		{
			foreach (var r in renderers)
			{
				if (r)
					r.sortingOrder += value;
			}
		}
	}
}
