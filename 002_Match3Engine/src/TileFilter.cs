/*
 * Defines colour tile bits and a pairwise Filter test.
 */
using UnityEngine;

public static class TileFilter
{
	public const int COLOR_RED_TILE = 1;

	public const int COLOR_GREEN_TILE = 2;

	public const int COLOR_BLUE_TILE = 4;

	public static int MASK_COLOR_TILES = 7;

	public static bool Match(Filter filterA, Filter filterB)
	{
		// A shared nonzero group overrides the bits: a positive group matches and a negative one
		// never does. Otherwise each filter's mask must share a bit with the other's category.
		if (filterA.GroupIndex != 0 && filterA.GroupIndex == filterB.GroupIndex)
		{
			return filterA.GroupIndex > 0;
		}
		return (filterA.MaskBits & filterB.CategoryBits) != 0 && (filterA.CategoryBits & filterB.MaskBits) != 0;
	}
}
