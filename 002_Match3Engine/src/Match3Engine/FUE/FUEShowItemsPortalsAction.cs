/*
 * Highlights board portals of one direction. Slots whose portal's isInput equals the configured
 * flag are collected, so one step shows either input portals or output portals, never both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")]
	public class FUEShowItemsPortalsAction : FUEShowItemsAction
	{
		[UnityEngine.SerializeField]
		protected FUESearchPortalsStepData data;

		public override FUEBaseStepData GetActionData()
		{
			return data;
		}

		public override IEnumerator PlayAction()
		{
			// Draws the mask with fixed arguments before the base action runs, then returns the
			// base coroutine unchanged.
			ShowMask(GetActionData().maskProperties, UnityEngine.Vector2.zero, 0, 0, 1, 1, 0);
			return base.PlayAction();
		}
	}

	[Serializable]
	public class FUESearchPortalsStepData : FUESearchStepData
	{
		public bool isInput;

		public override List<UnityEngine.Vector2> GetPositions()
		{
			positions.Clear();

			var portals = FieldAssistant.main.allSlots.FindAll(x => x.GetPortal() != null && x.GetPortal().isInput == isInput);

			for (int i = 0; i < portals.Count; i++)
			{
				positions.Add(portals[i].transform.position);
			}

			return base.GetPositions();
		}
	}
}
