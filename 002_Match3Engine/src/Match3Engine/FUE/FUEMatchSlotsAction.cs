/*
 * Tutorial step that asks the player to make a swap: it prepares the slots, disables HUD buttons,
 * shows the popup, a mask around the center slot and the extra items, then enables the colliders
 * of the allowed slots. A swap checker on AnimationAssistant permits a swap only between chips
 * held by availSlots, and the move condition ends the step.
 */
using System.Collections;
using System.Linq;
using Assets.Scripts.Cutscene;
using DG.Tweening;
using UnityEngine;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")] //To visual script [NodeGroup]
	public class FUEMatchSlotsAction : FUEBaseSlotAction
	{
		[SerializeField]
		protected FUEWaitUntilMoveCondition condition;

		public override IEnumerator PlayAction()
		{
			InitSlots();
			MonoSingleton<HUDController>.Instance.DisableButtons();
			var scale = data.GetScale();
			ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
			ShowMask(data.maskProperties, centerSlot.SlotPosition, 0f, 1f, 2f * scale, scale, 1f);
			ShowAdditionalItems();
			SetAvailColliders(true);
			// Each chip is looked up by reference among the available slots' current chips, so a
			// swap that involves any chip outside availSlots returns false.
			MonoSingleton<AnimationAssistant>.Instance.SwapChecker = (Chip a, Chip b) =>
			{
				SceneSlot first = availSlots.Find(x => x.Slot.GetChip() == a);
				SceneSlot second = availSlots.Find(x => x.Slot.GetChip() == b);

				if (first == null || second == null)
					return false;

				return first.Slot && second.Slot;
			};
			yield break;
		}

		public override IEnumerator SetSceneDefault(float delay)
		{
			// Turns colliders off before the base class restores the scene, undoing
			// SetAvailColliders(true) from PlayAction.
			SetAllColliders(false);
			yield return base.SetSceneDefault(delay);
		}

		public override FUEBaseStepData GetActionData()
		{
			return data;
		}

		public override FUECondition GetActionFinishCondition()
		{
			return condition;
		}

		protected override void ShowAdditionalItems()
		{
			base.ShowAdditionalItems();

			for (int i = 0; i < additionalItems.Count; i++)
			{
				AdditionalItem item = additionalItems[i];
				Vector2 offset = Vector2.zero;
				if (i < data.additionalItemsOffset.Count)
				{
					offset = data.additionalItemsOffset[i];
				}

				// Each item is placed at the swap center and then shifted by the offset at its
				// index. With three items and two offsets, the third item stays exactly at the
				// center.
				item.transform.position = GetCenterOfSwap();
				item.RectTransform.anchoredPosition += offset;
			}
		}
	}
}
