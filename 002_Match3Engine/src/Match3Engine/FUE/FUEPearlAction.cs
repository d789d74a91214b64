/*
 * Tutorial step that first lets the player act, with all colliders and HUD buttons enabled, until
 * the first cached pearl chip has a parent slot. It then disables the buttons again and masks and
 * explains that pearl, whose position FUESearchPearlData reads from the same cache; a click ends
 * the step.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")] //To visual script [NodeGroup]
	public class FUEPearlAction : FUEAction
	{
		[SerializeField]
		protected FUESearchPearlData data;

		[SerializeField]
		protected FUEWaitUntilClickCondition condition;

		public override IEnumerator PlayAction()
		{
			SetAllColliders(true);

			MonoSingleton<HUDController>.Instance.EnableButtons();

			List<MonoBehaviour> pearl = FieldAssistant.main.GetCachedItems(typeof(PearlChip));

			// The cache is queried again on every frame, so a pearl that is cached after the step
			// starts is still found.
			yield return new WaitUntil(() =>
			{
				pearl = FieldAssistant.main.GetCachedItems(typeof(PearlChip));
				return pearl != null && (pearl[0] as PearlChip).parentSlot != null;
			});

			MonoSingleton<HUDController>.Instance.DisableButtons();
			Vector2 position = data.GetPosition();
			float scale = data.GetScale();
			ShowMask(data.maskProperties, position, 0f, 1f, 2f * scale, scale, 1f);
			ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
			ShowAdditionalItems();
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
