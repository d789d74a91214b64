/*
 * A tutorial step that limits input to the available slots. It shows a popup, a mask centred on
 * the centre slot and helper items, then sets a swap rule on AnimationAssistant, all in a single
 * coroutine step.
 */
using System.Collections;

using Assets.Scripts.Cutscene;
using Match3Engine.Memento;
using Match3Engine.ObjectPool;

using UnityEngine;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")]
	public class FUETapBombAction : FUEMatchSlotsAction
	{
		public override IEnumerator PlayAction()
		{
			InitSlots();
			SetAllColliders(false);
			SetAvailColliders(true);

			MonoSingleton<HUDController>.Instance.DisableButtons();
			float scale = data.GetScale();

			ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
			ShowMask(data.maskProperties, centerSlot.SlotPosition, 0.0f, 1f, 2 * scale, scale, 1f);
			ShowAdditionalItems();
			
			// A swap passes only when both chips sit in available slots. An empty available slot
			// yields a null chip, so any swap involving it is refused.
			MonoSingleton<AnimationAssistant>.Instance.SwapChecker = (a, b) =>  
			{
				var A = availSlots.Find(x => x.Slot.GetChip() == a);
				var B = availSlots.Find(x => x.Slot.GetChip() == b);
				if (A != null && B != null)
					return A.Slot.GetChip() && B.Slot.GetChip();
				else
					return false;
			};
			yield break;
		}
		protected void ShowAdditionalItems()
		{
			base.ShowAdditionalItems();

			for (int i = 0; i < additionalItems.Count; i++)
			{
				AdditionalItem item = additionalItems[i];

				// Every helper item is placed on the centre slot, scaled by the step scale, and
				// gets zero rotation.
				item.transform.position = centerSlot.SlotPosition;
				item.transform.localScale = data.GetScale() * Vector3.one;
				item.transform.localEulerAngles = Vector3.zero;
			}
		}
	}
}
