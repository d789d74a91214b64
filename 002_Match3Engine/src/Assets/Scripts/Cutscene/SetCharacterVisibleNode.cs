/*
 * Sets a named character's visibility to visibleState and finishes at once. ForceFinish applies
 * the same state after the base skip logic.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class SetCharacterVisibleNode : ActionNode
    {
        public string characterName;
        public bool visibleState;

        public override void Start()
        {
            base.Start();
            SetVisible();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            SetVisible();
        }

        void SetVisible()
        {
            CharacterSystem.BaseCharacter character = MonoSingleton<GameController>.Instance.GetCharacterByName(characterName);
            // Unity's bool conversion treats both null and destroyed characters as missing; either
            // case only logs a warning.
            if (!character)
            {
                Debug.LogWarning("Not find character for set visible:" + characterName);
                return;
            }
            character.SetVisible(visibleState);
        }
    }
}
