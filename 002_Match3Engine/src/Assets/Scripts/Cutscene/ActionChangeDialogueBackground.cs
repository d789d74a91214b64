/*
 * Cutscene action that shows or hides the dialogue window's background prefab and completes within
 * Start. A forced finish always removes the background, whatever type was set.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	internal class ActionChangeDialogueBackground : ActionBase
	{
		public override void Start()
		{
			base.Start();
			_dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
			_dialogueWindow.ChangeBackgroundSprite(type, spriteName);
			// The change is applied at once, so the action finishes in the same call and never
			// waits for Update.
			Finish();
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
			_dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
			// Passes Hide, which makes the window destroy its current background instead of
			// loading spriteName.
			_dialogueWindow.ChangeBackgroundSprite(DialogueObjectActionType.Hide, spriteName);
		}

		public string spriteName;

		public DialogueObjectActionType type;

		private UICharacterDialogueWindow _dialogueWindow;
	}
}
