/*
 * Character whose Awake runs base setup, then hands characterName to a MainCharacterAI on the same
 * object, if one exists.
 */
using UnityEngine;

namespace CharacterSystem
{
    public class BirdPerson : BaseCharacter
    {        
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
