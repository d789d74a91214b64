/*
 * Tutorial step for the out-of-moves window: it waits until the window is no longer completely
 * closed, switches it to FUE mode, waits until it is fully open, then shows the popup and masks
 * the play button. FUE mode is turned off only once the session's moves count is above zero.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")] //To visual script [NodeGroup]
	public class FUERefillMovesAction : FUEAction
	{
		public FUERefillMovesStepData data;

		[SerializeField]
		protected FUEEmptyCondition condition;

		public override FUEBaseStepData GetActionData()
		{
			return data;
		}

		public override FUECondition GetActionFinishCondition()
		{
			return condition;
		}

		public override IEnumerator PlayAction()
		{
			SetAllColliders(true);
			UIOutOfMovesWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIOutOfMovesWindow>("OutOfMoves");
			yield return new WaitUntil(() => !window.IsWindowCompletelyClosed());

			window.SetFUEMode(true);
			yield return new WaitUntil(() => window.IsWindowCompletelyOpen());

			ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
			// Both mask size arguments take the plain scale here, where the other steps pass twice
			// the scale.
			ShowMask(data.maskProperties, data.GetPosition(), 0f, 1f, data.GetScale(), data.GetScale(), 1f);

			yield return new WaitUntil(() => MonoSingleton<SessionAssistant>.Instance.logic.MovesCount > 0);
			window.SetFUEMode(false);
		}
	}
}
