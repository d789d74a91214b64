/*
 * Character type with the shared Awake pattern: base setup first, then any MainCharacterAI on this
 * object receives characterName; Start does nothing.
 */
using UnityEngine;

namespace CharacterSystem
{
    public class CarObject : BaseCharacter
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
