using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
	/// <summary>
	/// Board geometry helpers: sides and their mirrors, neighbour offsets and tile-border masks.
	/// </summary>
	public static class Utils
	{
		public enum TileBorder
		{
			LeftTop,
			LeftBottom,
			RightTop,
			RightBottom
		}

		/// <summary>
		/// Bit flags of the eight neighbours, used as keys of DirMap and of the border masks.
		/// </summary>
		public const int NearTop = 1;
		public const int NearTopRight = 2;
		public const int NearRight = 4;
		public const int NearBottomRight = 8;
		public const int NearBottom = 16;
		public const int NearBottomLeft = 32;
		public const int NearLeft = 64;
		public const int NearTopLeft = 128;

		public static readonly Side[] straightSides = { Side.Top, Side.Bottom, Side.Right, Side.Left };

		public static readonly Side[] slantedSides = { Side.TopRight, Side.TopLeft, Side.BottomRight, Side.BottomLeft };

		public static readonly Side[] allSides =
		{
			Side.Top, Side.Bottom, Side.Right, Side.Left,
			Side.TopRight, Side.TopLeft, Side.BottomRight, Side.BottomLeft
		};

		/// <summary>
		/// Masks of missing straight neighbours that pick a slot background; index 0 (no missing
		/// neighbour) is the plain tile.
		/// </summary>
		public static readonly int[] SimpleSideMask =
		{
			0, NearTop, NearRight, NearBottom, NearLeft,
			NearTop | NearRight, NearRight | NearBottom, NearBottom | NearLeft, NearLeft | NearTop
		};

		/// <summary>
		/// Neighbour flag to {dx, dy}; y grows upward.
		/// </summary>
		public static readonly Dictionary<int, int[]> DirMap = new Dictionary<int, int[]>
		{
			{NearTop, new[] {0, 1}},
			{NearTopRight, new[] {1, 1}},
			{NearRight, new[] {1, 0}},
			{NearBottomRight, new[] {1, -1}},
			{NearBottom, new[] {0, -1}},
			{NearBottomLeft, new[] {-1, -1}},
			{NearLeft, new[] {-1, 0}},
			{NearTopLeft, new[] {-1, 1}}
		};

		/// <summary>
		/// The three neighbours that decide the look of each corner.
		/// </summary>
		public static readonly Dictionary<TileBorder, int[]> GroundBorderNears = new Dictionary<TileBorder, int[]>
		{
			{TileBorder.LeftTop, new[] {NearLeft, NearTopLeft, NearTop}},
			{TileBorder.LeftBottom, new[] {NearLeft, NearBottomLeft, NearBottom}},
			{TileBorder.RightTop, new[] {NearRight, NearTopRight, NearTop}},
			{TileBorder.RightBottom, new[] {NearRight, NearBottomRight, NearBottom}}
		};

		/// <summary>
		/// Per corner, the open-neighbour masks that have a border sprite, in sprite order: outer
		/// corner, the two straight edges, and the inner corner.
		/// </summary>
		public static readonly Dictionary<TileBorder, int[]> GroundBorderMasks = new Dictionary<TileBorder, int[]>
		{
			{TileBorder.LeftTop, CornerMasks(NearLeft, NearTopLeft, NearTop)},
			{TileBorder.LeftBottom, CornerMasks(NearLeft, NearBottomLeft, NearBottom)},
			{TileBorder.RightTop, CornerMasks(NearRight, NearTopRight, NearTop)},
			{TileBorder.RightBottom, CornerMasks(NearRight, NearBottomRight, NearBottom)}
		};

		/// <summary>
		/// Paths draw only their edges and outer corners, not the inner corners.
		/// </summary>
		public static readonly Dictionary<TileBorder, int[]> PathBorderMasks = new Dictionary<TileBorder, int[]>
		{
			{TileBorder.LeftTop, PathMasks(NearLeft, NearTopLeft, NearTop)},
			{TileBorder.LeftBottom, PathMasks(NearLeft, NearBottomLeft, NearBottom)},
			{TileBorder.RightTop, PathMasks(NearRight, NearTopRight, NearTop)},
			{TileBorder.RightBottom, PathMasks(NearRight, NearBottomRight, NearBottom)}
		};

		private static int[] CornerMasks(int side, int corner, int other)
		{
			return new[]
			{
				side | corner | other, side, side | corner, other, other | corner, corner
			};
		}

		private static int[] PathMasks(int side, int corner, int other)
		{
			return new[]
			{
				side | corner | other, side | other, side, side | corner, other, other | corner
			};
		}

		/// <summary>
		/// Waits until the condition has held for the delay without a break.
		/// </summary>
		public static IEnumerator WaitFor(Func<bool> condition, float delay)
		{
			float time = 0f;
			while (time < delay)
			{
				if (condition())
					time += Time.deltaTime;
				else
					time = 0f;
				yield return null;
			}
		}

		public static Vector3 Rotate2DVec(this Vector3 v, float degrees)
		{
			float rad = degrees * Mathf.Deg2Rad;
			float sin = Mathf.Sin(rad);
			float cos = Mathf.Cos(rad);
			return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
		}

		public static Side MirrorSide(Side s)
		{
			switch (s)
			{
				case Side.Top: return Side.Bottom;
				case Side.Bottom: return Side.Top;
				case Side.Right: return Side.Left;
				case Side.Left: return Side.Right;
				case Side.TopRight: return Side.BottomLeft;
				case Side.TopLeft: return Side.BottomRight;
				case Side.BottomRight: return Side.TopLeft;
				case Side.BottomLeft: return Side.TopRight;
			}
			return Side.Null;
		}

		/// <summary>
		/// The horizontal part of a side: TopLeft gives Left, Top gives Null.
		/// </summary>
		public static Side SideHorizontal(Side s)
		{
			switch (s)
			{
				case Side.Left:
				case Side.TopLeft:
				case Side.BottomLeft:
					return Side.Left;
				case Side.Right:
				case Side.TopRight:
				case Side.BottomRight:
					return Side.Right;
			}
			return Side.Null;
		}

		public static Side SideVertical(Side s)
		{
			switch (s)
			{
				case Side.Top:
				case Side.TopLeft:
				case Side.TopRight:
					return Side.Top;
				case Side.Bottom:
				case Side.BottomLeft:
				case Side.BottomRight:
					return Side.Bottom;
			}
			return Side.Null;
		}

		/// <summary>
		/// A straight side for any side; a diagonal gives its vertical part.
		/// </summary>
		public static Side GetStrateCornerSide(Side s)
		{
			var vertical = SideVertical(s);
			return vertical != Side.Null ? vertical : SideHorizontal(s);
		}

		public static int[] SideOffset(Side s)
		{
			return new[]
			{
				SideHorizontal(s) == Side.Right ? 1 : SideHorizontal(s) == Side.Left ? -1 : 0,
				SideVertical(s) == Side.Top ? 1 : SideVertical(s) == Side.Bottom ? -1 : 0
			};
		}

		public static string GetCurrAnimationName(Animation anim)
		{
			if (anim && anim.clip && anim.IsPlaying(anim.clip.name))
				return anim.clip.name;
			return null;
		}

		public static SpriteRenderer CreateChildSprite(Transform parent, string name, int sortingOrder)
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent, false);
			var sr = go.AddComponent<SpriteRenderer>();
			sr.sortingOrder = sortingOrder;
			return sr;
		}
	}
}
