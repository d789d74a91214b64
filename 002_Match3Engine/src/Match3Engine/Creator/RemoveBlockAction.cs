using UnityEngine;

namespace Match3Engine.Creator
{
	public class RemoveBlockAction : BaseCreatorAction
	{
		public override void DoAction(CreatorSlot slot)
		{
			CreatorFieldAssistant.main.Ischanged = true;
			Field field = FieldAssistant.main.field;
			int num = slot.Slot.x;
			int num2 = slot.Slot.y;
			// Skips cells that are missing or have no block. The change flag is still set either
			// way.
			if (!field.slots[num, num2] || field.blocks[num, num2] == 0)
			{
				return;
			}
			field.blocks[num, num2] = 0;
			Block componentInChildren = slot.GetComponentInChildren<Block>();
			if ((bool)componentInChildren)
			{
				Object.DestroyImmediate(componentInChildren.gameObject);
			}
		}
	}
}
