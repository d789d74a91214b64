/*
 * A tutorial step that limits input to the available slots and shows a popup, a mask on the centre
 * slot and unscaled helper items. The condition's Wait records the booster count at the start and
 * checks it every frame until the count drops.
 */
using System.Collections;

using Assets.Scripts.Cutscene;
using Match3Engine.Memento;
using Match3Engine.ObjectPool;

using UnityEngine;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")]
	public class FUEUseRakeAction : FUEBaseSlotAction
	{
		[SerializeField] protected FUEWaitUntilBoosterWasteStepData condition;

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
			yield break;
		}
		protected override void ShowAdditionalItems()
		{
			base.ShowAdditionalItems();

			for (int i = 0; i < additionalItems.Count; i++)
			{
				AdditionalItem item = additionalItems[i];

				item.transform.position = centerSlot.SlotPosition;
				item.transform.localScale = Vector3.one;
				item.transform.localEulerAngles = Vector3.zero;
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
	}

	[System.Serializable]
	public class FUEWaitUntilBoosterWasteStepData : FUECondition
	{
		[SerializeField] protected BoosterType boosterType;
		public override IEnumerator Wait()
		{
			isFinished = false;
			int boosterCount = MonoSingleton<GameController>.Instance.GetBoosterCount(boosterType);
			// Only a drop below the starting count ends the wait. Starting from 3, reaching 2
			// finishes it, while rising to 4 keeps it waiting until the count falls under 3.
			yield return new WaitUntil(() => MonoSingleton<GameController>.Instance.GetBoosterCount(boosterType) < boosterCount);
			isFinished = true;
		}
	}

}
