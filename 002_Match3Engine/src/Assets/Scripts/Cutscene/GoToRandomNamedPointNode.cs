/*
 * Move step that sends a character to a named point picked at random. It can also drive the speed
 * from a curve every frame, and it finishes when movement stops.
 */
using System.Collections.Generic;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable]
	[NodeGroup("Move")]
	public class GoToRandomNamedPointNode : ActionNode
	{
		public string CharacterName;
		public int DirectionToLookAfter;
		public float Speed;
		public float Time;
		public bool UseCurve;
		public AnimationCurve SpeedCurve;
		/// <summary>
		/// Seconds accumulated from deltaTime since updates began; this is the curve's time axis.
		/// </summary>
		private float _curveTimer;
		private float _curveSpeed;

		public List<int> directions = new List<int>();
		/// <summary>
		/// directions runs parallel to points: directions[i] is the facing used after reaching
		/// points[i].
		/// </summary>
		public List<string> points = new List<string>();

		private string _target;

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
			int index = Random.Range(0, points.Count);
			// With two or more points, the pick is re-rolled until it differs from the
			// controller's last target name. For example, with points A, B, C and last target B,
			// it keeps rolling until it lands on A or C. A single point is used as is.
			if (points.Count >= 2)
			{
				while (_characterMoveController.GetLastTargetPointName() == points[index] || index >= points.Count)
				{
					index = Random.Range(0, points.Count);
				}
			}

			_target = points[index];

			// A missing or too-short directions list falls back to -1.
			if (directions.Count != 0 && index < directions.Count)
			{
				DirectionToLookAfter = directions[index];
			}
			else
			{
				DirectionToLookAfter = -1;
			}

			if (_target != null)
			{
				_characterMoveController.MoveToTarget(_target, Speed, DirectionToLookAfter);
			}
			else
			{
				Debug.LogErrorFormat("Target with random point index {0} == null", index);
			}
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
			if (UseCurve)
			{
				// The speed is set again every frame from the curve. A curve valued 2 at 0.5 s
				// gives speed 2 half a second in.
				_curveTimer += UnityEngine.Time.deltaTime;
				_curveSpeed = SpeedCurve.Evaluate(_curveTimer);
				_characterMoveController.SetSpeed(_curveSpeed);
			}

			if (_characterMoveController == null || !_characterMoveController.IsMoving)
			{
				Finish();
			}
		}
	}
}
