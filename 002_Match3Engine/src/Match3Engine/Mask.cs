/*
 * Builds an int bit mask with one bit per layer number, so layers 0 and 3 give 9. Layers of 32 and
 * above are skipped.
 */
using UnityEngine;

namespace Match3Engine
{
	public class Mask
	{
		private int _mask;

		public Mask(params int[] layers)
		{
			_mask = GetMask(layers);
		}

		public bool HasLayer(int layer)
		{
			return (_mask & (1 << layer)) != 0;
		}

		public static int GetMask(params int[] layers)
		{
			int mask = 0;
			for (int i = 0; i < layers.Length; i++)
			{
				if (layers[i] < 32)
				{
					mask |= (0x1 << layers[i]);
				}
			}
			return mask;
		}
	}
}
