/*
 * A tutorial step that lets the player play until a Rainbow powerup appears, then focuses on its
 * slot and a free neighbour above or below it. It waits for the chip's slot and for the session to
 * settle, masks the pair, shows helper items and a popup, and lets only that pair swap.
 */
using UnityEngine;
using System.Collections;

using Assets.Scripts.Cutscene;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")]
	public class FUEUseEnergyAction : FUEPowerupAction
	{
		[SerializeField] protected FUESimpleWithAdditionalItemsStepData data;
		[SerializeField] protected FUEWaitUntilMoveCondition condition;

		public override IEnumerator PlayAction()
		{
			SetAllColliders(true);

			// WaitUntil treats the returned Unity object as true once a Rainbow is cached.
			yield return new WaitUntil(() => GetRainbowPowerup());

			SetAllColliders(false);
			Rainbow rainbow = GetRainbowPowerup();

			// The wait holds until the rainbow's chip has a parent slot, because centerSlot is
			// built from that slot.
			yield return new WaitUntil(() => rainbow.GetChip().parentSlot);
			yield return new WaitUntil(() => MonoSingleton<SessionAssistant>.Instance.CanIFinish());

			centerSlot = new SceneSlot(rainbow.GetChip().parentSlot.slot);
			nearSlot = null;

			if (centerSlot.Slot[Side.Top] && !MonoSingleton<SessionAssistant>.Instance.IsSlotLocked(centerSlot.Slot[Side.Top], false))
				nearSlot = new SceneSlot(centerSlot.Slot[Side.Top]);
			else if (centerSlot.Slot[Side.Bottom] && !MonoSingleton<SessionAssistant>.Instance.IsSlotLocked(centerSlot.Slot[Side.Bottom], false))
				nearSlot = new SceneSlot(centerSlot.Slot[Side.Bottom]);

			// Without a free partner above or below, the board stays playable and the step ends.
			if (nearSlot == null)
			{
				SetAllColliders(true);
				yield break;
			}

			MonoSingleton<HUDController>.Instance.DisableButtons();
			// Both colliders stay off until the mask and popup are shown, which happens after a
			// second wait for CanIFinish.
			centerSlot.Collider.enabled = false;
			nearSlot.Collider.enabled = false;

			Vector3 position = centerSlot.SlotWorldPosition;
			float scale = data.GetScale();

			FUEMaskProperties maskProperties = new FUEMaskProperties(data.maskProperties);
			// The mask is mirrored when the partner's y is below the centre's y.
			maskProperties.mirrorY = centerSlot.Slot.y > nearSlot.Slot.y;

			yield return new WaitUntil(() => MonoSingleton<SessionAssistant>.Instance.CanIFinish());
			ShowMask(maskProperties, position, 0.0f, 1f, 2 * scale, scale, 1f);
			ShowAdditionalItems();


			// The popup is chosen by board half. With height 9, y 3 is under 4.5 and uses entry 0,
			// while y 6 uses entry 1, so both entries must exist.
			if (centerSlot.Slot.y < FieldAssistant.height * 0.5f) 
				ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
			else 
				ShowPopup(data.popupShownPositions[1], data.popupHidePositions, data.popupTextKey);

			centerSlot.Collider.enabled = true;
			nearSlot.Collider.enabled = true;

			// The checker reads the chips from the slots on each call, so it allows only this pair
			// to swap, in either order.
			MonoSingleton<AnimationAssistant>.Instance.SwapChecker = (a, b) => (a == centerSlot.Slot.GetChip() && b == nearSlot.Slot.GetChip()) ||
																	(b == centerSlot.Slot.GetChip() && a == nearSlot.Slot.GetChip());
		}
		protected override void ShowAdditionalItems()
		{
			base.ShowAdditionalItems();

			for (int i = 0; i < additionalItems.Count; i++)
			{
				AdditionalItem item = additionalItems[i];

				item.transform.position = GetCenterOfSwap();
				item.transform.localEulerAngles = Vector3.forward * 90;
				item.transform.localScale = data.GetScale() * Vector3.one;
			}
		}

		public override FUEBaseStepData GetActionData()
		{
			return data;
		}

		public override FUECondition GetActionFinishCondition()
		{
			return condition;
		}
		protected virtual Rainbow GetRainbowPowerup()
		{
			// Returns the first cached Rainbow, or null when the cache is null or empty, or when
			// its first item is not a Rainbow.
			var powerups = FieldAssistant.main.GetCachedItems(typeof(Rainbow));
			if (powerups != null && powerups.Count > 0)
			{
				Rainbow rainbow = powerups[0] as Rainbow;
				return rainbow;
			}
			else
				return null;
		}
	}

	[System.Serializable]
	public class FUESimpleWithAdditionalItemsStepData : FUEWithAdditionalItemsStepData
	{
	}
}
