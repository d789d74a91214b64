/*
 * Represents one cell of the match-3 board and routes matches, explosions and pointer input on it
 * to its chip, block, jelly and abilities. It keeps links to up to eight neighbouring slots and
 * the walls on its four straight sides. FieldAssistant.main supplies the neighbour lookups and the
 * chip id grid, so Initialize must run after the board's slots exist. Match and explode entry
 * points stamp the current frame so that a slot normally reacts once per frame, and a block on the
 * slot can absorb the event before the chip sees it. Walls are added and removed on both adjacent
 * slots together, and each change cuts or restores the straight and diagonal neighbour links.
 */
using UnityEngine;
using System.Collections.Generic;
using Match3Engine;
using Match3Engine.Core.Ability;
using Match3Engine.Abilities;

using Core.InputModule.Handlers;

namespace Match3Engine
{
    public class Slot : AbilityRoot, IInputHandler
    {
        /// <summary>
        /// Grid offsets as {dx, dy} pairs for the four straight neighbours, used by
        /// ProcessMatchNear to find slots by coordinates.
        /// </summary>
        public int[,] straightSidesOffsets = new int[,] { { 1, 0 }, { 0, 1 }, { -1, 0 }, { 0, -1 } };

        public enum ListenerType
        {
            MatchIn,
            ExplodeIn,
            MatchNear,
            ExplodeNear
        };

        [SerializeField]
        private IlluminationInteractive slotIllumination;

        /// <summary>
        /// simpleBack selects the checkerboard background in Initialize, and otherwise the
        /// edge-mask sprite is used.
        /// </summary>
        public bool passable, locked, gravity, waitChip, simpleBack;
        public int x, y;

        public Sprite typeAsprite;
        public Sprite typeBsprite;
        public Sprite typeTsprite;
        public Sprite[] sprites;

        private SpriteRenderer _sr;

        [HideInInspector]
        public Slot topSlot,
            bottomSlot,
            leftSlot,
            rightSlot,
            topLeftSlot,
            topRightSlot,
            bottomLeftSlot,
            bottomRightSlot;
        /// <summary>
        /// Created on the first SetWall call, so every wall query first checks it for null.
        /// </summary>
        private Dictionary<Side, Wall> _walls;

        /// <summary>
        /// Each list is kept sorted by ascending Priority, so lower values are dispatched first.
        /// </summary>
        public Dictionary<ListenerType, List<ChipBehaviour>> listeners = new Dictionary<ListenerType, List<ChipBehaviour>>
        {
            {ListenerType.MatchIn, new List<ChipBehaviour>()},
            {ListenerType.ExplodeIn, new List<ChipBehaviour>()},
            {ListenerType.MatchNear, new List<ChipBehaviour>()},
            {ListenerType.ExplodeNear, new List<ChipBehaviour>()}
        };

        private bool initialized;
        /// <summary>
        /// Stores the direction passed to the latest ProcessExplode call, or Side.Null for an
        /// undirected explosion.
        /// </summary>
        public Side explodeSide;

        private Jelly _jelly;
        private WaterSlot _water;
        private Block _block;
        private Collector _collector;
        private Portal _portal;
        private Transporter _transporter;

        private SlotForChip slotForChip;
        private SlotGravity slotGravity;
        private Immovable immovableObject;

        /// <summary>
        /// True only with no chip, jelly, block, ability and wall. Water, collector, portal and
        /// transporter do not count against emptiness.
        /// </summary>
        public bool IsEmpty
        {
            get { return GetChip() == null && _jelly == null && _block == null && EmptyAbilityList && !HasAnyWalls(); }
        }

        public bool IsFreeWithChip
        {
            // Both the chip and the slot itself must allow gravity and swapping, and no block may
            // sit on the slot.
            get
            {
                return GetChip() != null && !GetChip().LockGravity && !LockGravity && !GetChip().LockSwap &&
                       !LockSwap && GetBlock() == null;
            }
        }

        public bool IsFreeWithoutChip
        {
            get
            {
                return GetChip() == null && !LockGravity && !LockSwap && GetBlock() == null;
            }
        }

        public bool topWall
        {
            get { return _walls != null && _walls.ContainsKey(Side.Top); }
        }

        public bool bottomWall
        {
            get { return _walls != null && _walls.ContainsKey(Side.Bottom); }
        }

        public bool leftWall
        {
            get { return _walls != null && _walls.ContainsKey(Side.Left); }
        }

