/*
 * Puts, removes or toggles the configured chip type on an existing slot, and flags the creator
 * field as changed.
 */
using UnityEngine;

namespace Match3Engine.Creator
{
	public class AddChipAction : BaseCreatorAction
	{
		public CreatorActionType creatorActionType;

		public Constants.GsChipType chipType = Constants.GsChipType.Juice;

		public override void DoAction(CreatorSlot slot)
		{
			if (slot.exist)
			{
				CreatorFieldAssistant.main.Ischanged = true;
				int chipId = (int)chipType;
				// A color of -1 counts as no chip. A different chip already in the slot is removed
				// first, so the slot ends with at most this chip.
				if (slot.color != -1 && slot.color != chipId)
				{
					slot.RemoveChip(slot.color);
				}
				switch (creatorActionType)
				{
				case CreatorActionType.Add:
					slot.AddChip(chipId);
					break;
				case CreatorActionType.Remove:
					slot.RemoveChip(chipId);
					break;
				default:
					// Auto toggles: the same chip is removed, otherwise it is added.
					if (creatorActionType == CreatorActionType.Auto)
					{
						if (slot.color == chipId)
						{
							slot.RemoveChip(chipId);
						}
						else
						{
							slot.AddChip(chipId);
						}
					}
					break;
				}
			}
		}
	}
}
