/*
 * Highlights stones: the step data gathers the positions of all slots whose StoneAbility lookup
 * converts to true and returns them through the base GetPositions.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")]
	public class FUEShowItemsStoneAction : FUEShowItemsAction
	{
		[SerializeField]
		protected FUESearchStonesStepData data;

		public override FUEBaseStepData GetActionData()
		{
			return data;
		}
	}

	[Serializable]
	public class FUESearchStonesStepData : FUESearchStepData
	{
		public override List<Vector2> GetPositions()
		{
			positions.Clear();
			// The lookup result is used directly as the filter's bool.
			var stones = FieldAssistant.main.allSlots.FindAll( x => 
				x.GetAbility<StoneAbility>());

			for (int i = 0; i < stones.Count; i++)
			{
				positions.Add(stones[i].transform.position);
			}

			return base.GetPositions();
		}
	}
}
