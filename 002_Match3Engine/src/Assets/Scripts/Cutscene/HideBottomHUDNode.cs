/*
 * UI step that hides the game window's bottom elements and finishes within the same call.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable]
	[NodeGroup("UI")]
	public class HideBottomHUDNode : ActionNode
	{
		public override void Start()
		{
			base.Start();
			MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").HideBottomElements();
			Finish();
		}
	}
}
