using UnityEngine;

namespace Match3Engine.Extension
{
	/// <summary>
	/// Whether a slot or chip may take part in a swap now, and the bookkeeping of chips that keep
	/// the session busy while they animate.
	/// </summary>
	public static class SwapExtension
	{
		public static bool SwapUnlocked(this Slot slot)
		{
			return slot && !slot.LockSwap && !slot.locked && !slot.GetBlock();
		}

		public static bool SwapUnlocked(this Chip chip)
		{
			return chip && !chip.LockSwap && !chip.destroing && !chip.matching && !chip.move && !chip.swapping;
		}

		/// <summary>
		/// Holds one count of the session's animate counter per chip while value is true; repeated
		/// calls with the same value change nothing.
		/// </summary>
		public static void Animating(this Chip chip, bool value)
		{
			if (chip.animating == value)
				return;
			chip.animating = value;
			if (!SessionAssistant.HasInstance)
				return;
			if (value)
				SessionAssistant.Instance.animate++;
			else
				SessionAssistant.Instance.animate--;
		}
	}
}
