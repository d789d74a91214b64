/*
 * Saves the position of each non-null character in the game controller's dictionary and finishes
 * at once. ForceFinish runs the same save before the base skip logic, so skipping the cutscene
 * does not lose it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class SaveCharactersPositionNode : ActionNode
    {
        public override void Start()
        {
            base.Start();
            SaveCharactersPosition();
            Finish();
        }

        public override void ForceFinish()
        {
            SaveCharactersPosition();
            base.ForceFinish();
        }

        void SaveCharactersPosition()
        {
            Dictionary<string, CharacterSystem.BaseCharacter> allCharacters = MonoSingleton<GameController>.Instance.GetAllCharacters();
            foreach(KeyValuePair<string, CharacterSystem.BaseCharacter> character in allCharacters)
            {
                if(character.Value != null)
                {
                    character.Value.SaveCharacterPosition();
                }
            }
        }
    }
}
