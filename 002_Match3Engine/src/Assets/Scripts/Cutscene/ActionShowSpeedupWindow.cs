/*
 * Cutscene node that opens the speed-up popup for the parent quest and completes at once. A forced
 * finish still opens the popup, so skipping a cutscene does not hide it.
 */
using Assets.Scripts.Quests;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	internal class ActionShowSpeedupWindow : ActionNode
	{
		public override void Start()
		{
			base.Start();
			ShowWindow();
			Finish();
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void Update()
		{
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
			ShowWindow();
		}

		private void ShowWindow()
		{
			// A quest with zero duration has nothing to speed up, so no popup is shown.
			if (ParentQuest.Duration == 0)
			{
				return;
			}
			UISpeedUpPopup window = MonoSingleton<UIMainController>.Instance.GetWindow<UISpeedUpPopup>("SpeedUpPopup");
			window.OpenPopup((PopupCallbackParameters x) => { }, ParentQuest);
		}
	}
}
