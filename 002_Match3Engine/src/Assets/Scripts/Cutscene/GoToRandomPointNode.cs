/*
 * Move step that sends a character to one of several fixed world points, picked at random,
 * optionally with a matching facing. It finishes once movement stops.
 */
using System.Collections.Generic;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable]
	[NodeGroup("Move")]
	public class GoToRandomPointNode : ActionNode
	{
		public string CharacterName;
		public int DirectionToLookAfter;
		public float Speed;
		public float Time;

		public List<int> directions = new List<int>();
		public List<Vector3> points = new List<Vector3>();

		private Vector3 _target;

		[System.NonSerialized] private MovementController _characterMoveController;

		public override void Start()
		{
			base.Start();
			if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
			{
				ParentStage.ActionOwner.TryRenameCharacterName(ref CharacterName);
			}

			BaseCharacter character = GameController.Instance.GetCharacterByName(CharacterName);
			if (character == null)
			{
				Finish();
				return;
			}

			_characterMoveController = character.MovementController;
			// The int overload of Random.Range excludes its upper bound, so every index of points
			// can be picked and none past the end.
			int index = Random.Range(0, points.Count);
			_target = points[index];
			// A non-empty directions list is indexed in parallel with points and overwrites the
			// serialized DirectionToLookAfter. Otherwise the serialized value is kept.
			if (directions.Count != 0)
			{
				DirectionToLookAfter = directions[index];
			}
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

		public override void Update()
		{
			if (_characterMoveController == null || !_characterMoveController.IsMoving)
			{
				Finish();
			}
		}
	}
}
