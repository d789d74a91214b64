/*
 * Cutscene action that opens the cutscene view when the character dialogue window is not yet
 * visible, then waits. Update polls the dialogue window and finishes once its state becomes
 * DialogState.Clear.
 */
namespace Assets.Scripts.Cutscene
{
	[System.Serializable, NodeGroup("CutScene")]
	public class ShowCutSceneNode : ActionNode
	{
		private UICharacterDialogueWindow _dialogueWindow;
		
		public override void Start()
		{
			base.Start();

			_dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");

			if (!IsDialogueWindowOpened())
			{
				var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
				gameWindow.OpenCutScene();
			}
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void Update()
		{
			// While the window is in any other state, the node stays active.
			if (_dialogueWindow.CurrentState == DialogState.Clear)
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
	}
}
