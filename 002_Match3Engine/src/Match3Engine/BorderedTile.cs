/*
 * A tile component that shows or hides four corner border sprites based on which neighbors are
 * present. Env maps each neighbor side value to whether that neighbor is present. It must hold
 * every side listed in Utils.GroundBorderNears before UpdateState runs, or the lookup throws.
 * Awake pairs each corner with its sprite array. For each corner, UpdateState ORs the present side
 * values into a mask and looks the mask up in that corner's allowed masks. If found, it shows the
 * matching sprite in white; if not, it makes the renderer fully transparent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    using TileBorder = Utils.TileBorder;

    public class BorderedTile : MonoBehaviour
    {
        public Dictionary<int, bool> Env = new Dictionary<int, bool>(8);
        public BitArray Map;

        public Sprite[] ltBorderSprites;
        public Sprite[] lbBorderSprites;
        public Sprite[] rtBorderSprites;
        public Sprite[] rbBorderSprites;

        public SpriteRenderer[] borders;

        protected Dictionary<TileBorder, Sprite[]> borderSprites;

        private void Awake()
        {
            borderSprites = new Dictionary<TileBorder, Sprite[]>()
            {
                {TileBorder.LeftTop, ltBorderSprites},
                {TileBorder.LeftBottom, lbBorderSprites},
                {TileBorder.RightTop, rtBorderSprites},
                {TileBorder.RightBottom, rbBorderSprites}
            };
        }

        public virtual void UpdateState()
        {
            int mask = 0;

            foreach (var it in Utils.GroundBorderNears)
            {
                TileBorder border = it.Key;
                int[] nearSides = it.Value;

                mask = 0;
                foreach (int side in nearSides)
                {
                    if (Env[side])
                    {
                        mask |= side;
                    }
                }

                // A corner without a renderer is skipped, after its mask is built.
                if (borders[(int)border] == null)
                {
                    continue;
                }

                int[] borderMask = Utils.GroundBorderMasks[border];
                // The mask's index in the corner's mask list is also its index into that corner's
                // sprite array, so the two arrays must line up entry for entry.
                int spriteId = System.Array.IndexOf(borderMask, mask);

                if (spriteId >= 0)
                {
                    borders[(int)border].sprite = borderSprites[border][spriteId];
                    borders[(int)border].color = Color.white;
                }
                else
                {
                    borders[(int)border].color = Color.clear;
                }
            }
        }
    }
}
