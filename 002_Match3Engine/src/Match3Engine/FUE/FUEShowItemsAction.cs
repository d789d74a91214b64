/*
 * Base for steps that place one marker over each of several field points. PlayAction disables HUD
 * buttons and all colliders, copies the subclass's step data into the data field, spawns the
 * markers and shows the popup; a click ends the step.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
	public abstract class FUEShowItemsAction : FUEAction
	{
		protected FUESearchStepData data;

		[SerializeField] protected FUEWaitUntilClickCondition condition;

		public override IEnumerator PlayAction()
		{
			MonoSingleton<HUDController>.Instance.DisableButtons();
			SetAllColliders(false);
			// Subclasses hold their own serialized data and expose it through GetActionData.
			// ShowAdditionalItems and ShowPopup read this field, so it has to be set before either
			// call.
			this.data = this.GetActionData() as FUESearchStepData;

			this.ShowAdditionalItems();

			ShowPopup(data.popupShownPositions[0], data.popupHidePositions, data.popupTextKey);
			yield break;
		}
		
		protected override void ShowAdditionalItems()
		{
			if (this.data.additionalItems.Count > 0)
			{
				// Only the first configured item serves as a template. One copy is created under
				// the popup root for each position, converted back to screen space and given the
				// arrow pivot and rotation.
				AdditionalItem itemTempl = this.data.additionalItems[0];

				List<Vector2> fieldItemsPositions = this.data.GetPositions();

				for (int i = 0; i < fieldItemsPositions.Count; i++)
				{
					AdditionalItem item = itemTempl.CreateItem(FUEController.fueInProgress.popup.root);
					this.additionalItems.Add(item);

					Vector3 worldPosition = FieldCamera.WorldToScreenPoint(fieldItemsPositions[i]);
					item.transform.position = worldPosition;
					item.transform.localEulerAngles = data.arrowRotation;
					item.RectTransform.pivot = data.arrowPivot;
				}
			}
		}
		
		public override FUECondition GetActionFinishCondition()
		{
			return condition;
		}
	}
}
