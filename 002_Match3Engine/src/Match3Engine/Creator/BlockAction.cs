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
			int num = slot.Slot.x;
			int num2 = slot.Slot.y;
			// The field array holds the block level, where 0 means no block.
			int num3 = field.blocks[num, num2];
			string text = (isStone ? "Stone" : "Block");
			if (num3 == 0)
			{
				// The first click creates a level-1 block from a Stone or Block prefab.
				field.blocks[num, num2] = ++num3;
				GameObject item = ContentAssistant.main.GetItem(text);
				item.transform.position = slot.Slot.transform.position;
				item.name = text + "_" + num + "x" + num2;
				item.transform.parent = slot.Slot.transform;
				Block component = item.GetComponent<Block>();
				component.level = num3;
				component.slot = slot.Slot;
				component.Initialize();
				slot.Slot.SetBlock(component);
				return;
			}
			field.blocks[num, num2] = ++num3;
			Block componentInChildren = slot.GetComponentInChildren<Block>();
			componentInChildren.level = num3;
			int num4 = componentInChildren.sprites.Length;
			// Going one past the sprite count removes the block. Example: with 3 sprites, the
			// clicks give levels 1, 2, 3 and then remove it.
			if (num3 > num4)
			{
				// Destroy is deferred to the end of frame, unlike the DestroyImmediate in the
				// remove tool.
				Object.Destroy(componentInChildren.gameObject);
				field.blocks[num, num2] = 0;
			}
			else
			{
				componentInChildren.Initialize();
			}
		}
	}
}
