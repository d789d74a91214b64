/*
 * Marker step over every berries-bush slot; its serialized data field hides the base field and
 * reaches the base class through GetActionData.
 */
using System;
using Assets.Scripts.Cutscene;
using Match3Engine.Abilities;
using UnityEngine;

namespace Match3Engine.FUE
{
	[NodeGroup("Action")] //To visual script [NodeGroup]
	public class FUEShowItemsBerriesBushesAction : FUEShowItemsAction
	{
		[SerializeField] protected FUESearchBushesStepData data;

		public override FUEBaseStepData GetActionData()
		{
			return this.data;
		}
	}
}
