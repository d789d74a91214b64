/*
 * Shows a tutorial mask and a text popup with no highlighted board item and no extra items;
 * FUESimpleStepData adds nothing to the base step data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")]
	public class FUEShowItemsWithoutAdditionalItemsAction : FUEAction
	{
		[SerializeField]
		protected FUESimpleStepData data;
		[SerializeField]
		protected FUEWaitUntilClickCondition condition;

		public override IEnumerator PlayAction()
		{
			MonoSingleton<HUDController>.Instance.DisableButtons();

			var scale = data.GetScale();
			// Centres the mask on the screen. Integer division is used, so a width of 1081 pixels
			// gives 540.
			var position = new Vector2(Screen.width / 2, Screen.height / 2);
			ShowMask(data.maskProperties, position, 0, 1, scale, scale, 1);

			ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
			// Returns at once; finishing the step is left to the click-wait condition returned
			// below.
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

	[Serializable]
	public class FUESimpleStepData : FUEBaseStepData
	{
	}
}
