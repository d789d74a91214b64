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
			int num = slot.Slot.x;
			int num2 = slot.Slot.y;
			if (!field.slots[num, num2])
			{
				return;
			}
			int num3 = field.jellies[num, num2];
			if (num3 == 0)
			{
				// Grass is stored in the jellies array. It cycles through levels like blocks and
				// is removed once it passes the sprite count, but only on existing cells.
				field.jellies[num, num2] = ++num3;
				GameObject item = ContentAssistant.main.GetItem("Jelly");
				item.transform.position = slot.Slot.transform.position;
				item.name = "Jelly_" + num + "x" + num2;
				item.transform.parent = slot.Slot.transform;
				Jelly component = item.GetComponent<Jelly>();
				component.level = num3;
				component.slot = slot.Slot;
				component.Initialize();
				return;
			}
			field.jellies[num, num2] = ++num3;
			Jelly componentInChildren = slot.GetComponentInChildren<Jelly>();
			componentInChildren.level = num3;
			int num4 = componentInChildren.sprites.Length;
			if (num3 > num4)
			{
				Object.DestroyImmediate(componentInChildren.gameObject);
				field.jellies[num, num2] = 0;
			}
			else
			{
				componentInChildren.Initialize();
			}
		}
	}
}
