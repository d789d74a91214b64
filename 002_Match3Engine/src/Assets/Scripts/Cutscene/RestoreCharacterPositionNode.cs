/*
 * Asks the named character to restore its saved position and finishes at once. ForceFinish
 * restores the position too, before the base skip logic. A name that resolves to no character does
 * nothing.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class RestoreCharacterPositionNode : ActionNode
    {
        public string characterName;

        public override void Start()
        {
            base.Start();
            RestoreCharacterPosition();
            Finish();
        }

        public override void ForceFinish()
        {
            RestoreCharacterPosition();
            base.ForceFinish();
        }

        void RestoreCharacterPosition()
        {
            CharacterSystem.BaseCharacter character = MonoSingleton<GameController>.Instance.GetCharacterByName(characterName);
            if (character != null)
            {
                character.RestoreCharacterPosition();
            }
        }
    }
}
