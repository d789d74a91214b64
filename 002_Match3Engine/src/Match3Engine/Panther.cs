/*
 * A chip that walks between board slots and plays direction and meow animations through its
 * Animator. Awake caches the hashes of the Animator parameters, and every later trigger and float
 * read uses them, so those calls depend on Awake having run. MoveTo starts a coroutine that turns
 * the move animation toward the target slot and steps the transform toward it each frame at a
 * speed scaled by an Animator float. On arrival, the coroutine places the chip in the target slot
 * and calls back with the source and target slots.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

namespace Match3Engine
{
    public class Panther : Chip
    {
        [SerializeField]
        private Animator _animator;
        public float moveSpeed = 5f;
        private Vector2 _lookDirection;
        private int _meowHash;
        private int _moveSpeedMultiplierHash;
        private int _lookRightHash;
        private int _lookLeftHash;
        private int _lookUpHash;
        private int _lookDownHash;
        private int _moveRightHash;
        private int _moveLeftHash;
        private int _moveUpHash;
        private int _moveDownHash;

        /// <summary>
        /// This overrides Chip's Awake without calling the base, so only these hashes are set up
        /// here.
        /// </summary>
        protected override void Awake()
        {
            _meowHash = Animator.StringToHash("meow");
            _moveSpeedMultiplierHash = Animator.StringToHash("moveSpeedMultiplier");
            _lookRightHash = Animator.StringToHash("lookRight");
            _lookLeftHash = Animator.StringToHash("lookLeft");
            _lookUpHash = Animator.StringToHash("lookUp");
            _lookDownHash = Animator.StringToHash("lookDown");
            _moveRightHash = Animator.StringToHash("moveRight");
            _moveLeftHash = Animator.StringToHash("moveLeft");
            _moveUpHash = Animator.StringToHash("moveUp");
            _moveDownHash = Animator.StringToHash("moveDown");
        }

        /// <summary>
        /// These empty overrides do not call the base, so any base OnDestroy or Update behaviour
        /// does not run for this chip.
        /// </summary>
        protected override void OnDestroy()
        {
        }

        protected override void Update()
        {
        }

        public void MoveTo(Slot target, UnityAction<Slot, Slot> callback)
        {
            // The start slot is read from parentSlot when the call is made, before the chip has
            // moved.
            StartCoroutine(MoveToRoutine(parentSlot.slot, target, callback));
        }

        public void Meow()
        {
            _animator.SetTrigger(_meowHash);
        }

        protected override bool DoClick(global::Core.InputModule.Handlers.IHandlerVisitor visitor)
        {
            visitor.OnClick(this);

            return true;
        }

        IEnumerator MoveToRoutine(Slot fromSlot, Slot toSlot, UnityAction<Slot, Slot> callback)
        {
            var targetPosition = toSlot.transform.position;
            // The Vector3 difference converts to Vector2 and drops z. For example, a slot straight
            // below gives (0, -1) and triggers moveDown.
            var moveDirection = targetPosition - fromSlot.transform.position;
            SetMoveDirection(moveDirection);
            // The loop ends on exact equality, which MoveTowards reaches by snapping to the target
            // once the remaining distance is within one step.
            while (transform.position != targetPosition)
            {
                // The multiplier is read again every frame. With moveSpeed 5, a multiplier of 1
                // and a deltaTime of 0.02, each step is 0.1 units, and a multiplier of 0 holds the
                // chip in place.
                var speedMultiplier = _animator.GetFloat(_moveSpeedMultiplierHash);
                transform.position = Vector3.MoveTowards(
                    transform.position, targetPosition,
                    moveSpeed * speedMultiplier * Time.deltaTime
                );
                yield return new WaitForEndOfFrame();
            }
            // The chip is assigned to the target slot only after it arrives, and the callback then
            // receives (fromSlot, toSlot).
            toSlot.SetChip(this);
            if (callback != null)
            {
                callback(fromSlot, toSlot);
            }
        }

        public void SetLookDirection(Vector2 direction)
        {
            // Ignore empty direction
            if (direction.sqrMagnitude > 0f)
            {
                _lookDirection = direction;
                // Horizontal wins over vertical: (1, 1) triggers lookRight, and only a zero x
                // falls through to the y checks. SetMoveDirection uses the same order.
                if (direction.x > 0f)
                {
                    _animator.SetTrigger(_lookRightHash);
                }
                else if (direction.x < 0f)
                {
                    _animator.SetTrigger(_lookLeftHash);
                }
                else if (direction.y > 0f)
                {
                    _animator.SetTrigger(_lookUpHash);
                }
                else if (direction.y < 0f)
                {
                    _animator.SetTrigger(_lookDownHash);
                }
            }
        }

        public void SetMoveDirection(Vector2 direction)
        {
            // Ignore empty direction
            if (direction.sqrMagnitude > 0f)
            {
                if (direction.x > 0f)
                {
                    _animator.SetTrigger(_moveRightHash);
                }
                else if (direction.x < 0f)
                {
                    _animator.SetTrigger(_moveLeftHash);
                }
                else if (direction.y > 0f)
                {
                    _animator.SetTrigger(_moveUpHash);
                }
                else if (direction.y < 0f)
                {
                    _animator.SetTrigger(_moveDownHash);
                }
            }
        }
    }
}
