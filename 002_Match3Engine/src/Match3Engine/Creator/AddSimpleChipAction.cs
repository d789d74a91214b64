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
			// Random chips take their own path, which leaves an existing different chip in place.
			if (chipType == Constants.SimpleChipType.RandomColor)
			{
				AddRandomChip(slot);
				return;
			}
			int num = (int)chipType;
			if (slot.color != -1 && slot.color != num)
			{
				slot.RemoveChip(slot.color);
			}
			switch (creatorActionType)
			{
			case CreatorActionType.Add:
				slot.AddChip(num);
				break;
			case CreatorActionType.Remove:
				slot.RemoveChip(num);
				break;
			default:
				if (creatorActionType == CreatorActionType.Auto)
				{
					if (slot.color == num)
					{
						slot.RemoveChip(num);
					}
					else
					{
						slot.AddChip(num);
					}
				}
				break;
			}
		}

		public void AddRandomChip(CreatorSlot slot)
		{
			bool flag = slot.Slot.GetChip() != null;
			int num = (int)chipType;
			switch (creatorActionType)
			{
			case CreatorActionType.Add:
				slot.AddChip(num);
				break;
			case CreatorActionType.Remove:
				slot.RemoveChip(num);
				break;
			default:
				if (creatorActionType == CreatorActionType.Auto)
				{
					// Also requires a chip on the board, since color alone may be stale after the
					// chip was removed elsewhere.
					if (slot.color == num && flag)
					{
						slot.RemoveChip(num);
					}
					else
					{
						slot.AddChip(num);
					}
				}
				break;
			}
		}
	}
}
