/*
 * Character type with the shared Awake pattern: base setup first, then any MainCharacterAI on this
 * object receives characterName; Start is empty.
 */
using UnityEngine;

namespace CharacterSystem
{
    public class CatPerson : BaseCharacter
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

        void Start()
        {

        }
    }
}
