/*
 * Extends the direction node by also playing a named animation with the given time, count and
 * direction. It sets the movement controller's rotateSpeed and remembers the previous value in
 * prevRotateSpeed, which Finish and ForceFinish write back.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class SetDirectionWithAnimationNode : SetDirectionNode
    {
        [Space]
        public string animName;
        public float time;
        public int playCount;
        public bool playInReverse;
        public float rotateSpeed;

        protected CharacterSystem.BaseCharacter character;
        /// <summary>
        /// Stays at 5 until PlayAnimation records the controller's actual speed.
        /// </summary>
        protected float prevRotateSpeed = 5;

        public override void Start()
        {
            // The character must be resolved before base.Start, because the base Start calls the
            // overridden Finish, which reads this field.
            character = MonoSingleton<GameController>.Instance.GetCharacterByName(characterName);
            base.Start();

            PlayAnimation();
        }

        void PlayAnimation()
        {
            if (character != null)
            {
                character.AnimController.PlayAnimation(animName, time, playCount, playInReverse);
                prevRotateSpeed = character.MovementController.rotateSpeed;
                SetRotateSpeed(rotateSpeed);
            }
        }

        public override void Finish()
        {
            base.Finish();
            SetRotateSpeed(prevRotateSpeed);
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            SetRotateSpeed(prevRotateSpeed);
        }

        void SetRotateSpeed(float speed)
        {
            if (character)
            {
                character.MovementController.rotateSpeed = speed;
            }
        }
    }
}
