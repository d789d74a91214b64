/*
 * Tutorial step that highlights one field slot picked by the coordinates in the step data. It
 * disables HUD buttons and, when a slot matches, stores it as centerSlot and shows the mask around
 * it and the popup; when none matches, neither the mask nor the popup appears.
 */
using System;
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")] //To visual script [NodeGroup]
	public class FUEShowItemAtPositionAction : FUEPowerupAction
	{
		[SerializeField]
		protected FUESearchSlotItemStepData data;

		[SerializeField]
		protected FUEWaitUntilClickCondition condition;

		public override IEnumerator PlayAction()
		{
			MonoSingleton<HUDController>.Instance.DisableButtons();
			var scale = data.GetScale();
			var slotPosition = data.GetPosition();
			// Matching uses exact equality: coordinates (3, 5) select the slot with x 3 and y 5.
			Slot slot = FieldAssistant.main.allSlots.Find(x => x.x == slotPosition.x && x.y == slotPosition.y);

			if (slot)
			{
				centerSlot = new SceneSlot(slot);
				ShowMask(data.maskProperties, centerSlot.SlotPosition, 0f, 1f, 2f * scale, scale, 1f);
				ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
			}
			yield break;
		}

		public override FUEBaseStepData GetActionData()
		{
			return data;
		}

		public override FUECondition GetActionFinishCondition()
		{
			return condition;
		}
	}
}
