/*
 * Instant cutscene action that halts a character: it turns the character toward
 * DirectionToLookAfter, clears and stops its movement, snaps its animations to idle, then
 * finishes. An empty CharacterName may first be supplied by the stage's action owner.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Move")]
    public class StopNode : ActionNode
    {
        [NonSerialized] 
        private MovementController _characterMoveController;

        public string CharacterName = null;
        public int DirectionToLookAfter;
        public bool Immediate;

        public override void Start()
        {
            base.Start();

            if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref CharacterName);
            }

            var character = MonoSingleton<GameController>.Instance.GetCharacterByName(CharacterName);
            // An unknown character ends the node at once instead of leaving the stage waiting.
            if (character == null)
            {
                Finish();
                return;
            }

            _characterMoveController = character.MovementController;

            // Immediate only chooses between an instant turn and SetDirection; the idle reset
            // below is always immediate.
            if (Immediate)
            {
                _characterMoveController.SetDirectionImmediate(DirectionToLookAfter);
            }
            else
            {
                _characterMoveController.SetDirection(DirectionToLookAfter);
            }

            _characterMoveController.ResetMovement();
            _characterMoveController.Stop();
            character.AnimController.ResetAllAnimationsToIdle(true);

            Finish();
        }


        // override finish state
        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
        }
    }
}
