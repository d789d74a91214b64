/*
 * Returns the serialized slot coordinates, which FUEShowItemAtPositionAction matches against each
 * slot's x and y.
 */
using System;
using UnityEngine;

namespace Match3Engine.FUE
{
	[Serializable]
	public class FUESearchSlotItemStepData : FUESearchItemStepData
	{
		[SerializeField]
		protected Vector2 slotPosition;
		
		public override Vector2 GetPosition()
		{
			return this.slotPosition;
		}
	}
}
