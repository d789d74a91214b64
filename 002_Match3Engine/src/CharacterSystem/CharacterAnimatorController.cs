/*
 * Wraps a Unity Animator for a character. Each frame it feeds the movement speed into the
 * "forward" float and can pull the camera toward the character. PlayAnimation starts an animation
 * by name only when a parameter with that name exists. It either holds a bool for animTime seconds
 * and then clears it through InvokeHelper, or fires a trigger. Two flags track completion:
 * isWaitEndAnimation while running and isSetAnimationEnd once done. MovementController polls them
 * to wait out node animations. Awake must run first, since it caches the animator and its
 * parameter list.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.Events;

namespace CharacterSystem
{
    public class CharacterAnimatorController : MonoBehaviour
    {
        /// <summary>
        /// Animator state tag; while the current layer-0 state carries it, IsCanMove returns false.
        /// </summary>
        private const string BLOCK_MOVE_TAG = "BlockMove";
        private const string FORWARD = "forward";
        public bool moveCamera;

        /// <summary>
        /// Passed as the lerp factor to CameraController.MoveCameraByTargetPosition each frame
        /// while moveCamera is set.
        /// </summary>
        public float cameraLerpValue = 3f;

        public float forwardDampTime = .1f;
        /// <summary>
        /// Becomes true when a wait ends through either AnimationEnd overload, or when
        /// PlayAnimation finds no matching parameter.
        /// </summary>
        public bool isSetAnimationEnd;
        /// <summary>
        /// True from the start of a PlayAnimation call until an AnimationEnd overload clears it;
        /// MovementController also sets it directly before calling PlayAnimation.
        /// </summary>
        public bool isWaitEndAnimation;
        public string currentAnimation;

        private string _lastBoolAnim;

        private Animator _animator;
        private MovementController _movementAgent;
        public Animator Animator
        {
            get { return this._animator; }
        }

        public MovementController MovementAgent
        {
            get { return this._movementAgent; }
        }

        /// <summary>
        /// Snapshot taken in Awake; every name lookup searches this array, so parameters added to
        /// the animator later are not seen.
        /// </summary>
        protected AnimatorControllerParameter[] parameters;
        private Transform _transform;

        private void Awake()
        {
            this._transform = this.transform;
            this._movementAgent = this.GetComponent<MovementController>();
            this._animator = GetComponent<Animator>();
            // Falls back to the first Animator found under the hierarchy root; one must exist on
            // this object or somewhere under its root before parameters is read.
            if (this._animator == null)
                this._animator = this.transform.root.GetComponentInChildren<Animator>();

            this.parameters = this._animator.parameters;
        }

        public Vector3 moveVector;
        public float magnitude = 0;
        public float horizontalAngle = 0;
        public Vector2 directAgent = Vector2.zero;

        public void Update()
        {
            // SetFloat with a damp time moves "forward" gradually toward the speed instead of
            // jumping; GetCurrentSpeed reports 0 during node animations, so locomotion blends out.
            if (MovementAgent != null)
                Animator.SetFloat(FORWARD, MovementAgent.GetCurrentSpeed(), forwardDampTime, Time.deltaTime);

            if (moveCamera)
            {
                var camera = CameraController.Instance;
                camera.MoveCameraByTargetPosition(transform.position, cameraLerpValue);
            }
        }

        /// <summary>
        /// Names without a matching parameter, and inactive animators, are ignored without error.
        /// </summary>
        public void PlayBoolAnimation(string animName, bool isPlay)
        {
            if (!Animator.isActiveAndEnabled)
                return;

            var hasAnim = this.parameters.Any(param => param.name == animName);
            if (hasAnim)
            {
                this.Animator.SetBool(animName, isPlay);
            }
        }

        public void PlayAnimation(string animName, float animTime, int playCount= 0, bool reverse = false)
        { 
          // An animator that is not yet initialized cannot play, so the wait is opened and closed
          // at once: the flag is set and AnimationEnd immediately clears it and marks the end.
          if (!Animator.isInitialized)
            {
                isWaitEndAnimation = true;
                AnimationEnd(animName);
                return;
            }

            var hasAnim = this.parameters.Any(param => param.name == animName);
            if (hasAnim)
            {
                isWaitEndAnimation = true;
                isSetAnimationEnd = false;
                // A playCount of 0 takes the bool path and any other value the trigger path;
                // MovementController passes the node's animationPlayType cast to int here.
                if (playCount == 0)
                {
                    // All bool parameters are cleared first, so only the requested bool is true
                    // afterwards.
                    foreach (AnimatorControllerParameter parameter in parameters)
                    {
                        if (parameter.type == AnimatorControllerParameterType.Bool)
                            this.Animator.SetBool(parameter.name, false);
                    }

                    this.Animator.SetBool(animName, true);
                    _lastBoolAnim = animName;
                    currentAnimation = animName;
                    // After animTime seconds SetBoolFalse clears the bool and, if it is still
                    // currentAnimation, ends the wait.
                    InvokeHelper.Invoke(SetBoolFalse, animName, animTime);
                }
                else
                {
                    // Nothing is scheduled on the trigger path, so isWaitEndAnimation stays true
                    // until some AnimationEnd call, AnimatorActivate or OnEnable clears it.
                    this.Animator.SetTrigger(animName);
                    currentAnimation = animName;
                }
            }
            else
            {
                // An unknown animation name counts as finished, and the character is halted.
                // MovementAgent must be non-null here. The character's AI, if present, is finished
                // and set back to idle.
                isWaitEndAnimation = false;
                isSetAnimationEnd = true;
                MovementAgent.ForceStop();
                var characterAI = MovementAgent.baseCharacter.CharacterAI;
                if (characterAI != null)
                {
                    characterAI.Finish();
                    characterAI.StartIdle();
                }
            }
        }

        public void ResetAllAnimationsToIdle(bool Immediate)
        {
            foreach (AnimatorControllerParameter parameter in parameters)
            {
                ResetAnimation(parameter.name);
            }

            // The parameter loop runs first, so resetting a "TReset" trigger parameter cannot
            // cancel this new trigger.
            this.Animator.SetTrigger("TReset");
        }

        public void ResetAnimation(string animName)
        {
            bool hasAnim = this.parameters.Any(param => param.name == animName);
            if (hasAnim)
            {
                var param = this.parameters.First(param => param.name == animName);

                // Only triggers and bools are reset; float and int parameters keep their values.
                switch (param.type)
                {
                    case AnimatorControllerParameterType.Trigger:
                        Animator.ResetTrigger(animName);
                        break;
                    case AnimatorControllerParameterType.Bool:
                        Animator.SetBool(animName, false);
                        break;
                }
            }
        }

        public bool IsCanMove()
        {
            // Reads layer 0 only; during a transition GetCurrentAnimatorStateInfo reports the
            // source state.
            var result = !Animator.GetCurrentAnimatorStateInfo(0).IsTag(BLOCK_MOVE_TAG);
            return result;
        }

        public void ResetAnimations()
        {
            SetBoolFalse(currentAnimation);
        }

        /// <summary>
        /// If another animation started before this delayed call runs, currentAnimation no longer
        /// matches, so only the old bool is cleared and the newer wait continues.
        /// </summary>
        private void SetBoolFalse(string animName)
        {
            if(Animator==null || !Animator.isActiveAndEnabled)
                return;

            if (!string.IsNullOrEmpty(animName))
                this.Animator.SetBool(animName, false);

            if (currentAnimation == animName)
                AnimationEnd(currentAnimation);
        }

        public void AnimationEnd(string animName)
        {
            // The animName argument is not checked; any call ends whatever wait is pending.
            if (isWaitEndAnimation)
            {
                isWaitEndAnimation = false;
                isSetAnimationEnd = true;
            }
        }

        public void AnimationEnd()
        {
            if (isWaitEndAnimation)
            {
                isWaitEndAnimation = false;
                isSetAnimationEnd = true;
            }
        }

        public void AnimatorActivate(bool enable)
        {
            // Toggling the animator also ends any pending wait, which lets waiting code such as
            // MovementController continue.
            Animator.enabled = enable;
            AnimationEnd(currentAnimation);
        }

        private void OnEnable()
        {
            // Awake runs before the first OnEnable, so parameters is already filled when the reset
            // loop reads it.
            isWaitEndAnimation = false;
            isSetAnimationEnd = true;
            ResetAllAnimationsToIdle(true);
        }
    }
}
