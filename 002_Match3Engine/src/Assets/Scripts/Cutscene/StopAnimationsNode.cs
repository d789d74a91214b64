/*
 * Instant cutscene action that resets each listed character's animations to idle, immediately or
 * not according to Immediate, then finishes within the same Start call.
 */
using System;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class StopAnimationsNode : ActionNode
    {
        public string[] Characters;
        public bool Immediate;

        public override void Start()
        {
            base.Start();

            for (int i = 0; i < Characters.Length; i++)
            {
                string characterName = Characters[i];
                // find character
                BaseCharacter character = MonoSingleton<GameController>.Instance.GetCharacterByName(characterName);

                // Names with no matching character are skipped, so the remaining characters are
                // still reset.
                if (character == null)
                {
                    continue;
                }

                character.AnimController.ResetAllAnimationsToIdle(Immediate);
            }

            // Finish runs even if no character was found, so this node never holds up its stage.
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
