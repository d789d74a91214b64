/*
 * Cutscene step that starts hiding the game UI's blackout screen. It finishes once the screen's
 * GameObject is inactive, so the stage waits out the hide.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable]
	public class HideBlackoutScreenNode : ActionNode
	{
		private UIBlackoutScreen _blackoutScreen;

		public override void Start()
		{
			base.Start();
			_blackoutScreen = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").blackoutScreen;
			_blackoutScreen.Hide();
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void Update()
		{
			if (!_blackoutScreen.gameObject.activeSelf)
			{
				Finish();
			}
		}
	}
}
