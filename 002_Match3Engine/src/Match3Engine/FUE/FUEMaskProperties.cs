/*
 * Holds the settings for a tutorial highlight mask. The copy constructor gives a sliced source a
 * sprite of its own, rebuilt with the copied slice as its border.
 */
using UnityEngine;
using System;

namespace Match3Engine.FUE
{
    [Serializable]
	public class FUEMaskProperties
    {
		public bool isOn;
		public Sprite sprite;
		/// <summary>
		/// Position and scale are not serialized, so after loading they are zero until code sets
		/// them.
		/// </summary>
		[NonSerialized]
		public Vector2 position;
		public Vector2 size;
		public Vector4 slice;
		public Vector2 pivot;
		[NonSerialized]
		public Vector2 scale;
		public Vector2 additionalScale;
		public bool flipXY;
		public bool mirrorX;
		public bool mirrorY;
		public float opacity;

		public FUEMaskProperties () {}

		public FUEMaskProperties (FUEMaskProperties copied)
		{
			isOn = copied.isOn;
			position = copied.position;
			size = copied.size;
			pivot = copied.pivot;
			scale = copied.scale;
			flipXY = copied.flipXY;
			mirrorX = copied.mirrorX;
			mirrorY = copied.mirrorY;
			opacity = copied.opacity;
			slice = copied.slice;
			sprite = copied.sprite;
			additionalScale = copied.additionalScale;

			// A nonzero slice builds a new sprite from the same texture, rect, pivot and pixels
			// per unit, with the slice as its border. This needs copied.sprite to be non-null.
			if (slice != Vector4.zero)
			{
				Sprite spr = copied.sprite;
				sprite = Sprite.Create(spr.texture, spr.rect, spr.pivot, spr.pixelsPerUnit, 1, SpriteMeshType.FullRect, slice);
			}
			else
				sprite = copied.sprite;
		}
    }
}