        public bool rightWall
        {
            get { return _walls != null && _walls.ContainsKey(Side.Right); }
        }

        #region Properties

        public Slot this[Side index]
        {
            get { return GetNearSlot(index); }
        }

        public override int X { get { return x; } }
        public override int Y { get { return y; } }

        #endregion

        #region Engine

        private void Awake()
        {
            slotForChip = GetComponent<SlotForChip>();
            slotGravity = GetComponent<SlotGravity>();
            _sr = GetComponent<SpriteRenderer>();
        }

        private void OnDestroy()
        {
            FieldAssistant.main.allSlots.Remove(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The flag makes repeat calls no-ops until ReInitialize clears it.
        /// </summary>
        public void Initialize()
        {
            if (initialized) return;

            // Links all eight neighbours, including diagonals, from the board's coordinate lookup.
            for (int i = 0; i < Utils.allSides.Length; i++)
                SetNearSlot(Utils.allSides[i], FieldAssistant.main.GetNearSlot(x, y, Utils.allSides[i]));

            if (simpleBack)
            {
                // The checkerboard picks B when exactly one coordinate is odd. For example, (1,0)
                // gets B, while (0,0) and (1,1) get A.
                _sr.sprite = (x % 2 != 0 || y % 2 != 0) && (x % 2 == 0 || y % 2 == 0)
                    ? typeBsprite
                    : typeAsprite;
            }
            else
            {
                // Builds a bitmask with one bit per missing straight neighbour. The mask's index
                // in Utils.SimpleSideMask picks the sprite. If the mask is not listed or the array
                // is too short, the current sprite is kept.
                int val = 0;
                if (this[Side.Top] == null) val |= Utils.NearTop;
                if (this[Side.Right] == null) val |= Utils.NearRight;
                if (this[Side.Bottom] == null) val |= Utils.NearBottom;
                if (this[Side.Left] == null) val |= Utils.NearLeft;

                int sp = System.Array.IndexOf(Utils.SimpleSideMask, val);
                if (sp != -1 && sprites.Length > sp)
                    _sr.sprite = sprites[sp];
            }

            // Only the A background is swapped for the training sprite, and this check runs after
            // both background branches.
            if (_sr.sprite == typeAsprite && LevelLoadController.Match3Type == Match3Type.Training)
                _sr.sprite = typeTsprite;

            initialized = true;
        }

        public void ReInitialize()
        {
            initialized = false;
            Initialize();
        }

        /// <summary>
        /// Duplicates are not checked, so adding the same chip twice makes it receive each message
        /// twice.
        /// </summary>
        public void AddListener(ListenerType lType, ChipBehaviour chip)
        {
            listeners[lType].Add(chip);

            if (listeners[lType].Count > 1)
                listeners[lType].Sort((a, b) => a.Priority - b.Priority);
        }

        public void RemoveListener(ListenerType lType, ChipBehaviour chip)
        {
            if (listeners[lType].Contains(chip))
                listeners[lType].Remove(chip);
        }

        /// <summary>
        /// Listeners receive the message through Unity SendMessage in priority order. Dispatch ends
        /// after the first listener whose StopDispatch is set once it has handled the message.
        /// </summary>
        public void DispatchListeners(ListenerType lType, string message)
        {
            foreach (var listener in listeners[lType])
            {
                listener.SendMessage(message);

                if (listener.StopDispatch)
                    return;
            }
        }

        public Slot GetNearSlot(Side s)
        {
            switch (s)
            {
                case Side.Left:
                    return leftSlot;
                case Side.Right:
                    return rightSlot;
                case Side.Top:
                    return topSlot;
                case Side.Bottom:
                    return bottomSlot;
                case Side.TopLeft:
                    return topLeftSlot;
                case Side.TopRight:
                    return topRightSlot;
                case Side.BottomLeft:
                    return bottomLeftSlot;
                case Side.BottomRight:
                    return bottomRightSlot;
            }

            return null;
        }

        /// <summary>
        /// A side outside the eight listed leaves every link unchanged.
        /// </summary>
        public void SetNearSlot(Side s, Slot slot)
        {
            switch (s)
            {
                case Side.Left:
                    leftSlot = slot;
                    break;
                case Side.Right:
                    rightSlot = slot;
                    break;
                case Side.Top:
                    topSlot = slot;
                    break;
                case Side.Bottom:
                    bottomSlot = slot;
                    break;
                case Side.TopLeft:
                    topLeftSlot = slot;
                    break;
                case Side.TopRight:
                    topRightSlot = slot;
                    break;
                case Side.BottomLeft:
                    bottomLeftSlot = slot;
                    break;
                case Side.BottomRight:
                    bottomRightSlot = slot;
                    break;
            }
        }

        /// <summary>
        /// Only the four straight sides can hold a wall, so a diagonal side gives false.
        /// </summary>
        public bool GetWall(Side s)
        {
            switch (s)
            {
                case Side.Left:
                    return leftWall;
                case Side.Right:
                    return rightWall;
                case Side.Top:
                    return topWall;
                case Side.Bottom:
                    return bottomWall;
            }

            return false;
        }

        public bool HasAnyWalls()
        {
            return leftWall || rightWall || topWall || bottomWall;
        }

        /// <summary>
        /// Keeps the board's chip id grid in step with the visual chip, storing -1 for an empty
        /// slot. Without a SlotForChip component, neither the grid nor the chip is touched.
        /// </summary>
        public void SetChip(Chip c)
        {
            if (slotForChip)
            {
                if (c == null)
                    FieldAssistant.main.field.chips[x, y] = -1;
                else
                    FieldAssistant.main.field.chips[x, y] = c.id;

                slotForChip.SetChip(c);
            }
        }

        private int _lastMatchFrame;
        private int _lastMatchNearFrame;

        /// <summary>
        /// ProcessMatch and ProcessMatchWithExplode share _lastMatchFrame, so a call to either one
        /// blocks both for the rest of the frame unless ignoreFrame is true.
        /// </summary>
        public void ProcessMatch(bool near = false, bool destroyChip = true, bool ignoreFrame = false)
        {
            if (!ignoreFrame && Time.frameCount == _lastMatchFrame)
                return;

            _lastMatchFrame = Time.frameCount;

            // A block that reports the match as handled absorbs it, so the chip, the neighbours
            // and the slot's own abilities are skipped.
            if (_block && _block.ProcessMatchIn())
                return;

            Chip chip = GetChip();

            int matchType = -1;

            if (chip != null)
            {
                matchType = chip.id;

                // The non-short-circuit & means chip.OnMatch is called even when LockMatchNear is
                // set. Neighbours are notified only when the lock is off and OnMatch returns true.
                if (!chip.LockMatchNear & chip.OnMatch())
                    ProcessMatchNear(matchType);
            }

            OnMatch();
        }

        /// <summary>
        /// Follows the same path as ProcessMatch but runs the explode handlers on the block, chip
        /// and slot.
        /// </summary>
        public void ProcessMatchWithExplode(bool near = false, bool destroyChip = true, bool ignoreFrame = false)
        {
            if (!ignoreFrame && Time.frameCount == _lastMatchFrame)
                return;

            _lastMatchFrame = Time.frameCount;

            if (_block && _block.ProcessExplodeIn())
                return;

            Chip chip = GetChip();

            int matchType = -1;

            if (chip != null)
            {
                matchType = chip.id;

                if (!chip.LockMatchNear & chip.OnExplode())
                    ProcessMatchNear(matchType);
            }

            OnExplode();
        }

        public void ProcessExplode()
        {
            ProcessExplode(Side.Null);
        }

        /// <summary>
        /// Walls are cleared before the explosion reaches the contents. An undirected blast removes
        /// all four walls, and a directed one removes only the wall on that side.
        /// </summary>
        public void ProcessExplode(Side direction)
        {
            explodeSide = direction;

            if (HasAnyWalls())
            {
                if (direction == Side.Null)
                    RemoveAllWalls();
                else
                    RemoveWall(direction);
            }

            // DoExplode returns false whenever a block is present, so the block's ProcessExplodeIn
            // runs here as the fallback.
            if (!OnExplode())
            {
                if (_block != null && _block.ProcessExplodeIn())
                    return;
            }

        }

        public void ProcessExplode(Side direction, IAbility exploder)
        {
            explodeSide = direction;

            if (HasAnyWalls())
            {
                if (direction == Side.Null)
                    RemoveAllWalls();
                else
                    RemoveWall(direction);
            }

            if (!OnExplode(exploder))
            {
                if (_block != null && _block.ProcessExplodeIn())
                    return;
            }

        }

        /// <summary>
        /// Returns whether the slot's abilities or, failing that, its block handled the hit. The
        /// booster argument does not affect the result.
        /// </summary>
        public bool ProcessBooster(BoosterType booster)
        {
            if (!OnExplode())
            {
                if (_block != null && _block.ProcessExplodeIn())
                    return true;

                return false;
            }

            return true;
        }

        /// <summary>
        /// Neighbours are found by coordinates through FieldAssistant rather than through the
        /// neighbour links that SetWall clears.
        /// </summary>
        public void ProcessMatchNear(int nearId)
        {
            Slot nearSlot;

            var x = X;
            var y = Y;

            for (int i = 0; i < straightSidesOffsets.GetLength(0); i++)
            {
                nearSlot = FieldAssistant.main.GetSlot(x + straightSidesOffsets[i, 0], y + straightSidesOffsets[i, 1]);

                // A neighbour is skipped if it already matched or already received a near-match in
                // this frame. This stops a slot between two matches from being hit twice.
                if (nearSlot == null || !(Time.frameCount != nearSlot._lastMatchFrame && Time.frameCount != nearSlot._lastMatchNearFrame))
                    continue;

                nearSlot._lastMatchNearFrame = Time.frameCount;

                // A block on the neighbour can absorb the near-match, and then the neighbour's own
                // OnMatchNear is skipped.
                if (nearSlot._block && nearSlot._block.ProcessMatchNear(nearId))
                    continue;

                nearSlot.OnMatchNear(nearId);
            }
        }

        #endregion

        #region Getters

        public Chip GetChip()
        {
            return slotForChip != null ? slotForChip.GetChip() : null;
        }

        /// <summary>
        /// Looks for a child named by Constants.BombNames[1] under the SlotForChip's transform and
        /// returns its T component, or null when no child of that name exists.
        /// </summary>
        public Chip GetChip<T>() where T : Chip
        {
            var c = ((Component)slotForChip).transform.Find(Constants.BombNames[1]);

            if (c != null)
            {
                return c.GetComponent<T>();
            }

            return null;
        }

        /// <summary>
        /// Returns the chip's LockGravity flag, and false when there is no chip or no SlotForChip.
        /// </summary>
        public bool GetChipGravity()
        {
            Chip c = null;

            if (slotForChip)
                c = slotForChip.GetChip();

            if (c == null)
                return false;

            return c.LockGravity;
        }

        public Block GetBlock()
        {
            return _block;
        }

        public Jelly GetJelly()
        {
            return _jelly;
        }

        public WaterSlot GetWater()
        {
            return _water;
        }

        public Collector GetCollector()
        {
            return _collector;
        }

        public Portal GetPortal()
        {
            return _portal;
        }

        public Transporter GetTransporter()
        {
            return _transporter;
        }
        #endregion

        #region Setters

        public void SetBlock(Block b)
        {
            _block = b;
        }

        public void SetCollector(Collector c)
        {
            _collector = c;
        }

        public void SetTransporter(Transporter t)
        {
            _transporter = t;
        }

        public void SetJelly(Jelly j)
        {
            _jelly = j;
        }

        public void SetWater(WaterSlot w)
        {
            _water = w;
        }

        public void SetPortal(Portal p)
        {
            _portal = p;
        }

        /// <summary>
        /// The duplicate-side early return also ends the mutual recursion: the neighbour mirrors
        /// the wall back here, finds the side already present and stops.
        /// </summary>
        public void SetWall(Side side, Wall wall)
        {
            if (_walls == null)
                _walls = new Dictionary<Side, Wall>();
            else if (_walls.ContainsKey(side))
                return;

            _walls.Add(side, wall);

            Slot nSlot = FieldAssistant.main.GetNearSlot(x, y, side);

            // A wall separates the two slots, so the straight link is cleared on this side. The
            // neighbour clears its own link when it mirrors the wall.
            if (nSlot)
            {
                nSlot.SetWall(Utils.MirrorSide(side), wall);
                SetNearSlot(side, null);
            }

            // A diagonal link is cut when the walls close the corner. This happens when this slot
            // and the diagonal neighbour both have walls on the same component side, or when this
            // slot walls off both sides that meet at that corner. This loop uses the existing
            // links because only still-linked diagonals need cutting.
            for (int i = 0; i < Utils.slantedSides.Length; i++)
            {
                nSlot = GetNearSlot(Utils.slantedSides[i]);

                if (!nSlot)
                    continue;

                var horz = GetWall(Utils.SideHorizontal(Utils.slantedSides[i])) &&
                           nSlot.GetWall(Utils.MirrorSide(Utils.SideHorizontal(Utils.slantedSides[i])));
                var vert = GetWall(Utils.SideVertical(Utils.slantedSides[i])) &&
                           nSlot.GetWall(Utils.MirrorSide(Utils.SideVertical(Utils.slantedSides[i])));
                var both = GetWall(Utils.SideHorizontal(Utils.slantedSides[i])) &&
                           GetWall(Utils.SideVertical(Utils.slantedSides[i]));

                if (horz || vert || both)
                {
                    nSlot.SetNearSlot(Utils.MirrorSide(Utils.slantedSides[i]), null);
                    SetNearSlot(Utils.slantedSides[i], null);
                }
            }
        }

        /// <summary>
        /// Wall.Remove runs before the entry is dropped. Removing the entry first is what stops the
        /// mirrored RemoveWall call from the neighbour from recursing back.
        /// </summary>
        public void RemoveWall(Side side)
        {
            if (_walls == null || !_walls.ContainsKey(side))
                return;

            _walls[side].Remove();
            _walls.Remove(side);
            
            Slot nSlot = FieldAssistant.main.GetNearSlot(x, y, side);

            if (nSlot)
            {
                nSlot.RemoveWall(Utils.MirrorSide(side));
                SetNearSlot(side, nSlot);
            }

            // Diagonals are looked up through FieldAssistant instead of the links, because links
            // cut by SetWall are null. A link is restored in both directions only when no closing
            // wall combination remains.
            for (int i = 0; i < Utils.slantedSides.Length; i++)
            {
                nSlot = FieldAssistant.main.GetNearSlot(x, y, Utils.slantedSides[i]);

                if (!nSlot)
                    continue;

                var horz = GetWall(Utils.SideHorizontal(Utils.slantedSides[i])) &&
                           nSlot.GetWall(Utils.MirrorSide(Utils.SideHorizontal(Utils.slantedSides[i])));
                var vert = GetWall(Utils.SideVertical(Utils.slantedSides[i])) &&
                           nSlot.GetWall(Utils.MirrorSide(Utils.SideVertical(Utils.slantedSides[i])));
                var both = GetWall(Utils.SideHorizontal(Utils.slantedSides[i])) &&
                           GetWall(Utils.SideVertical(Utils.slantedSides[i]));

                if (!horz && !vert && !both)
                {
                    SetNearSlot(Utils.slantedSides[i], nSlot);
                    nSlot.SetNearSlot(Utils.MirrorSide(Utils.slantedSides[i]), this);
                }
            }
        }

        /// <summary>
        /// Each straight side is removed in turn, so the diagonal links are reevaluated after every
        /// removal.
        /// </summary>
        public void RemoveAllWalls()
        {
            for (int i = 0; i < Utils.straightSides.Length; i++)
                RemoveWall(Utils.straightSides[i]);
        }

        #endregion

        #region Visual Effects

        /// <summary>
        /// Nothing is shown and no sound plays while match processing is disabled for the session.
        /// </summary>
        public void ShowSelection(bool thatWasBomb = false)
        {
            if (MonoSingleton<SessionAssistant>.Instance.disableMatchProcess)
                return;
            
            AudioAssistant.Shot("TapTiles");
            slotIllumination.FadeEffect(thatWasBomb);
        }

        public void HideSelection()
        {
            slotIllumination.gameObject.SetActive(false);
        }

        #endregion

        #region IInputHandler

        public void OnPointerDown(IHandlerVisitor visitor)
        {
            OnPressDown(visitor);
        }

        public void OnPointerUp(IHandlerVisitor visitor)
        {
            OnPressUp(visitor);
        }

        /// <summary>
        /// The first match wins, in this order: stone ability, colour bottle, chip box, berries
        /// bush ability, any other block, and only then the slot's own click handling.
        /// </summary>
        public void OnPointerClick(IHandlerVisitor visitor)
        {
            if (this.GetAbility<BlockAbility>() as StoneAbility != null)
                visitor.OnClick(this.GetAbility<BlockAbility>() as StoneAbility);
            else if (_block as ColorBottle != null)
                visitor.OnClick(_block as ColorBottle);
            else if (_block as ChipBox != null)
                visitor.OnClick(_block as ChipBox);
            else if (GetAbility<BlockAbility>() as BerriesBushAbility != null)
                visitor.OnClick(GetAbility<BlockAbility>() as BerriesBushAbility);
            else if (_block != null)
                visitor.OnClick(_block);
            else
                OnClick(visitor);
        }

        /// <summary>
        /// Uses the same order as OnPointerClick, so a blocked slot hands the swap to its blocker
        /// rather than to the chip.
        /// </summary>
        public void OnPointerSwap(IHandlerVisitor visitor, Side swapSide)
        {
            if (this.GetAbility<BlockAbility>() as StoneAbility != null)
                visitor.OnSwap(this.GetAbility<BlockAbility>() as StoneAbility, swapSide);
            else if (_block as ColorBottle != null)
                visitor.OnSwap(_block as ColorBottle, swapSide);
            else if (_block as ChipBox != null)
                visitor.OnSwap(_block as ChipBox, swapSide);
            else if (GetAbility<BlockAbility>() as BerriesBushAbility != null)
                visitor.OnSwap(GetAbility<BlockAbility>() as BerriesBushAbility, swapSide);
            else if (_block != null)
                visitor.OnSwap(_block, swapSide);
            else
                OnSwap(visitor, swapSide);
        }

        public void OnPointerMove(IHandlerVisitor visitor, Vector3 position)
        {
            OnMove(visitor, position);
        }

        #endregion


        #region AbilityRoot

        public override AbilityRoot GetRoot()
        {
            return this;
        }

        /// <summary>
        /// A slot is always its own root, so any root passed in is ignored.
        /// </summary>
        public override void SetRoot(AbilityRoot root)
        {
        }

        protected override bool DoMatch()
        {
            return true;
        }

        /// <summary>
        /// Gives precedence to block, then chip, then jelly. With a block present this returns
        /// false, so callers fall back to the block's ProcessExplodeIn. With no block, chip or
        /// jelly it also returns false.
        /// </summary>
        protected override bool DoExplode()
        {
            if (_block != null)
                return false;

            var chip = GetChip();
            if (chip != null)
                return chip.OnExplode();

            return _jelly != null && _jelly.ProcessExplodeIn();
        }

        protected override bool DoExplode(IAbility exploder)
        {
            if (_block != null)
                return false;

            var chip = GetChip();
            if (chip != null)
                return chip.OnExplode(exploder);

            return _jelly != null && _jelly.ProcessExplodeIn();
        }

        /// <summary>
        /// A friable chip receives OnMatchNear whenever nearId is not 6, whatever its own id, and
        /// the chip's result is returned. For example, a friable chip beside a match of id 2 gets
        /// OnMatchNear(2), while a match of id 6 returns true without calling it. A missing or
        /// non-friable chip also gives true.
        /// </summary>
        protected override bool DoMatchNear(int nearId)
        {
            var chip = GetChip();

            if (chip != null && chip.friable)
            {
                if (chip.id != 6 && nearId != 6)
                    return chip.OnMatchNear(nearId);

                if (chip.id == 6 && nearId != 6)
                    return chip.OnMatchNear(nearId);
            }

            return true;
        }

        protected override void DoFocused()
        {
        }

        protected override void DoUnocused()
        {
        }

        protected override bool DoPressDown(IHandlerVisitor visitor)
        {
            return true;
        }

        protected override bool DoPressUp(IHandlerVisitor visitor)
        {
            return true;
        }

        /// <summary>
        /// A chip handles the click itself. An empty slot passes itself to the visitor.
        /// </summary>
        protected override bool DoClick(IHandlerVisitor visitor)
        {
            if (GetChip() != null)
                GetChip().OnClick(visitor);
            else
                visitor.OnClick(this);

            return true;
        }

        protected override bool DoSwap(IHandlerVisitor visitor, Side swapSide)
        {
            if (GetChip() != null)
                GetChip().OnSwap(visitor, swapSide);
            else
                visitor.OnSwap(this, swapSide);

            return true;
        }

        protected override bool DoMove(IHandlerVisitor visitor, Vector3 position)
        {
            return true;
        }

        /// <summary>
        /// Uses the chip's layer, or 20 when the slot has no chip. SetInstanceLayer ignores
        /// changes, so this value is always recomputed.
        /// </summary>
        protected override int GetInstanceLayer()
        {
            return GetChip() != null ? GetChip().GetLayer() : 20;
        }

        protected override void SetInstanceLayer(int layer)
        {
        }

        #endregion
    }
}
