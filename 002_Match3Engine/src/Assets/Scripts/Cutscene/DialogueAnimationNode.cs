/*
 * Cutscene step that asks the character dialogue window to play an action on a named dialogue
 * object. It then polls every frame and finishes once that object's animation has stopped.
 */
using CharacterSystem;
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[Serializable]
	[NodeGroup("Character")]
	public class DialogueAnimationNode : ActionNode
	{
		public string dialogueObjectName;
		public DialogueObjectActionType type;
		public string actionValue;
		private UICharacterDialogueWindow _dialogueWindow;

		public override void Start()
		{
			base.Start();

			_dialogueWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UICharacterDialogueWindow>("CharacterDialogue");
			_dialogueWindow.PlayDialogueAnimation(dialogueObjectName, type, actionValue);
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void Update()
		{
			// The check is by dialogueObjectName on every Update, so the stage waits for as long
			// as the window reports that animation as playing.
			if (!_dialogueWindow.IsAnimationPlaying(dialogueObjectName))
			{
				Finish();
			}
		}
	}
}
