/*
 * Advances the moves count of a cap in the slot, wrapping around the cap's sprite range.
 */
using UnityEngine;

namespace Match3Engine.Creator
{
	public class AddMovesCount : BaseCreatorAction
	{
		public Constants.GsChipType chipType = Constants.GsChipType.Cap;

		public override void DoAction(CreatorSlot slot)
		{
			if (!slot.exist)
			{
				return;
			}
			CreatorFieldAssistant.main.Ischanged = true;
			int chipNum = FieldAssistant.main.field.chips[slot.Slot.x, slot.Slot.y];
			// The field grid stores chip types one higher than their GsChipType value, so the type
			// is offset by one before comparing.
			if (chipNum - 1 != (int)chipType)
			{
				return;
			}
			Cap cap = slot.Slot.GetComponentInChildren<Cap>();
			if ((bool)cap)
			{
				cap.MovesCount++;
				// Example: with 3 sprites the count goes 1, 2, 3, and the next click (4) wraps
				// back to 1.
				if (cap.MovesCount - 1 < 0 || cap.MovesCount - 1 >= cap.sprites.Length)
				{
					cap.MovesCount = 1;
				}
				cap.Initialize();
			}
		}
	}
}
