/*
 * Highlights slots by their wall layout, collecting positions where all four wall flags match the
 * configured ones exactly.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")]
	public class FUEShowItemsWallsAction : FUEShowItemsAction
	{
		[SerializeField]
		protected FUESearchWallsStepData data;

		public override FUEBaseStepData GetActionData()
		{
			return data;
		}
	}

	[Serializable]
	public class FUESearchWallsStepData : FUESearchStepData
	{
		public bool rightWall;
		public bool leftWall;
		public bool topWall;
		public bool bottomWall;

		public override List<Vector2> GetPositions()
		{
			positions.Clear();
			// Every flag must equal the slot's flag. With only rightWall set, the filter picks
			// slots that have a right wall and no other wall, so a slot walled right and top is
			// skipped. With all flags false, it picks slots that have no walls.
			var walls = FieldAssistant.main.allSlots.FindAll(x =>
				x.rightWall == rightWall &&
				x.leftWall == leftWall &&
				x.topWall == topWall &&
				x.bottomWall == bottomWall);

			for (int i = 0; i < walls.Count; i++)
			{
				positions.Add(walls[i].transform.position);
			}

			return base.GetPositions();
		}
	}
}
