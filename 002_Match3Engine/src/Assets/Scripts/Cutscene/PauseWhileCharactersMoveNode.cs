/*
 * Holds the cutscene until every listed character has stopped moving. Names are resolved to
 * characters once at start, and the characters are polled each update.
 */
using System;
using System.Collections.Generic;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class PauseWhileCharactersMoveNode : ActionNode
    {
        public List<string> CharactersNames;

        [NonSerialized]
        private List<BaseCharacter> _characters = new List<BaseCharacter>();

        public override void Start()
        {
            base.Start();
            Dictionary<string, BaseCharacter> allCharacters = MonoSingleton<GameController>.Instance.GetAllCharacters();
            _characters.Clear();
            foreach (string characterName in CharactersNames)
            {
                // The dictionary indexer throws KeyNotFoundException for a name that is not
                // present.
                _characters.Add(allCharacters[characterName]);
            }
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
            for (int i = 0; i < _characters.Count; i++)
            {
                BaseCharacter character = _characters[i];
                // A character without a movement controller counts as still moving and keeps the
                // node waiting. An empty name list finishes on the first update.
                if (character.MovementController == null || character.MovementController.IsMoving)
                {
                    return;
                }
            }
            Finish();
        }
    }
}
