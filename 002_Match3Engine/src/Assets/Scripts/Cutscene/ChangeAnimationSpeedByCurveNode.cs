/*
 * Drives a character's animator playback speed from an AnimationCurve over time. Start resolves
 * the animator and finishes at once if the character or its animation controller is missing.
 * Update advances a timer by frame time, sets the speed to the curve's value at that time, and
 * finishes once the timer reaches the last key's time. Finish puts the speed back to 1.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [System.Serializable]
    [NodeGroup("Character")]
    public class ChangeAnimationSpeedByCurveNode : ActionNode
    {
        public string CharacterName;
        public AnimationCurve SpeedCurve;
        
        private float _curveTimer;
        private float _curveSpeed;
        private Animator _characterAnimator;
        
        public override void Start()
        {
            base.Start();
            var character = GameController.Instance.GetCharacterByName(CharacterName);
            
            if(!character)
            {
                Debug.LogWarning("Not find character for set directions:" + CharacterName);
                // A missing character finishes this node at once.
                Finish();
                return;
            }

            if (character.AnimController != null)
            {
                _characterAnimator = character.AnimController.Animator;
            }
            else
            {
                Finish();
            }
        }

        public override void Update()
        {
            base.Update();
            if (_characterAnimator != null)
            {
                _curveTimer += Time.deltaTime;
                _curveSpeed = SpeedCurve.Evaluate(_curveTimer);

                _characterAnimator.speed = _curveSpeed;
            
                // The end is the time of the final key. A curve whose last key is at 2 s finishes
                // on the first frame where the summed deltas reach 2, and Finish then replaces
                // that frame's speed with 1.
                if (_curveTimer >= SpeedCurve[SpeedCurve.length - 1].time)
                {
                    Finish();
                }
            }
        }

        public override void Finish()
        {
            base.Finish();
            if (_characterAnimator != null)
            {
                _characterAnimator.speed = 1;
            }
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
        }
    }
}
