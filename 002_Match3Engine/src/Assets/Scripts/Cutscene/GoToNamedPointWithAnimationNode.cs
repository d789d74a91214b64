/*
 * Extends the inherited named-point move by playing animName, with time, playCount and
 * playInReverse, right after the inherited start. Nothing plays if no character is found under
 * CharacterName.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable]
	[NodeGroup("Move")]
	public class GoToNamedPointWithAnimationNode : GoToNamedPointNode
	{
		[Space] public string animName;
		public float time;
		public int playCount;
		public bool playInReverse;

		public override void Start()
		{
			base.Start();
			PlayAnimation();
		}

		private void PlayAnimation()
		{
			var _character = GameController.Instance.GetCharacterByName(CharacterName);
			if (_character != null)
			{
				_character.AnimController.PlayAnimation(animName, time, playCount, playInReverse);
			}
		}
	}
}
