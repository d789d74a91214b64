/*
 * Cutscene action that shows a localized phrase from the "Phrases" sheet in a dialogue bubble over
 * a character, with the display flags and offset copied into the bubble settings. Start arms a
 * timer of Duration seconds and resolves a blank CharacterName through the parent stage's owner.
 * Update calls Finish once Time.time passes the end time. The phrase is shown without %key%
 * substitution.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable, NodeGroup("Character")]
	public class ShowBubbleTextNode : ActionNode
	{
		public string CharacterName;
		public string TextKey;
		public float Duration;
		public bool ForceShow;
		public bool UseBorders;
		public bool overrideOffset;
		public Vector3 offset;

		float _endTime;

		UIBubble _bubble;

		public override void Start()
		{
			base.Start();

			_endTime = Time.time + Duration;

			if (ParentStage != null && ParentStage.ActionOwner != null &&
				string.IsNullOrEmpty(CharacterName))
			{
				ParentStage.ActionOwner.TryRenameCharacterName(ref CharacterName);
			}

			var settings = new UIBubbles.BubbleSettings()
			{
				character = MonoSingleton<GameController>.Instance.GetCharacterByName(CharacterName),
				text = Language.Get(TextKey, "Phrases"),
				forceShow = ForceShow,
				useBorders = UseBorders,
				overrideOffset = overrideOffset,
				offset = offset
			};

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
			// The comparison is strict, so even with Duration 0 the node finishes only on a frame
			// whose Time.time is later than Start's.
			if (_endTime < Time.time)
			{				
				Finish();
			}
		}
		
	}
}
