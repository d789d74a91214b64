/*
 * Clears a slot's block from both the grid and the scene.
 */
using UnityEngine;

namespace Match3Engine.Creator
{
	public class RemoveBlockAction : BaseCreatorAction
	{
		public override void DoAction(CreatorSlot slot)
		{
			CreatorFieldAssistant.main.Ischanged = true;
			Field field = FieldAssistant.main.field;
			int x = slot.Slot.x;
			int y = slot.Slot.y;
			// Does nothing on cells without a slot or without a block, though the changed flag is
			// already set.
			if (!field.slots[x, y] || field.blocks[x, y] == 0)
			{
				return;
			}
			field.blocks[x, y] = 0;
			Block block = slot.GetComponentInChildren<Block>();
			if ((bool)block)
			{
				Object.DestroyImmediate(block.gameObject);
			}
		}
	}
}
