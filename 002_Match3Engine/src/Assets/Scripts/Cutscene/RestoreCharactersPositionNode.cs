/*
 * Restores the position of every character in the game controller's dictionary and finishes at
 * once. ForceFinish does the same, so skipping the cutscene still restores them.
 */
using System;
using System.Collections.Generic;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class RestoreCharactersPositionNode : ActionNode
    {
        public override void Start()
        {
            base.Start();
            RestoreCharactersPosition();
            Finish();
        }

        public override void ForceFinish()
        {
            RestoreCharactersPosition();
            base.ForceFinish();
        }

        void RestoreCharactersPosition()
        {
            Dictionary<string, BaseCharacter> allCharacters = MonoSingleton<GameController>.Instance.GetAllCharacters();
            foreach (KeyValuePair<string, BaseCharacter> character in allCharacters)
            {
                // Null entries are skipped, so one missing character does not stop the loop.
                if(character.Value != null)
                {
                    character.Value.RestoreCharacterPosition();
                }
            }
        }
    }
}
