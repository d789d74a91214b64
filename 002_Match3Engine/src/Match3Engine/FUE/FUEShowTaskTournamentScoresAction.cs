/*
 * Points the tutorial at the tournament score panel in the task HUD. It disables the buttons and
 * waits for the progress panel animation to end. It then shows a mask, the popup at its first
 * position and the extra items, and returns a click-wait condition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")]
	public class FUEShowTaskTournamentScoresAction : FUEShowUIAction
	{
		[SerializeField]
		protected FUESearchTaskTournamentScoresStepData data;
		[SerializeField]
		protected FUEWaitUntilClickCondition condition;

		public override IEnumerator PlayAction()
		{
			MonoSingleton<HUDController>.Instance.DisableButtons();

			// Polls every frame until the progress panel reports that no animation is playing; the
			// mask is placed only after that.
			yield return new WaitUntil(()=>!MonoSingleton<HUDController>.Instance.ProgressPanelTrans.IsAnimationPlaying());

			var position = data.GetPosition();
			var scale = data.GetScale();
			// The mask's width is twice its height, and both come from the data's scale.
			ShowMask(data.maskProperties, position, 1, 1, 2 * scale, scale, 1);

			ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
			ShowAdditionalItems();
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
	public class FUESearchTaskTournamentScoresStepData : FUESearchItemStepData
	{
		public override Vector2 GetPosition()
		{
			// Always returns zero, so the mask position does not depend on the board.
			Vector2 position = Vector2.zero;

			return position;
		}
	}
}
