/*
 * Displays a product tooltip: art instantiated from a prefab into container, plus a count label.
 * Setting Origin first destroys the previous art, so only one art instance exists. Counts above 1
 * show the number, or the remaining time for infinity lives. A count of 1 or less leaves the label
 * empty.
 */
using UnityEngine;

public class UITooltipProduct : UIBaseProduct
{
	public RectTransform container;

	private GameObject art;

	public override Products.BaseProduct Origin
	{
		get
		{
			return base.Origin;
		}
		set
		{
			if ((bool)art)
			{
				// The old art is destroyed before SetOrigin instantiates its replacement.
				Clear();
			}
			base.Origin = value;
		}
	}

	public void SetOrigin(Products.Product node, GameObject prefab)
	{
		Origin = node;
		art = Object.Instantiate(prefab, container);
		SetText(node);
	}

	public void SetText(Products.Product node)
	{
		if (node.Count > 1)
		{
			if (node.Source is Products.InfinityLivesSource)
			{
				text.text = UnlimitedLivesReward.GetLeftTime(node.Count);
			}
			else
			{
				text.text = node.Count.ToString();
			}
		}
		else
		{
			text.text = string.Empty;
		}
	}

	public void Clear()
	{
		Object.Destroy(art);
	}
}
