/*
 * Step that unloads the named FUE stage from the game FUE window and finishes at once.
 * Force-finishing unloads it as well.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable]
	[NodeGroup("Fue")]
	public class HideFueNode : ActionNode
	{
		public string stageName;

		private UIGameFUEWindow _fueWindow;

		public override void Start()
		{
			base.Start();

			HideFUE();
			Finish();
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
			HideFUE();
		}

		public void HideFUE()
		{
			// The window is looked up again on each call.
			_fueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
			_fueWindow.UnloadFUE(stageName);
		}
	}
}
