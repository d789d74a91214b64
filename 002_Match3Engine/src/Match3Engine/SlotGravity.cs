using UnityEngine;

namespace Match3Engine
{
	/// <summary>
	/// Drops the chip of its slot into the empty slot below, or sideways-down into an empty slot
	/// that nothing above can fill. The chip then moves there itself and holds the session's
	/// gravity counter while it moves.
	/// </summary>
	public class SlotGravity : MonoBehaviour
	{
		private Slot _slot;

		private void Awake()
		{
			_slot = GetComponent<Slot>();
		}

		private void Update()
		{
			if (!SessionAssistant.HasInstance || !SessionAssistant.Instance.CanIGravity())
				return;
			Shift();
		}

		/// <summary>
		/// Moves the chip one slot down if it can; true when it moved.
		/// </summary>
		public bool Shift()
		{
			Chip chip = _slot.GetChip();
			if (!CanLeave(chip))
				return false;

			Slot target = _slot.bottomSlot;
			if (target && IsFree(target))
			{
				Drop(chip, target);
				return true;
			}

			if (target && !target.GetChip() && !IsFree(target))
				return false;

			Slot[] diagonals = { _slot.bottomLeftSlot, _slot.bottomRightSlot };
			for (int i = 0; i < diagonals.Length; i++)
			{
				Slot s = diagonals[i];
				if (s && IsFree(s) && !CanBeFilledFromAbove(s))
				{
					Drop(chip, s);
					return true;
				}
			}
			return false;
		}

		private bool CanLeave(Chip chip)
		{
			if (!chip || chip.LockGravity || chip.destroing || chip.matching || chip.swapping || chip.collapseToPowerup)
				return false;
			return !_slot.LockGravity && !_slot.GetBlock() && !_slot.locked;
		}

		private static bool IsFree(Slot s)
		{
			return !s.GetChip() && !s.LockGravity && !s.GetBlock() && !s.waitChip && !s.locked;
		}

		/// <summary>
		/// True when the slot will get a chip from straight above: a generator, or a chain of
		/// open slots up to one that holds a falling chip or a generator.
		/// </summary>
		private static bool CanBeFilledFromAbove(Slot s)
		{
			Slot current = s;
			while (current)
			{
				if (current.GetComponent<SlotGenerator>())
					return true;
				Slot up = current.topSlot;
				if (!up || up.GetBlock() || up.LockGravity)
					return false;
				Chip c = up.GetChip();
				if (c)
					return !c.LockGravity;
				current = up;
			}
			return false;
		}

		private static void Drop(Chip chip, Slot target)
		{
			target.SetChip(chip);
			chip.movementID = SessionAssistant.Instance.GetMovementID();
		}
	}
}
