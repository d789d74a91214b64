/*
 * Move step that sends a named character to (x, 0, y) and finishes once its movement controller
 * stops. Both Finish and ForceFinish stop the controller before calling the base.
 */
using System;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable]
	[NodeGroup("Move")]
	public class GoToNode : ActionNode
	{
		public string CharacterName;
		public int DirectionToLookAfter;
		public float x;
		public float y;
		public float Speed;
		public float Time;

		[System.NonSerialized] private MovementController _characterMoveController;
		/// <summary>
		/// Protected so subclasses can rebuild it; x and y become world X and Z.
		/// </summary>
		[System.NonSerialized] protected Vector3 _target;

		public override void Start()
		{
			base.Start();
			_target = new Vector3(x, 0, y);
			// When CharacterName is empty, the stage's action owner may supply a name through the
			// ref argument.
			if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
			{
				ParentStage.ActionOwner.TryRenameCharacterName(ref CharacterName);
			}

			BaseCharacter character = GameController.Instance.GetCharacterByName(CharacterName);
			if (character == null)
			{
				// A missing character ends the step at once and leaves the controller null, so
				// Update, Finish and ForceFinish skip the stop.
				Finish();
				return;
			}
			_characterMoveController = character.MovementController;
			_characterMoveController.MoveToTarget(_target, Speed, DirectionToLookAfter);
		}

		public override void Finish()
		{
			if (_characterMoveController != null)
			{
				_characterMoveController.Stop();
			}
			base.Finish();
		}

		public override void ForceFinish()
		{
			if (_characterMoveController != null)
			{
				_characterMoveController.Stop();
			}
			base.ForceFinish();
		}

		public override void Update()
		{
			if (_characterMoveController == null || !_characterMoveController.IsMoving)
			{
				Finish();
			}
		}
	}
}
