/*
 * Move step that walks one character to another character's current position and finishes when
 * movement stops. Both names must resolve to characters, or the node finishes at once.
 */
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable]
	[NodeGroup("Move")]
	public class GoToCharacterNode : ActionNode
	{
		public string CharacterName;
		public int DirectionToLookAfter;
		public string TargetCharacterName;
		public float Speed;
		public bool UseRandomDirectionAfterMove;
		public int[] Directions;

		private MovementController _characterMoveController;
		private BaseCharacter _character;
		private BaseCharacter _targetCharacter;
		private int _afterMoveDirection = -1;

		public override void Start()
		{
			base.Start();
			if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
			{
				ParentStage.ActionOwner.TryRenameCharacterName(ref CharacterName);
			}

			// With no target name there is nothing to walk to, so the step ends immediately.
			if (string.IsNullOrEmpty(TargetCharacterName))
			{
				Finish();
				return;
			}

			_character = GameController.Instance.GetCharacterByName(CharacterName);
			_targetCharacter = GameController.Instance.GetCharacterByName(TargetCharacterName);
			if (_character == null || _targetCharacter == null)
			{
				Finish();
				return;
			}

			_characterMoveController = _character.MovementController;
			// The target's position is read once here, so the walk does not follow the target if
			// it moves later.
			_characterMoveController.MoveToTarget(_targetCharacter.GetPosition(), Speed, GetTargetDirection());
		}

		public override void Finish()
		{
			base.Finish();
			if (_characterMoveController != null)
			{
				_characterMoveController.Stop();
			}
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
			if (_characterMoveController != null)
			{
				_characterMoveController.Stop();
			}
		}

		public override void Update()
		{
			if (_characterMoveController == null || !_characterMoveController.IsMoving)
			{
				Finish();
			}
		}

		/// <summary>
		/// In random mode one entry of Directions is picked uniformly. The int overload of
		/// Random.Range excludes its upper bound, so with three entries the index is 0, 1 or 2.
		/// Otherwise the fixed DirectionToLookAfter is used.
		/// </summary>
		private int GetTargetDirection()
		{
			if (UseRandomDirectionAfterMove)
			{
				int index = Random.Range(0, Directions.Length);
				int direction = Directions[index];
				return direction;
			}
			return DirectionToLookAfter;
		}
	}
}
