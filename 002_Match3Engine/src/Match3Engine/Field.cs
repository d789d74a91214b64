namespace Match3Engine
{
	/// <summary>
	/// The board as plain arrays indexed [x, y], y growing upward; the scene objects mirror it.
	/// </summary>
	public class Field
	{
		public int width;
		public int height;

		public bool[,] slots;
		/// <summary>
		/// A wall on the right side of the cell (wallsV) or on its top side (wallsH).
		/// </summary>
		public bool[,] wallsV;
		public bool[,] wallsH;

		/// <summary>
		/// Chip id per cell; -1 means no chip.
		/// </summary>
		public int[,] chips;
		public int[,] blocks;
		public int[,] lockchip;
		public int[,] honey;
		public int[,] jellies;
		public int[,] portals;
		public int[,] transporters;
		public int[,] collectors;

		public Field(int w, int h)
		{
			width = w;
			height = h;
			slots = new bool[w, h];
			wallsV = new bool[w, h];
			wallsH = new bool[w, h];
			chips = new int[w, h];
			blocks = new int[w, h];
			lockchip = new int[w, h];
			honey = new int[w, h];
			jellies = new int[w, h];
			portals = new int[w, h];
			transporters = new int[w, h];
			collectors = new int[w, h];

			for (int x = 0; x < w; x++)
				for (int y = 0; y < h; y++)
					chips[x, y] = -1;
		}

		public int GetChip(int x, int y)
		{
			if (x < 0 || y < 0 || x >= width || y >= height)
				return -1;
			return chips[x, y];
		}
	}
}
