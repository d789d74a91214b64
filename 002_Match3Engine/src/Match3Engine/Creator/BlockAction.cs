/*
 * Each click on a slot raises its block (or stone) level by one and cycles back to empty.
 */
using UnityEngine;

namespace Match3Engine.Creator
{
	public class BlockAction : BaseCreatorAction
	{
		public bool isStone;

		public int level = 1;

		public override void DoAction(CreatorSlot slot)
		{
			CreatorFieldAssistant.main.Ischanged = true;
			Field field = FieldAssistant.main.field;
			int x = slot.Slot.x;
			int y = slot.Slot.y;
			int blockLevel = field.blocks[x, y];
			string blockName = (isStone ? "Stone" : "Block");
			// At level 0, a new Block or Stone item is taken from ContentAssistant, placed and
			// parented under the slot, and registered with it at level 1.
			if (blockLevel == 0)
			{
				field.blocks[x, y] = ++blockLevel;
				GameObject item = ContentAssistant.main.GetItem(blockName);
				item.transform.position = slot.Slot.transform.position;
				item.name = blockName + "_" + x + "x" + y;
				item.transform.parent = slot.Slot.transform;
				Block component = item.GetComponent<Block>();
				component.level = blockLevel;
				component.slot = slot.Slot;
				component.Initialize();
				slot.Slot.SetBlock(component);
				return;
			}
			field.blocks[x, y] = ++blockLevel;
			Block block = slot.GetComponentInChildren<Block>();
			block.level = blockLevel;
			int spriteCount = block.sprites.Length;
			// Example: with 3 sprites, clicks give levels 1, 2 and 3. The fourth click (level 4)
			// destroys the block and resets the grid cell to 0.
			if (blockLevel > spriteCount)
			{
				Object.Destroy(block.gameObject);
				field.blocks[x, y] = 0;
			}
			else
			{
				block.Initialize();
			}
		}
	}
}
