/*
 * Cutscene action that walks a named character to a named waypoint and completes once the movement
 * stops. Start resolves the character, borrowing a name from the stage's owner when CharacterName
 * is empty, and passes the target to its MovementController. It finishes at once if no character
 * is found. Update can drive the speed from a curve each frame and calls Finish once the
 * controller stops moving. Finish stops the controller and ForceFinish force-stops it.
 */
using System;
using CharacterSystem;
using Assets.Scripts.Quests;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Move")]
    public class GoToNamedPointNode : ActionNode
    {
        public string CharacterName;
        [Tooltip("-1 - current\n0 - S\n1 - SW\n2 - W\n3 - NW\n4 - N\n5 - NE\n6 - E\n7 - SE")]
        public int DirectionToLookAfter;
        public string pointName;
        public float Speed;
        public bool ignoreLockedWaypoint;
        public bool UseCurve;
        public AnimationCurve SpeedCurve;

        /// <summary>
        /// Seconds since curve driving began; this only advances while UseCurve is set.
        /// </summary>
        private float _curveTimer;
        private float _curveSpeed;

        [NonSerialized]
        private MovementController _characterMoveController;

        public override void Start()
        {
            base.Start();
            // Fills CharacterName only when it is empty, so an explicit name wins.
            if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref CharacterName);
            }
            var targetChar = MonoSingleton<GameController>.Instance.GetCharacterByName(CharacterName);
            if (targetChar == null)
            {
                Finish();
                return;
            }
            _characterMoveController = targetChar.MovementController;
            _characterMoveController.MoveToTarget(pointName, Speed, DirectionToLookAfter, ignoreLocked: ignoreLockedWaypoint);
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
                _characterMoveController.ForceStop();
            }
            base.ForceFinish();
        }

        public override void Update()
        {
            if (UseCurve)
            {
                _curveTimer += Time.deltaTime;
                _curveSpeed = SpeedCurve.Evaluate(_curveTimer);
                _characterMoveController.SetSpeed(_curveSpeed);
            }

            // A null controller, left when no character was found, also ends the node.
            if (_characterMoveController == null || !_characterMoveController.IsMoving)
            {
                Finish();
            }
        }
    }
}
