/*
 * Plays a named animation after setting the facing. If a character with that name exists, it is
 * used. If not, every animation object with that name is used. Start decides which one of the two
 * cases applies by setting either character or animationObjects, and Update follows the same case
 * each frame, finishing once the animation reports its end.
 */
using System;
using System.Collections.Generic;
using CharacterSystem;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class AnimationNode : ActionNode
    {
        public string CharacterName;
        public int DirectionToLook;
        public string Animation;
        public bool PlayInReverse;
        public int PlayCount = 1;
        public float Time;

        protected BaseCharacter character;
        protected List<AnimationObject> animationObjects;

        public override void Start()
        {
            base.Start();
            
            // An empty CharacterName may be filled in by the parent stage's owner through the ref
            // parameter.
            if(ParentStage != null && ParentStage.ActionOwner != null && string.IsNullOrEmpty(CharacterName))
            {
                ParentStage.ActionOwner.TryRenameCharacterName(ref CharacterName);
            }
            
            character = GameController.Instance.GetCharacterByName(CharacterName);

            if (character != null)
            {
                character.MovementController.SetDirection(DirectionToLook);
                // PlayCount defaults to 1. Time and PlayInReverse are passed through unchanged.
                character.AnimController.PlayAnimation(Animation, Time, PlayCount, PlayInReverse);
            }
            else
            {
                animationObjects = new List<AnimationObject>();
                animationObjects = GameController.Instance.GetAnimationObjectByName(CharacterName);

                // When neither a character nor any animation object has this name, the node
                // finishes at once.
                if (animationObjects.Count > 0)
                {
                    foreach (AnimationObject animObject in animationObjects)
                    {
                        // The Unity object checks skip objects that lack a movement or animation
                        // controller instead of throwing.
                        if (animObject.MovementController)
                        {
                            animObject.MovementController.SetDirection(DirectionToLook);
                        }

                        if (animObject.AnimController)
                        {
                            animObject.AnimController.PlayAnimation(Animation, Time, PlayCount, PlayInReverse);
                        }
                    }
                }
                else
                {
                    Finish();
                }
            }
        }

        public override void Finish()
        {
            base.Finish();
        }

        /// <summary>
        /// Update relies on Start having run. With no character, animationObjects is the list Start
        /// assigned.
        /// </summary>
        public override void Update()
        {
            if (character != null)
            {
                // The character case finishes on the first frame that isSetAnimationEnd is true.
                if (character.AnimController.isSetAnimationEnd)
                {
                    Finish();
                }
            }
            else if (animationObjects.Count > 0)
            {
                // Every object that has an animation controller must report the end before Finish
                // runs. Objects without a controller do not hold it back. For example, with one
                // object ended and one still playing, the method returns and checks again next
                // frame.
                foreach (AnimationObject animObject in animationObjects)
                {
                    if (animObject.AnimController != null)
                    {
                        if (!animObject.AnimController.isSetAnimationEnd)
                        {
                            return;
                        }
                    }
                }

                Finish();
            }
        }
    }
}
