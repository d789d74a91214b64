/*
 * Applies one sorting layer and sorting order to a serialized set of renderers so they draw as a
 * unit; the getters read the first renderer only.
 */
using Match3Engine.Core;
using UnityEngine;

public class ArtRootHorizontalGroup : ArtRootComponent
{
	[SerializeField]
	private Renderer[] renderers;

	public override string GetLayer()
	{
		return renderers[0].sortingLayerName;
	}

	public override void SetLayer(string layerName)
	{
		for (int i = 0; i < renderers.Length; i++)
			renderers[i].sortingLayerName = layerName;
	}

	public override int GetOrderLayer()
	{
		return renderers[0].sortingOrder;
	}

	public override void SetOrderLayer(int layerNumber)
	{
		for (int i = 0; i < renderers.Length; i++)
			renderers[i].sortingOrder = layerNumber;
	}
}
