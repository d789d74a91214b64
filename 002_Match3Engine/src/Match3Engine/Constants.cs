using System.Collections.Generic;
using Match3Engine.Explosions;

namespace Match3Engine
{
	/// <summary>
	/// Match-3 ids, prefab and pool names, and the explosion shapes of bombs.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// Item ids as the level data and the goals use them; colours 0-5 are plain chips.
		/// </summary>
		public enum ChipType
		{
			Cherry = 0,
			Apple = 1,
			Bilberry = 2,
			Lemon = 3,
			Grape = 4,
			Raspberry = 5,
			Nut = 6,
			Jam = 7,
			Water = 9,
			Ground = 11,
			Holder = 12,
			OneLevelLock = 14,
			TwoLevelLock = 15,
			MudStoneHard = 20,
			Bomb_R0 = 21,
			Bomb_R1 = 22,
			Bomb_R2 = 23,
			Bomb_R3 = 24,
			Rainbow = 25
		}

		/// <summary>
		/// Chips with a behaviour of their own, by the id the level editor gives them.
		/// </summary>
		public enum GsChipType
		{
			Juice = 7,
			Cap = 8
		}

		public enum SimpleChipType
		{
			Cherry = 0,
			Apple = 1,
			Bilberry = 2,
			Lemon = 3,
			Grape = 4,
			Raspberry = 5,
			RandomColor = 10
		}

		/// <summary>
		/// Ids of shared chips (step bombs) start here; the colour is the id minus the offset.
		/// </summary>
		public const int SharedTypeOffset = 100;

		public static readonly string[] BombNames = { "Bomb_R0", "Bomb_R1", "Bomb_R2", "Bomb_R3" };

		public static readonly string[] BombCrushSounds = { "Bomb0Crush", "Bomb1Crush", "Bomb2Crush", "Bomb3Crush" };

		public static readonly string[] BombCrushEffects = { "BombCrush_R0", "BombCrush_R1", "BombCrush_R2", "BombCrush_R3" };

		public const string MatchEffect = "ChipCrushEffect";

		private static readonly string[] ColorNames = { "Cherry", "Apple", "Bilberry", "Lemon", "Grape", "Raspberry" };

		/// <summary>
		/// Cells hit by a bomb of the radius, as {dx, dy} from its slot: a cross for radius 0, a
		/// square for 1, and rounded squares for 2 and 3.
		/// </summary>
		public static int[,] GetExplosionMap(int radius)
		{
			var cells = new List<int[]>();
			if (radius <= 0)
			{
				cells.Add(new[] { 0, 0 });
				cells.Add(new[] { 1, 0 });
				cells.Add(new[] { -1, 0 });
				cells.Add(new[] { 0, 1 });
				cells.Add(new[] { 0, -1 });
			}
			else
			{
				for (int x = -radius; x <= radius; x++)
				{
					for (int y = -radius; y <= radius; y++)
					{
						if (InShape(x, y, radius))
							cells.Add(new[] { x, y });
					}
				}
			}
			return ToMap(cells);
		}

		/// <summary>
		/// The ring just outside the explosion map: those chips are only pushed.
		/// </summary>
		public static int[,] GetImpulseMap(int radius)
		{
			var cells = new List<int[]>();
			int r = radius <= 0 ? 1 : radius;
			for (int x = -r - 1; x <= r + 1; x++)
			{
				for (int y = -r - 1; y <= r + 1; y++)
				{
					bool inner = radius <= 0 ? System.Math.Abs(x) + System.Math.Abs(y) <= 1 : InShape(x, y, radius);
					if (!inner && (System.Math.Abs(x) + System.Math.Abs(y) <= r + 1))
						cells.Add(new[] { x, y });
				}
			}
			return ToMap(cells);
		}

		/// <summary>
		/// The explosion of two powerups swapped together: two smallest bombs or a bomb and a rocket
		/// clear a cross of whole lines, larger pairs blast a wider area.
		/// </summary>
		public static IExplosion GetExplosion(int radiusA, int radiusB, int deltaX, int deltaY)
		{
			if (radiusA <= 0 && radiusB <= 0)
			{
				return new MixExplosion_0_0_Cross();
			}
			int radius = System.Math.Min(3, System.Math.Max(radiusA, 0) + System.Math.Max(radiusB, 0) + 1);
			return new MixExplosion(GetExplosionMap(radius));
		}

		public static string GetLocalizationString(int id)
		{
			if (id >= 0 && id < ColorNames.Length)
				return "chip_" + ColorNames[id].ToLowerInvariant();
			return "item_" + id;
		}

		public static int GetSharedTypeFromSimple(int colorId, int offset)
		{
			return colorId + offset;
		}

		private static bool InShape(int x, int y, int radius)
		{
			// Radius 1 keeps the corners; larger radii cut them off.
			return radius == 1 || System.Math.Abs(x) + System.Math.Abs(y) <= radius + 1;
		}

		private static int[,] ToMap(List<int[]> cells)
		{
			var map = new int[cells.Count, 2];
			for (int i = 0; i < cells.Count; i++)
			{
				map[i, 0] = cells[i][0];
				map[i, 1] = cells[i][1];
			}
			return map;
		}
	}
}
