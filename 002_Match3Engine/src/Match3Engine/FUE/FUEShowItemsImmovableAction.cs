/*
 * Highlights immovable board objects during a guided step. Before the step runs, the action clears
 * whatever the shared popup root holds. Its step data collects the world position of every
 * Immovable whose id matches the configured value and returns them through the base GetPositions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")]
	public class FUEShowItemsImmovableAction : FUEShowItemsAction
	{
		[SerializeField]
		protected FUESearchItemsImmovableStepData data;

		public override FUEBaseStepData GetActionData()
		{
			return data;
		}

		public override void SetSceneBeforAction()
		{
			base.SetSceneBeforAction();
			var popup = FUEController.fueInProgress.popup;
			var root = popup.root;
			// After the base setup, each child of the in-progress popup's root is destroyed, so
			// earlier content is not left on screen.
			if (popup.root.childCount > 0)
			{
				for (int i = 0; i < root.childCount; i++)
				{
					UnityEngine.Object.Destroy(root.GetChild(i).gameObject);
				}
			}
		}
	}

	[Serializable]
	public class FUESearchItemsImmovableStepData : FUESearchStepData
	{
		public int immovableId;

		public override List<Vector2> GetPositions()
		{
			positions.Clear();
			foreach (var immovable in GameObject.FindObjectsOfType<Immovable>())
			{
				if (immovable)
				{
					if (immovable.id == immovableId)
					{
						var position = immovable.transform.position;
						// Positions are stored as Vector2, so two matching immovables at the same
						// x and y count only once.
						if (!positions.Contains(position))
						{
							positions.Add(position);
						}
					}
				}
			}

			return base.GetPositions();
		}
	}
}
