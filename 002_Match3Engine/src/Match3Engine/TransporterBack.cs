/*
 * Registers itself with FieldAssistant.main while alive. On Initialize it marks which neighbouring
 * cells of its slot should get a border, then asks the sibling BorderedTile to redraw. A neighbour
 * is marked when its transporter value differs from this transporter's id, or, when
 * basedOnTransporterID is off, when that value is zero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
	public class TransporterBack : MonoBehaviour
	{
		public Slot slot;

		public Transporter transporter;

		private BorderedTile tile;

		public bool basedOnTransporterID;

		private void Awake()
		{
			FieldAssistant.main.CacheItem(this);
			tile = GetComponent<BorderedTile>();
		}

		private void OnDestroy()
		{
			FieldAssistant.main.RemoveCachedItem(this);
		}

		public void Initialize()
		{
			DetectBorders();
		}

		private void DetectBorders()
		{
			// Without a slot, Env and the tile's sprites are left unchanged.
			if (!slot)
			{
				return;
			}
			foreach (KeyValuePair<int, int[]> dirMap in Utils.DirMap)
			{
				int key = dirMap.Key;
				int[] value = dirMap.Value;
				if (basedOnTransporterID)
				{
					tile.Env[key] = (FieldAssistant.main.GetTransporters(slot.x + value[0], slot.y + value[1]) != transporter.TransportId);
				}
				else
				{
					tile.Env[key] = (FieldAssistant.main.GetTransporters(slot.x + value[0], slot.y + value[1]) == 0);
				}
			}
			if (basedOnTransporterID)
			{
				SpriteRenderer[] borders = tile.borders;
				foreach (SpriteRenderer spriteRenderer in borders)
				{
					spriteRenderer.sortingOrder += transporter.TransportId;
				}
			}
			tile.UpdateState();
		}
	}
}
