/*
 * Cutscene step that hides the dialogue bubble and the cutscene, resets the camera target and
 * unfreezes the camera. It waits for the dialogue window to report Closed, then shows the game
 * UI's default panel.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable]
	[NodeGroup("CutScene")]
	public class HideCutSceneNode : ActionNode
	{
		private UICharacterDialogueWindow _dialogueWindow;

		public override void Start()
		{
			base.Start();
			HideCutScene();
		}

		public override void Finish()
		{
			ShowGameUIDefaultPanel();
			base.Finish();
		}

		public override void ForceFinish()
		{
			// Force-finishing skips the wait, so the hide and the default panel both run right
			// away.
			base.ForceFinish();
			HideCutScene();
			ShowGameUIDefaultPanel();
		}

		public override void Update()
		{
			if (_dialogueWindow.CurrentState == UIBaseWindow.WindowState.Closed)
			{
				Finish();
			}
		}

		private void HideCutScene()
		{
			_dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
			_dialogueWindow.DialogueBubble.Hide();
			_dialogueWindow.HideCutScene();
			CameraController camera = CameraController.Instance;
			camera.ResetTargetTransform();
			camera.IsFreezed = false;
		}

		private void ShowGameUIDefaultPanel()
		{
			MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").ShowDefaultPanel();
		}
	}
}
