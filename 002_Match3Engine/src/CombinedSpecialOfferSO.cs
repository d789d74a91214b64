using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Settings of a combined offer: one SpecialOfferSO per mini pack, in the offer's pack order.
/// </summary>
public class CombinedSpecialOfferSO : SpecialOfferSO
{
	public List<SpecialOfferSO> packs = new List<SpecialOfferSO>();

	public SpecialOfferSO GetPackSO(int index)
	{
		return packs[index];
	}
}
