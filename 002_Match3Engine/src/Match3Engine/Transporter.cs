/*
 * Moves chips one step along a linked chain of transporter cells each time a move is spent. Every
 * cell links to its neighbours through Next and Prev. The cell marked Main listens for changes to
 * the moves count and counts the steps it owes. It locks input and runs a coroutine that starts a
 * shift along the chain. Each cell passes its old chip on to the next cell and stops when the walk
 * reaches Main again. A neighbour that is not adjacent gets a teleport instead of a slide. A
 * looping arrow animation shows the direction of travel.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Match3Engine
{
    public class Transporter : Immovable
    {
        /// <summary>
        /// Sorting order given to SubstrateLayer2 while the chip in this slot is at rest. Update
        /// drops it to 0 while the chip is moving or swapping.
        /// </summary>
        public int baseLayer = 30;
        public int TransportId = -1;
        public Slot slot;
        public float MoveDuration = .4f;
        public SpriteRenderer arrow;

        [SerializeField] public SpriteRenderer Substrate, SubstrateLayer2;

        public TransporterBack back;
        /// <summary>
        /// When set, the main cell pushes chips toward Prev through MoveBackward instead of toward
        /// Next.
        /// </summary>
        public bool Inverse;
        public Transporter Next;
        public Transporter Prev;
        /// <summary>
        /// Only the Main cell subscribes to the moves count and drives the shift. The forward and
        /// backward walks also stop when they reach it.
        /// </summary>
        public bool Main;

        [Header("Arrow animation parameters")]
        public float startPos;
        public float alphaTargetValue;
        public float alphaFinishValue;
        public float timeMove;
        public float timeFade;

        private Vector3 _startPosition;
        private Vector3 _targetPosition;
        private float _xStartPosition;
        private float _yStartPosition;

        private Sequence _moveAnim;

        private Side _nextSide, _prevSide, _mySide;
        private Chip _currChip;
        private Color arrowColor;

        /// <summary>
        /// Counts the move and teleport routines running on this instance. The main routine waits
        /// until its own count returns to 0.
        /// </summary>
        private int _movingCounter;
        /// <summary>
        /// Steps still owed. The first step starts the coroutine, and later move decrements during
        /// a shift only raise this count, so the running loop picks them up.
        /// </summary>
        private int _count;


        protected void Awake()
        {
            _movingCounter = 0;
        }

        protected void Start()
        {
            if (arrow)
            {
                arrowColor = arrow.color;
            }

            // The arrow's direction must be known before the animation starts, because
            // DoArrowAnimation reads _mySide.
            UpdateArrow();
            if (arrow)
            {
                DoArrowAnimation(_mySide);
            }
            // Writes the slot's current chip back through SetChip so the slot and this transporter
            // start in the same state.
            SetChip(slot.GetChip());
            if (Main)
            {
                MonoSingleton<SessionAssistant>.Instance.OnMovesCountWasChanged += OnMoveHandler;
            }
            // Hides or shows the substrate and the arrow to match the chip already in the slot
            // when the scene starts.
            CheckSubstrateForChip(GetChip());
        }

        protected void OnDestroy()
        {
            if (Main)
            {
                if (MonoSingleton<SessionAssistant>.HasInstance)
                {
                    MonoSingleton<SessionAssistant>.Instance.OnMovesCountWasChanged -= OnMoveHandler;
                }
            }
            
            _moveAnim?.Kill();
            arrow.DOKill();
        }

        protected void Update()
        {
            // Read every frame so the substrate layer follows the state of whichever chip is in
            // the slot at the moment.
            _currChip = slot.GetChip();
            if ((SubstrateLayer2 != null) && (_currChip != null))
            {
                if ((_currChip.move) || (_currChip.SwappingAnim) || (_currChip.swapping))
                {
                    SubstrateLayer2.sortingOrder = 0;
                }
                else
                {
                    SubstrateLayer2.sortingOrder = baseLayer;
                }
            }
        }

        /// <summary>
        /// Stores which side each linked neighbour is on. If a neighbour is not next to this slot,
        /// GetNeighborSide returns Side.Null, and MoveForward and MoveBackward then teleport chips
        /// instead of sliding them.
        /// </summary>
        public override void Initialize()
        {
            if (Next)
            {
                _nextSide = GetNeighborSide(Next.slot);
            }

            if (Prev)
            {
                _prevSide = GetNeighborSide(Prev.slot);
            }

            if (back)
            {
                back.transporter = this;
                back.slot = slot;
                back.Initialize();
            }
        }

        public override Chip GetChip()
        {
            return slot.GetChip();
        }
        

        /// <summary>
        /// Reacts only when the moves count goes down while a game is running, not finished and
        /// still has moves left. For example, going from 10 to 9 with _count at 0 locks input,
        /// starts the routine and sets _count to 1. Another decrement while the shift runs raises
        /// _count to 2 without starting a second routine.
        /// </summary>
        private void OnMoveHandler(int prevMoves, int newMoves)
        {
            if ((prevMoves > newMoves) && MonoSingleton<SessionAssistant>.Instance.logic.IsPlaying &&
                !MonoSingleton<SessionAssistant>.Instance.logic.IsFinished &&
                0 < MonoSingleton<SessionAssistant>.Instance.logic.MovesCount)
            {
                if (_count == 0)
                {
                    ControlAssistant.LockInput();
                    StartCoroutine(StartMovingChipsRoutine());
                }
                _count++;
            }
        }

        private void DoArrowAnimation(Side targetSide)
        {
            // Kills the previous sequence with complete set to true before building a new loop.
            // Only the axis that matches the side is written, so the other axis keeps its previous
            // value.
            _moveAnim?.Kill(true);
            switch (targetSide)
            {
                case Side.Top:
                    _yStartPosition = -startPos;
                    break;

                case Side.Bottom:
                    _yStartPosition = startPos;
                    break;

                case Side.Left:
                    _xStartPosition = startPos;
                    break;

                case Side.Right:
                    _xStartPosition = -startPos;
                    break;
            }

            // The arrow travels from the start offset to its mirror through the cell centre. For
            // example, Side.Right with startPos 0.3 runs from x -0.3 to x +0.3.
            _startPosition = new Vector3(_xStartPosition, _yStartPosition, 0);
            _targetPosition = new Vector3(-_xStartPosition, -_yStartPosition, 0);

            arrow.transform.localPosition = _startPosition;
            arrow.color = new Color(1f, 1f, 1f, 0f);
            _moveAnim = DOTween.Sequence();
            _moveAnim.Append(arrow.transform.DOLocalMove(_targetPosition, timeMove)); // Äâèæåíèå âïåðåä
            _moveAnim.Join(arrow.DOFade(alphaTargetValue, timeFade));  // Ïîÿâëåíèå ïðè äâèæåíèè
            // Starts a fade to alphaFinishValue timeFade seconds before the forward move ends, so
            // the arrow fades out as it reaches the far side.
            _moveAnim.InsertCallback(timeMove - timeFade, () => { arrow.DOFade(alphaFinishValue, timeFade); }); // Èñ÷åçíîâåíèå ïåðåä êîíöîì
            _moveAnim.SetLoops(-1); // Áåñêîíå÷íûé öèêë
            _moveAnim.Play();
        }

        private IEnumerator StartMovingChipsRoutine()
        {
            // Utils.WaitFor is called here with the session's CanIWait and a 0.4-second value
            // before the first step is attempted.
            yield return Utils.WaitFor(MonoSingleton<SessionAssistant>.Instance.CanIWait, 0.4f);

            if (MonoSingleton<SessionAssistant>.Instance.logic.IsPlaying &&
                !MonoSingleton<SessionAssistant>.Instance.logic.IsFinished)
            {
                // Each pass moves every chip in the chain one cell. The session animate and
                // matching counters stay raised for the length of the pass.
                while (_count > 0)
                {
                    MonoSingleton<SessionAssistant>.Instance.animate++;
                    MonoSingleton<SessionAssistant>.Instance.matching++;
                    var chip = GetChip();
                    if (chip == null)
                        Debug.Log("To long has no chip! Slot - " + slot.x + ":" + slot.y);
                    // The main cell passes its own slot and chip to its neighbour, and the chain
                    // carries the shift from there.
                    if (Inverse)
                    {
                        Prev.MoveBackward(slot, chip);
                    }
                    else
                    {
                        Next.MoveForward(slot, chip);
                    }

                    // Waits for this cell's own slide or teleport to finish, then pauses 0.1
                    // seconds before the next step.
                    yield return new WaitWhile(() => 0 < _movingCounter);

                    yield return new WaitForSeconds(0.1f);
                    MonoSingleton<SessionAssistant>.Instance.EventCount += 1;
                    MonoSingleton<SessionAssistant>.Instance.animate--;
                    MonoSingleton<SessionAssistant>.Instance.matching--;
                    _count--;
                }
                ControlAssistant.UnlockInput();
            }
            else
            {
                // The game stopped or finished during the wait, so the owed steps are dropped.
                _count = 0;
            }
        }

        /// <summary>
        /// Reads this cell's chip before its routine replaces it, then passes that chip on to Next.
        /// For example, with chain A(Main)→B→C→A: B takes A's chip and forwards its own to C, and C
        /// forwards its chip to A. The walk stops at A because A is Main.
        /// </summary>
        private void MoveForward(Slot fromSlot, Chip chip)
        {
            var nextChip = GetChip();
            // A Prev that is not adjacent means the chip arrives from a distant cell, so it is
            // teleported instead of slid.
            if (_prevSide == Side.Null)
            {
                StartCoroutine(TeleportChipRoutine(fromSlot, chip));
            }
            else
            {
                StartCoroutine(MoveChipRoutine(fromSlot, chip));
            }

            if (!Main && Next)
            {
                Next.MoveForward(slot, nextChip);
            }
        }

        /// <summary>
        /// Mirror of MoveForward for inverse chains: the chip comes from Next, and the old chip is
        /// passed on to Prev until the walk reaches Main.
        /// </summary>
        private void MoveBackward(Slot fromSlot, Chip chip)
        {
            var prevChip = GetChip();
            if (_nextSide == Side.Null)
            {
                StartCoroutine(TeleportChipRoutine(fromSlot, chip));
            }
            else
            {
                StartCoroutine(MoveChipRoutine(fromSlot, chip));
            }

            if (!Main && Prev)
            {
                Prev.MoveBackward(slot, prevChip);
            }
        }

        private void FinishMoveChip()
        {
            UpdateArrow();
        }

        /// <summary>
        /// Points the arrow toward Next. When Next is more than one cell away, this cell copies
        /// Prev's rotation and side instead. The checks run in order, so a diagonal neighbour ends
        /// up with the vertical direction. For example, slot (2,3) with Next at (3,3) gets rotation
        /// 0 and Side.Right.
        /// </summary>
        private void UpdateArrow()
        {
            if (arrow)
            {
                var x = slot.x;
                var y = slot.y;
                var x2 = Next.slot.x;
                var y2 = Next.slot.y;
                var xDelta = Math.Abs(x - x2);
                var yDelta = Math.Abs(y - y2);
                if ((1 < xDelta) || (1 < yDelta))
                {
                    arrow.transform.rotation = Prev.arrow.transform.rotation;
                    _mySide = Prev._mySide;
                }
                else
                {
                    if (x > x2)
                    {
                        arrow.transform.rotation = Quaternion.Euler(0, 0, +180);
                        _mySide = Side.Left;
                    }

                    if (x < x2)
                    {
                        arrow.transform.rotation = Quaternion.Euler(0, 0, 0);
                        _mySide = Side.Right;
                    }

                    if (y > y2)
                    {
                        arrow.transform.rotation = Quaternion.Euler(0, 0, -90);
                        _mySide = Side.Bottom;
                    }

                    if (y < y2)
                    {
                        arrow.transform.rotation = Quaternion.Euler(0, 0, +90);
                        _mySide = Side.Top;
                    }
                }
            }
        }

        /// <summary>
        /// Slides the chip and the substrate from the source slot to this one over MoveDuration
        /// seconds, driven by frame time. The slot's waitChip stays true until the chip is placed.
        /// </summary>
        private IEnumerator MoveChipRoutine(Slot fromSlot, Chip chip)
        {
            _movingCounter++;
            var posA = fromSlot.transform.position;
            var posB = slot.transform.position;
            
            // The substrate's visibility follows the incoming chip, not the one leaving.
            CheckSubstrateForChip(chip);
            Substrate.transform.position = posA;
            
            slot.waitChip = true;
            
            var progress = 0.0f;
            while (progress < MoveDuration)
            {
                if (chip != null)
                {
                    chip.transform.position = Vector3.Lerp(posA, posB, progress / MoveDuration);
                }
                Substrate.transform.position = Vector3.Lerp(posA, posB, progress / MoveDuration);
                progress += Time.deltaTime;
                yield return null;
            }

            if (chip != null)
            {
                chip.transform.position = posB;
                chip.movementID = MonoSingleton<SessionAssistant>.Instance.GetMovementID();
            }
            
            slot.waitChip = false;
            
            SetChip(chip);
            // Lets the neighbour the chip came from refresh its arrow once the chip has left.
            if (Prev && Prev.slot == fromSlot)
            {
                Prev.FinishMoveChip();
            }

            if (Next && Next.slot == fromSlot)
            {
                Next.FinishMoveChip();
            }
            _movingCounter--;
        }

        /// <summary>
        /// Moves a chip that arrives from a non-adjacent cell. It plays ChipHide, moves the chip to
        /// this transporter's position, plays ChipBorn and then restores the animation that was
        /// playing before. A null chip skips the animations but still clears waitChip and updates
        /// the neighbours.
        /// </summary>
        private IEnumerator TeleportChipRoutine(Slot fromSlot, Chip chip)
        {
            _movingCounter++;
            CheckSubstrateForChip(chip);
            Substrate.transform.position = slot.transform.position;
            slot.waitChip = true;
            if (chip != null)
            {
                var anim = chip.animController;
                var prevAnim = anim.GetPlayingAnimation();
                var hideAnimLength = anim.PlayAnimation("ChipHide");
                yield return new WaitForSeconds(hideAnimLength);
                chip.transform.position = transform.position;
                SetChip(chip);
                var showAnimLength = anim.PlayAnimation("ChipBorn");
                yield return new WaitForSeconds(showAnimLength);
                anim.PlayAnimation(prevAnim);
            }

            slot.waitChip = false;
            if (Prev && Prev.slot == fromSlot)
            {
                Prev.FinishMoveChip();
            }

            if (Next && Next.slot == fromSlot)
            {
                Next.FinishMoveChip();
            }
            _movingCounter--;
        }

        private void SetChip(Chip chip)
        {
            slot.SetChip(chip);
        }

        private Side GetNeighborSide(Slot s)
        {
            foreach (var side in Utils.allSides)
            {
                if (slot.GetNearSlot(side) == s)
                    return side;
            }

            return Side.Null;
        }

        /// <summary>
        /// A chip that locks both gravity and destruction makes the substrate, the second layer and
        /// the arrow fully transparent. Any other chip, or no chip, restores white and the arrow
        /// colour captured in Start.
        /// </summary>
        private void CheckSubstrateForChip(Chip chip)
        {
            if (chip && chip.LockGravity && chip.LockDestroy)
            {
                Substrate.color = new Color(0, 0, 0, 0);
                if (SubstrateLayer2)
                {
                    SubstrateLayer2.color = new Color(0, 0, 0, 0);
                }

                if (arrow)
                {
                    arrow.color = new Color(0, 0, 0, 0);
                }
            }
            else {
                Substrate.color = Color.white;
                if (SubstrateLayer2)
                {
                    SubstrateLayer2.color = Color.white;
                }

                if (arrow)
                {
                    arrow.color = arrowColor;
                }
            }
        }
    }
}
