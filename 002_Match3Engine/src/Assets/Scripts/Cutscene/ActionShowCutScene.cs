/*
 * Cutscene action that makes sure the character dialogue window is open and waits until it reaches
 * the Opened state. If the window is not already visible, Start asks the game UI to open the
 * cutscene.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	internal class ActionShowCutScene : ActionBase
	{
		public override void Start()
		{
			base.Start();
			_dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
			// Opening is skipped when the dialogue window is already visible, so calling this
			// twice does not queue a second open.
			if (!IsDialogueWindowOpened())
			{
				UIGameWindow window = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
				window.OpenCutScene();
			}
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void Update()
		{
			// Finishes only when the window reports Opened; a window that stays in a transition
			// state keeps the action running.
			if (_dialogueWindow.CurrentState == BaseWindow.State.Opened)
			{
				Finish();
			}
		}

		private bool IsDialogueWindowOpened()
		{
			return _dialogueWindow.IsWindowVisible();
		}

		private void OnDialogueWindowCallback(PopupCallbackParameters obj)
		{
		}

		private UICharacterDialogueWindow _dialogueWindow;
	}
}
