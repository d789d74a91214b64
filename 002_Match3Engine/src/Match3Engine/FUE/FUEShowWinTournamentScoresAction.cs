/*
 * Points the tutorial at tournament scores on the level-complete window. Its scene setup replaces
 * the base version. The action then waits for that window to finish opening before it shows the
 * mask, the popup and the extra items, and it returns a click-wait condition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")]
	public class FUEShowWinTournamentScoresAction : FUEShowUIAction
	{
		[SerializeField]
		protected FUESearchWinTournamentScoresStepData data;
		[SerializeField]
		protected FUEWaitUntilClickCondition condition;

		/// <summary>
		/// Does not call the base; instead it enables all colliders, turns hints on and disables
		/// the HUD buttons.
		/// </summary>
		public override void SetSceneBeforAction()
		{
			SetAllColliders(true);
			MonoSingleton<SessionAssistant>.Instance.showHint = true;
			MonoSingleton<HUDController>.Instance.DisableButtons();
		}

		public override IEnumerator PlayAction()
		{
			var completeWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UILevelCompleteWindow>("LevelComplete");
			// Fetches the window by its "LevelComplete" key and polls each frame until the window
			// reports that it is fully open.
			yield return new WaitUntil(()=>completeWindow.IsWindowCompletelyOpen());

			// Buttons are disabled again after the wait, not only during setup.
			MonoSingleton<HUDController>.Instance.DisableButtons();
			var scale = data.GetScale();
			var position = data.GetPosition();
			// As in the task variant, the mask's width is twice its height.
			ShowMask(data.maskProperties, position, 0, 1, 2 * scale, scale, 1);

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
	public class FUESearchWinTournamentScoresStepData : FUESearchItemStepData
	{
		public override Vector2 GetPosition()
		{
			// Always returns zero, the same as the task-tournament variant.
			Vector2 position = Vector2.zero;
			
			return position;
		}
	}
}
