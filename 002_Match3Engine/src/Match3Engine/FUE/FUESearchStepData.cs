/*
 * Base data for steps that mark several field points. Subclasses fill positions, GetPositions
 * returns a new list of them passed through FieldCamera.ScreenToWorldPoint, and FUEShowItemsAction
 * applies arrowPivot and arrowRotation to each marker.
 */
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;

namespace Match3Engine.FUE
{
	public abstract class FUESearchStepData : FUEWithAdditionalItemsStepData
	{
		protected List<Vector2> positions = new List<Vector2>();
		public Vector2 arrowPivot;
		public Vector3 arrowRotation;

		public virtual List<Vector2> GetPositions()
		{
			List<Vector2> fieldPositions = new List<Vector2>();

			for (int i = 0; i < this.positions.Count; i++)
			{
				Vector2 aux = FieldCamera.ScreenToWorldPoint(this.positions[i]);
				fieldPositions.Add(aux);
			}

			return fieldPositions;
		}
	}
}
