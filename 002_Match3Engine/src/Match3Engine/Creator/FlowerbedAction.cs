/*
 * Toggles a flowerbed of the configured chip color on the slot and flags the field as changed.
 */
using UnityEngine;

namespace Match3Engine.Creator
{
	public class FlowerbedAction : BaseCreatorAction
	{
		public Constants.SimpleChipType chipType;

		public override void DoAction(CreatorSlot slot)
		{
			CreatorFieldAssistant.main.Ischanged = true;
			slot.AddOrRemoveFlowerbed((int)chipType);
		}
	}
}
