/*
 * Places, removes or toggles a simple chip color on existing slots and flags the field as changed.
 * RandomColor goes down a separate path.
 */
using UnityEngine;

namespace Match3Engine.Creator
{
	public class AddSimpleChipAction : BaseCreatorAction
	{
		public Constants.SimpleChipType chipType;

		public CreatorActionType creatorActionType;

		public override void DoAction(CreatorSlot slot)
		{
			if (!slot.exist)
			{
				return;
			}
			CreatorFieldAssistant.main.Ischanged = true;
			// RandomColor skips the removal of a differing chip that the normal path performs.
			if (chipType == Constants.SimpleChipType.RandomColor)
			{
				AddRandomChip(slot);
				return;
			}
			int chipId = (int)chipType;
			// A color of -1 means an empty slot. Any other color is cleared first, so the slot
			// holds a single chip.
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

		/// <summary>
		/// Uses the RandomColor id as the chip id. Auto removes only if the slot's color matches
		/// and a chip actually exists; otherwise it adds.
		/// </summary>
		public void AddRandomChip(CreatorSlot slot)
		{
			bool hasChip = slot.Slot.GetChip() != null;
			int chipId = (int)chipType;
			switch (creatorActionType)
			{
			case CreatorActionType.Add:
				slot.AddChip(chipId);
				break;
			case CreatorActionType.Remove:
				slot.RemoveChip(chipId);
				break;
			default:
				if (creatorActionType == CreatorActionType.Auto)
				{
					if (slot.color == chipId && hasChip)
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
