/*
 * Character whose Awake runs base setup, then passes characterName to a MainCharacterAI found on
 * the same object.
 */
using UnityEngine;

namespace CharacterSystem
{
    public class GiraffePerson : BaseCharacter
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
