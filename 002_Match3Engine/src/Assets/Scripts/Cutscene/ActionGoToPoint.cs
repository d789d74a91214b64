/*
 * Cutscene action that walks a named character to a target point and finishes once the character
 * stops moving. Start picks the character and begins the move, and Update polls the movement
 * controller.
 */
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	internal class ActionGoToPoint : ActionBase
	{
		public override void Start()
		{
			base.Start();
			// With no character name set, the stage's owner may supply one through the ref
			// argument before the lookup.
			if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(this.CharacterName))
			{
				ParentStage.ActionOwner.TryRenameCharacterName(ref CharacterName);
			}
			// The lookup result is used without a null check, so CharacterName must name an
			// existing character.
			_characterMoveController = MonoSingleton<GameController>.Instance.GetCharacterByName(CharacterName).MovementController;
			_characterMoveController.MoveToTarget(Target, Speed, DirectionToLookAfter, false, false);
		}

		public override void Finish()
		{
			base.Finish();
		}

		public override void Update()
		{
			// Depends on Start having stored the movement controller; Update before Start would
			// have nothing to poll.
			if (!_characterMoveController.IsMoving)
			{
				Finish();
			}
		}

		public string CharacterName;

		public int DirectionToLookAfter;

		public Vector3 Target;

		public float Speed;

		public float Time;

		private MovementController _characterMoveController;
	}
}
