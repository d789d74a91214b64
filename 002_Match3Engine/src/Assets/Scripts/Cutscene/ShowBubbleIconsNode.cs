/*
 * Cutscene action that shows a row of icons in a bubble over a character for Duration seconds.
 * Start resolves a blank CharacterName through the parent stage's owner, then passes the icon
 * names joined by spaces as the bubble text, which UIIconsBubble splits back into sprite names.
 * Update finishes the node once the time passes, and both finish paths hide the bubble.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable, NodeGroup("Character")]
	public class ShowBubbleIconsNode : ActionNode
	{
		public string CharacterName;

		public Icon[] icons;
		
		/// <summary>
		/// Each Icon's ToString result becomes one sprite name, so two icons give "First Second";
		/// Array.ConvertAll throws if icons is null.
		/// </summary>
		public string Icons => string.Join(" ", Array.ConvertAll(icons, e => e.ToString()));   

		public float Duration;

		float _endTime;

		UIBubble _bubble;

		public override void Start()
		{
			base.Start();

			if (ParentStage != null && ParentStage.ActionOwner != null &&
				string.IsNullOrEmpty(CharacterName))
			{
				ParentStage.ActionOwner.TryRenameCharacterName(ref CharacterName);
			}

			_endTime = Time.time + Duration;

			var settings = new UIBubbles.BubbleSettings()
			{
				character = MonoSingleton<GameController>.Instance.GetCharacterByName(CharacterName),
				text = Icons
			};

			var gameWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI");
			gameWindow.bubbles.ShowBubble<UIIconsBubble>(settings, out _bubble);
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
