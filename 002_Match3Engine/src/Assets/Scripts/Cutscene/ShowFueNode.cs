/*
 * Step that opens the game FUE window and loads the named stage. It finishes at once, or, when
 * shouldWaitForFinishFUE is set, finishes on the window's OnFUEComplete event.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable]
	[NodeGroup("Fue")]
	public class ShowFueNode : ActionNode
	{
		public string stageName;
		public bool shouldWaitForFinishFUE;

		private UIGameFUEWindow _fueWindow;

		public override void Start()
		{
			base.Start();

			ShowFUE();
			if (!shouldWaitForFinishFUE)
			{
				Finish();
			}
			else
			{
				_fueWindow.OnFUEComplete += Finish;
			}
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
			ShowFUE();
		}

		public override void Finish()
		{
			base.Finish();
			if (shouldWaitForFinishFUE)
			{
				// Unsubscribes so a later completion event does not call this node's Finish again.
				_fueWindow.OnFUEComplete -= Finish;
			}
		}

		public void ShowFUE()
		{
			_fueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameFUEWindow>("GameFUE");
			_fueWindow.OpenWindow();
			_fueWindow.LoadFUE(stageName);
		}
	}
}
