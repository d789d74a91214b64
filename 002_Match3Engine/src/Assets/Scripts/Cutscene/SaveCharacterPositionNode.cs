/*
 * Has the named character store its current position and finishes at once. ForceFinish saves as
 * well. A name that resolves to no character is ignored without logging.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class SaveCharacterPositionNode : ActionNode
    {
        public string characterName;

        public override void Start()
        {
            base.Start();
            SaveCharacterPosition();
            Finish();
        }

        public override void ForceFinish()
        {
            SaveCharacterPosition();
            base.ForceFinish();
        }

        void SaveCharacterPosition()
        {
            CharacterSystem.BaseCharacter character = MonoSingleton<GameController>.Instance.GetCharacterByName(characterName);
            if (character != null)
            {
                character.SaveCharacterPosition();
            }
        }
    }
}
