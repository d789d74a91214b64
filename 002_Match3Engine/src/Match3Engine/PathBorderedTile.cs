using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
	public class PathBorderedTile : BorderedTile
	{
		/// <summary>
		/// For each side, the indices of occupied neighbours are ORed into a key, and the key is
		/// looked up in that side's mask table. A match picks the sprite at the same position; no
		/// match hides that border.
		/// </summary>
		public override void UpdateState()
		{
			int num = 0;
			foreach (KeyValuePair<Utils.TileBorder, int[]> groundBorderNear in Utils.GroundBorderNears)
			{
				Utils.TileBorder key = groundBorderNear.Key;
				int[] value = groundBorderNear.Value;
				num = 0;
				foreach (int index in value)
				{
					if (Env[index])
					{
						num |= index;
					}
				}
				// Sides without a renderer are skipped.
				if (!(borders[(int)key] == null))
				{
					int[] array = Utils.PathBorderMasks[key];
					int num2 = Array.IndexOf(array, num);
					if (num2 >= 0)
					{
						borders[(int)key].enabled = true;
						borders[(int)key].sprite = borderSprites[key][num2];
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
