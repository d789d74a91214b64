/*
 * A tutorial step that disables HUD buttons and highlights a collect panel slot with a mask, a
 * popup and helper items. Its step data finds the slot by id through HUDController, and the two
 * getters hand the serialized data and finish condition to the caller.
 */
using System.Collections;

using Assets.Scripts.Cutscene;

using UnityEngine;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")]
	public class FUETaskPanelAction : FUEShowUIAction
	{
		[SerializeField] protected FUESearchTaskPanelStepData data;
		[SerializeField] protected FUEWaitUntilClickCondition condition;

		public override IEnumerator PlayAction()
		{
			MonoSingleton<HUDController>.Instance.DisableButtons();

			Vector2 position = data.GetPosition();
			float scale = data.GetScale();

			ShowMask(data.maskProperties, position, 0.0f, 1f, 2 * scale, scale, 1f);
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

	[System.Serializable]
	public class FUESearchTaskPanelStepData : FUESearchItemStepData
	{
		public int id;

		public override Vector2 GetPosition()
		{
			Vector3? position = null;
			// Any failure, including a null position whose Value throws, is logged together with
			// the current level and id. The method then returns Vector2.zero, so the mask is
			// placed at the origin and the step goes on.
			try
			{
				position = MonoSingleton<HUDController>.Instance.GetCollectPanelSlotPos(this.id);
				return position.Value;
			}
			catch
			{
				string message = LevelLoadController.Match3Type + " " + LevelLoadController.LevelKey + " " + LevelLoadController.CurrentLevel + " " + nameof(FUESearchTaskPanelStepData) + "." + nameof(this.GetPosition) + "() of id: " + id;
				Debug.LogException(new System.Exception(message));
				return Vector2.zero;
			}
		}
	}
}
