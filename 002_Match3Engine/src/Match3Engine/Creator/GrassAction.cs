/*
 * Each click on a slot raises its jelly level by one and cycles back to none. Cells whose slot
 * flag is off are skipped.
 */
using UnityEngine;

namespace Match3Engine.Creator
{
	public class GrassAction : BaseCreatorAction
	{
		public int level = 1;

		public override void DoAction(CreatorSlot slot)
		{
			CreatorFieldAssistant.main.Ischanged = true;
			Field field = FieldAssistant.main.field;
			int x = slot.Slot.x;
			int y = slot.Slot.y;
			if (!field.slots[x, y])
			{
				return;
			}
			int jellyLevel = field.jellies[x, y];
			// At level 0, a Jelly item is taken from ContentAssistant and placed under the slot at
			// level 1.
			if (jellyLevel == 0)
			{
				field.jellies[x, y] = ++jellyLevel;
				GameObject item = ContentAssistant.main.GetItem("Jelly");
				item.transform.position = slot.Slot.transform.position;
				item.name = "Jelly_" + x + "x" + y;
				item.transform.parent = slot.Slot.transform;
				Jelly component = item.GetComponent<Jelly>();
				component.level = jellyLevel;
				component.slot = slot.Slot;
				component.Initialize();
				return;
			}
			field.jellies[x, y] = ++jellyLevel;
			Jelly jelly = slot.GetComponentInChildren<Jelly>();
			jelly.level = jellyLevel;
			// Example: with 2 sprites, clicks give levels 1 and 2. The third click destroys the
			// jelly at once and resets the grid cell to 0.
			if (jellyLevel > jelly.sprites.Length)
			{
				Object.DestroyImmediate(jelly.gameObject);
				field.jellies[x, y] = 0;
			}
			else
			{
				jelly.Initialize();
			}
		}
	}
}
