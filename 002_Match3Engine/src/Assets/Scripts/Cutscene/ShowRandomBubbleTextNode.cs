/*
 * Cutscene action that shows one phrase, picked at random from TextKeys, in a dialogue bubble over
 * a character for Duration seconds. Start resolves a blank CharacterName through the parent
 * stage's owner. It then localizes the chosen key from the "Phrases" sheet and replaces %key%
 * placeholders with stored user input before showing the bubble. Update finishes after the timer,
 * and Finish or ForceFinish hide the bubble.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable, NodeGroup("Character")]
	public class ShowRandomBubbleTextNode : ActionNode
	{
		public string CharacterName;
		public string[] TextKeys;
		public float Duration;
		public bool ForceShow;
		public bool UseBorders;
		public bool overrideOffset;
		public Vector3 offset;

		private float _endTime;

		private UIBubble _bubble;


		public override void Start()
		{
			base.Start();

			if (ParentStage != null && ParentStage.ActionOwner != null &&
			string.IsNullOrEmpty(CharacterName))
			{
				ParentStage.ActionOwner.TryRenameCharacterName(ref CharacterName);
			}

			_endTime = Time.time + Duration;
			
			
			// The end time is already set, so with no keys the node logs an error, shows nothing
			// and still finishes after Duration.
			if (TextKeys.Length == 0)
			{
				Debug.LogError("Check number of text keys in ActionShowRandomBubbleText for character " + CharacterName);
				return;
			}
			
			var settings = new UIBubbles.BubbleSettings()
			{
				character = MonoSingleton<GameController>.Instance.GetCharacterByName(CharacterName),
			};
			
			// Random.Range with int arguments excludes the upper bound, so three keys give index
			// 0, 1 or 2 with equal odds.
			string textKey = TextKeys[Random.Range(0, TextKeys.Length)];
			string text = Language.Get(textKey, "Phrases");
			// For example, "Hello, %name%" gets the name stored under "name", such as the one
			// SetUserStringNode records.
			text =  TextUtils.ReplaceDialogueTextByUserInput(text);
			settings.text = text;
			settings.forceShow = ForceShow;
			settings.useBorders = UseBorders;
			settings.overrideOffset = overrideOffset;
			settings.offset = offset;

			
			var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
			gameWindow.bubbles.ShowBubble<UIDialogueBubble>(settings, out _bubble);
		}

		public override void Finish()
		{
			base.Finish();

			if (_bubble)
			{
				_bubble.Hide();
				_bubble = null;
			}
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
			if (_bubble)
			{
				_bubble.Hide();
				_bubble = null;
			}
		}

		public override void Update()
		{
			if (_endTime < Time.time)
			{
				Finish();
			}
		}

		
	}
}
