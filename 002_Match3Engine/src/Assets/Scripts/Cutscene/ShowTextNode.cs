/*
 * Cutscene action that shows one line of character dialogue in the character dialogue window.
 * Start makes sure the cutscene view is open and the dialogue panel is shown, then sets the skip
 * button state. It then passes CharacterName, Text and NamePosition to the window. Update finishes
 * the node once the dialogue text animation stops playing.
 */
namespace Assets.Scripts.Cutscene
{
	[System.Serializable, NodeGroup("Character")]
	public class ShowTextNode : ActionNode
	{
		private UICharacterDialogueWindow _dialogueWindow;		
		public string CharacterName;
		public string Text;
		public string DialogueId;
		public DialogueNamePosition NamePosition;
		public bool ButtonSkipActive = true;

		public	override void Start()
		{			
			base.Start();

			_dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
						
			if (!IsDialogueWindowOpened())
			{
				var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
				gameWindow.OpenCutScene();
			}

			// The panel is shown only when it is hidden, so consecutive text nodes reuse the panel
			// already on screen.
			if (!IsDialoguePanelShown())
			{
				_dialogueWindow.ShowDialoguePanel();				
			}

			_dialogueWindow.SetSkipButtot(ButtonSkipActive);

			_dialogueWindow.ShowDialogText(CharacterName, Text, NamePosition);
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void Update()
		{
			// This is checked every frame, so the next node starts as soon as the text animation
			// is no longer playing.
			if (!_dialogueWindow.dialogueAnimation.IsAnimationPlaying())
			{
				Finish();
			}
		}

		private bool IsDialogueWindowOpened()
		{
			return _dialogueWindow.IsWindowVisible();
		}

		private bool IsDialoguePanelShown()
		{
			return _dialogueWindow.IsDialoguePanelShown;
		}
	}
}
