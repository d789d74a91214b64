/*
 * Move step that sends a character toward (x, 0, y) and finishes inside Start, without waiting in
 * Update for arrival. The character is removed from the scene only when the node is
 * force-finished, and that removal is deferred to the end of the frame.
 */
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable]
	[NodeGroup("Move")]
	public class GoToAndDeleteNode : GoToNode
	{
		[System.NonSerialized] private MovementController _characterMoveController;

		public override void Start()
		{
			base.Start();
			_target = new Vector3(x, 0, y);
			// An empty CharacterName can be filled in by the stage's action owner through the ref
			// argument before the lookup.
			if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
			{
				ParentStage.ActionOwner.TryRenameCharacterName(ref CharacterName);
			}

			BaseCharacter character = GameController.Instance.GetCharacterByName(CharacterName);
			if (character == null)
			{
				Debug.LogErrorFormat("ActionIdleEnable: do not found character by name. Name {0}, Quest: {1}", CharacterName, ParentQuest.Id);
				Finish();
				return;
			}
			_characterMoveController = character.MovementController;
			if (_characterMoveController == null)
			{
				Debug.LogErrorFormat("ActionIdleEnable: do not found _characterMoveController. CharacterName {0}", CharacterName);
				Finish();
				return;
			}
			_characterMoveController.MoveToTarget(_target, Speed, -1, true, false);
			Finish();
		}

		public override void ForceFinish()
		{
			if (_characterMoveController != null)
			{
				_characterMoveController.Stop();
			}
			// Removal is queued with WaitForEndOfFrame rather than run inline, so it happens after
			// the stop and base.ForceFinish have run.
			InvokeHelper.Invoke(DestroyObject, 
				new WaitForEndOfFrame());
			base.ForceFinish();
		}

		public void DestroyObject()
		{
			GameController.Instance.RemoveCharacterFromScene(CharacterName);
		}
	}
}
