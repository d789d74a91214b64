using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Offer made of mini packs, each bought on its own.
/// </summary>
public class CombinedSpecialOffer : SpecialOffer
{
	public SpecialOfferMiniPack[] miniPacks;

	protected override void InitByJSON(JSONNode json)
	{
		base.InitByJSON(json);

		// Packs of a type that cannot be bought come back null and are left out.
		List<SpecialOfferMiniPack> packs = new List<SpecialOfferMiniPack>();
		JSONNode jsonPacks = json["packs"];
		for (int i = 0; i < jsonPacks.Count; i++)
		{
			SpecialOfferMiniPack pack = SpecialOfferMiniPack.CreateSpecialOfferByJSON(jsonPacks[i], this);
			if (pack != null)
			{
				pack.Id = Id + "_" + i;
				packs.Add(pack);
			}
		}
		miniPacks = packs.ToArray();
	}

	/// <summary>
	/// Each mini pack is bought through its own Use.
	/// </summary>
	public override void Use()
	{
	}
}
