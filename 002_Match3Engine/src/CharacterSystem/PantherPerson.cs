/*
 * Character whose Awake runs base setup, then passes characterName to a MainCharacterAI on this
 * object when present.
 */
using UnityEngine;

namespace CharacterSystem
{
    public class PantherPerson : BaseCharacter
    {
        private GameController _gameController;

        protected override void Awake()
        {
            base.Awake();
            CharacterAI = GetComponent<MainCharacterAI>();
            if (CharacterAI != null)
            {
                CharacterAI.characterName = characterName;
            }
        }
    }
}
