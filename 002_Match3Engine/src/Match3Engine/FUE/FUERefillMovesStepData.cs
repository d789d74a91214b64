/*
 * Step data that targets the out-of-moves window's play button, using its world position with z
 * dropped in the conversion to Vector2.
 */
using System;
using UnityEngine;

namespace Match3Engine.FUE
{
	[Serializable]
	public class FUERefillMovesStepData : FUESearchItemStepData
	{
		public override Vector2 GetPosition()
		{
			UIOutOfMovesWindow uIOutOfMovesWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIOutOfMovesWindow>("OutOfMoves");
			RectTransform playButtonTransform = uIOutOfMovesWindow.PlayButtonTransform;
			return playButtonTransform.position;
		}
	}
}
