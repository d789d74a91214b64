using UnityEngine;

namespace Match3Engine
{
	/// <summary>
	/// Holds the chip of a slot and finds the line of same-id chips the chip stands in.
	/// </summary>
	public class SlotForChip : MonoBehaviour
	{
		public Chip chip;
		public Slot slot;

		public Slot this[Side side]
		{
			get { return slot[side]; }
		}

		private void Awake()
		{
			slot = GetComponent<Slot>();
		}

		private void OnDestroy()
		{
			if (FieldAssistant.main)
				FieldAssistant.main.allSlotsForChip.Remove(this);
		}

		public Chip GetChip()
		{
			return chip;
		}

		/// <summary>
		/// Puts the chip here and takes it off the slot it was in, which becomes its prevSlot. The
		/// chip then moves to this slot on its own.
		/// </summary>
		public void SetChip(Chip c)
		{
			if (c != null && c.parentSlot != this)
			{
				var old = c.parentSlot;
				if (old && old.chip == c)
					old.slot.SetChip(null);
				c.prevSlot = old;
				c.parentSlot = this;
				c.transform.SetParent(transform, true);
			}
			chip = c;
		}

		/// <summary>
		/// The solution through this slot's chip, or null when it is not in a line of three or more.
		/// </summary>
		public SessionAssistant.Solution MatchAnaliz()
		{
			if (!chip || !chip.IsMatcheble())
				return null;

			int id = chip.id;
			int x = slot.x;
			int y = slot.y;

			int posH = CountLine(x, y, 1, 0, id);
			int negH = CountLine(x, y, -1, 0, id);
			int posV = CountLine(x, y, 0, 1, id);
			int negV = CountLine(x, y, 0, -1, id);

			bool h = posH + negH >= 2;
			bool v = posV + negV >= 2;
			if (!h && !v)
				return null;

			var solution = new SessionAssistant.Solution();
			solution.id = id;
			solution.x = x;
			solution.y = y;
			solution.h = h;
			solution.v = v;
			solution.posH = h ? posH : 0;
			solution.negH = h ? negH : 0;
			solution.posV = v ? posV : 0;
			solution.negV = v ? negV : 0;
			solution.count = 1 + solution.posH + solution.negH + solution.posV + solution.negV;
			// Longer lines first; a crossing of two lines beats a straight line of the same count.
			solution.potencial = solution.count * 10 + (h && v ? 5 : 0);
			return solution;
		}

		private int CountLine(int x, int y, int dx, int dy, int id)
		{
			int count = 0;
			var field = FieldAssistant.main;
			while (true)
			{
				x += dx;
				y += dy;
				Slot s = field.GetSlot(x, y);
				if (!s)
					break;
				Chip c = s.GetChip();
				if (!c || c.id != id || !c.IsMatcheble())
					break;
				count++;
			}
			return count;
		}
	}
}
