/*
 * Picks a sprite for each border of the tile. For each border it ORs together the indices of the
 * neighbours that are set in Env, then looks that key up in the border's mask table. A match
 * enables the border with the sprite at the same position in the table; a missing key hides it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
	public class PathBorderedTile : BorderedTile
	{
		public override void UpdateState()
		{
			int neighbourKey = 0;
			foreach (KeyValuePair<Utils.TileBorder, int[]> groundBorderNear in Utils.GroundBorderNears)
			{
				Utils.TileBorder key = groundBorderNear.Key;
				int[] nearIndices = groundBorderNear.Value;
				neighbourKey = 0;
				foreach (int index in nearIndices)
				{
					if (Env[index])
					{
						neighbourKey |= index;
					}
				}
				if (!(borders[(int)key] == null))
				{
					int[] masks = Utils.PathBorderMasks[key];
					int spriteIndex = Array.IndexOf(masks, neighbourKey);
					if (spriteIndex >= 0)
					{
						borders[(int)key].enabled = true;
						borders[(int)key].sprite = borderSprites[key][spriteIndex];
					}
					else
					{
						borders[(int)key].sprite = null;
						borders[(int)key].enabled = false;
					}
				}
			}
		}
	}
}
