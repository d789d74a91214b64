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
			int num = FieldAssistant.main.field.chips[slot.Slot.x, slot.Slot.y];
			// The chip array stores the type as id+1, so only cells holding this chip type get
			// counted.
			if (num - 1 != (int)chipType)
			{
				return;
			}
			Cap componentInChildren = slot.Slot.GetComponentInChildren<Cap>();
			if ((bool)componentInChildren)
			{
				componentInChildren.MovesCount++;
				// Wraps back to 1 once the count passes the sprite count.
				if (componentInChildren.MovesCount - 1 < 0 || componentInChildren.MovesCount - 1 >= componentInChildren.sprites.Length)
				{
					componentInChildren.MovesCount = 1;
				}
				componentInChildren.Initialize();
			}
		}
	}
}
