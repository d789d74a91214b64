/*
 * Tutorial step that points at the moves counter: it disables HUD buttons, centers the mask on the
 * moves label using a scale from the step data, shows the popup at its first shown position along
 * with the extra items, and finishes through its click condition.
 */
using System.Collections;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")] //To visual script [NodeGroup]
	public class FUEMovesCountAction : FUEShowUIAction
	{
		[SerializeField]
		protected FUESearchMovesCountStepData data;

		[SerializeField]
		protected FUEWaitUntilClickCondition condition;

		public override IEnumerator PlayAction()
		{
			MonoSingleton<HUDController>.Instance.DisableButtons();
			var position = data.GetPosition();
			var scale = data.GetScale();
			ShowMask(data.maskProperties, position, 1f, 1f, 2f * scale, scale, 1f);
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
}
