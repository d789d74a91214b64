/*
 * Highlights ice shells of one strength: the step data keeps slots that carry an IceAbility whose
 * GetPower equals the configured power, so power 2 skips shells of power 1 or 3, and returns their
 * positions through the base GetPositions.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using Match3Engine.Abilities;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")]
	public class FUEShowItemsShellAction : FUEShowItemsAction
	{
		[UnityEngine.SerializeField]
		protected FUESearchShellStepData data;

		public override FUEBaseStepData GetActionData()
		{
			return data;
		}
	}

	[Serializable]
	public class FUESearchShellStepData : FUESearchStepData
	{
		public int power;

		public override List<UnityEngine.Vector2> GetPositions()
		{
			positions.Clear();
			var shells = FieldAssistant.main.allSlots.FindAll(x => x.GetAbility<IceAbility>() != null && x.GetAbility<IceAbility>().GetPower() == power);

			for (int i = 0; i < shells.Count; i++)
			{
				positions.Add(shells[i].transform.position);
			}

			return base.GetPositions();
		}
	}
}
