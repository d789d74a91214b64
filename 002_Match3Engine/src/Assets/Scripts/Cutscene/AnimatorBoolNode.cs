/*
 * Condition that is true when a named character's animator bool parameter equals Value; an empty
 * CharacterName may first be filled in by the stage's action owner.
 */
using System;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup( "Character" )]
    public class AnimatorBoolNode: ConditionNode
    {
        public string CharacterName;

        public string Animation;

        public bool Value;

        private BaseCharacter _character = null;

        public override void Update()
        {
            if (ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref CharacterName);
            }
			
			_character = MonoSingleton<GameController>.Instance.GetCharacterByName(CharacterName);

			// If no character matches the name, _state keeps its previous value.
			if (_character != null)
			{
				_state = _character.AnimController.Animator.GetBool( Animation ) == Value;
			}
        }
    }
}
