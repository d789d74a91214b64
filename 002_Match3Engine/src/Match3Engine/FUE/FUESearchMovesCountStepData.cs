/*
 * Step data that targets the world position of the HUD moves-count label, with z dropped.
 */
using System;
using UnityEngine;

namespace Match3Engine.FUE
{
	[Serializable]
	public class FUESearchMovesCountStepData : FUESearchItemStepData
	{
		public override Vector2 GetPosition()
		{
			Vector3 position = MonoSingleton<HUDController>.Instance.ProgressPanel.MovesCountLabel.rectTransform.position;
			return position;
		}
	}
}
