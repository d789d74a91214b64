/*
 * Variant of the move step that repeats the target build and name resolution after the inherited
 * start. It keeps its own controller reference and finishes when that controller stops moving.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable]
	[NodeGroup("Move")]
	public class GoToPointNode : GoToNode
	{
		[System.NonSerialized] private MovementController _characterMoveController;

		public override void Start()
		{
			base.Start();
			_target = new Vector3(x, 0, y);
			if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
			{
				ParentStage.ActionOwner.TryRenameCharacterName(ref CharacterName);
			}

			_characterMoveController = GameController.Instance.GetCharacterByName(CharacterName).MovementController;
			_characterMoveController.MoveToTarget(_target, Speed, DirectionToLookAfter);
		}

		public override void Finish()
		{
			base.Finish();
		}

		/// <summary>
		/// Polls this class's own controller field, not the inherited private one.
		/// </summary>
		public override void Update()
		{
			if (!_characterMoveController.IsMoving)
			{
				Finish();
			}
		}
	}
}
