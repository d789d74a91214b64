/*
 * Targets the local position of the first cached pearl chip's slot; at least one cached pearl with
 * a parent slot must already exist.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine.FUE
{
	[Serializable]
	public class FUESearchPearlData : FUESearchItemStepData
	{
		public override Vector2 GetPosition()
		{
			List<MonoBehaviour> pearl = FieldAssistant.main.GetCachedItems(typeof(PearlChip));
			Vector3 position = (pearl[0] as PearlChip).parentSlot.slot.transform.localPosition;
			return position;
		}
	}
}
