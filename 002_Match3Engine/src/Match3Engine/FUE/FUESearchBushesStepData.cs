/*
 * Rebuilds the search positions on every call from the transform positions of each slot whose
 * block ability is a berries bush, then lets the base class map them through FieldCamera; with no
 * bushes the result is empty.
 */
using System;
using System.Collections.Generic;
using Match3Engine.Abilities;

namespace Match3Engine.FUE
{
	[Serializable]
	public class FUESearchBushesStepData : FUESearchStepData
	{
		public override List<UnityEngine.Vector2> GetPositions()
		{
			this.positions.Clear();

			List<Slot> bushesSlots = FieldAssistant.main.allSlots.FindAll(x => x.GetAbility<BlockAbility>() is BerriesBushAbility);
			for (int i = 0; i < bushesSlots.Count; i++)
			{
				this.positions.Add(bushesSlots[i].transform.position);
			}
			
			return base.GetPositions();
		}
	}
}
