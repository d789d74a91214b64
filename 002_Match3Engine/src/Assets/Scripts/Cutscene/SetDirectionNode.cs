/*
 * Turns a named character to one of eight compass directions, or passes -1 as listed in the
 * tooltip. The value goes to the movement controller unchanged. The node finishes right after
 * issuing the call and does not wait for the turn to complete.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class SetDirectionNode : ActionNode
    {
        public string characterName;
        [Tooltip("-1 - current\n" +
                 "0 - S\n" +
                 "1 - SW\n" +
                 "2 - W\n" +
                 "3 - NW\n" +
                 "4 - N\n" +
                 "5 - NE\n" +
                 "6 - E\n" +
                 "7 - SE")]
        public int direction;
        [Tooltip("Immediate rotate to direction")]
        public bool immediate;

        public override void Start()
        {
            base.Start();
            RotateCharacter();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            RotateCharacter();
        }

        void RotateCharacter()
        {
            CharacterSystem.BaseCharacter character = MonoSingleton<GameController>.Instance.GetCharacterByName(characterName);
            if (!character)
            {
                Debug.LogWarning("Not find character for set directions:" + characterName);
                return;
            }
            // immediate selects SetDirectionImmediate; otherwise SetDirection is used, whose
            // rotateSpeed the animation subclass overrides.
            if (immediate)
            {
                character.MovementController.SetDirectionImmediate(direction);
            }
            else
            {
                character.MovementController.SetDirection(direction);
            }
        }
    }
}
