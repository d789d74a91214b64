/*
 * Clickable 3D object that runs the base click handling, then asks its assigned MainCharacterAI,
 * if any, to start its click action.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace CharacterSystem
{
    public class CharacterInteract : InteractableObject3D
    {
        public MainCharacterAI targetCharacter;

        public override void OnClick(PointerEventData eventData)
        {
            base.OnClick(eventData);

            if (targetCharacter != null)
            {
                targetCharacter.StartClickAction();
            }
        }
    }
}
