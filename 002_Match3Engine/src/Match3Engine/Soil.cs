/*
 * A shell that sits on a chip and locks its swap, match and replace until hits bring its power to
 * zero; it then restores the chip and destroys itself. Each hit goes through TryDestroyFunction,
 * which counts at most one hit per SessionAssistant event. Border tiles follow the neighbours:
 * when the session's changes counter moves, a DetectBorders call is scheduled, at most one every
 * 0.2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    public class Soil : Shell
    {
        #region CustomFields

        public Sprite chipOverlay;

        #endregion

        protected BorderedTile _tile;
        protected SpriteRenderer _midSr;
        protected SpriteRenderer _topSr;
        string prevAnim;
        int _prevChangesId = 0;
        bool _updateBorders = false;
        float _nextUpdateTime = 0f;

        public float chipScale = 1;

        void Awake()
        {
            FieldAssistant.main.CacheItem(this);
            _chip = GetComponent<Chip>();
            _sr = GetComponent<SpriteRenderer>();
            _tile = GetComponent<BorderedTile>();
            // Recording the event count at creation stops the event that created the soil from
            // also damaging it.
            _eventCountBorn = MonoSingleton<SessionAssistant>.Instance.EventCount;
        }

        void OnDestroy()
        {
            FieldAssistant.main.RemoveCachedItem(this);
        }

        void Update()
        {
            if (_prevChangesId != MonoSingleton<SessionAssistant>.Instance.changes)
            {
                _prevChangesId = MonoSingleton<SessionAssistant>.Instance.changes;
                _updateBorders = true;
            }
            
            // Change requests collect into one flag, so a burst of changes causes at most one
            // border pass every 0.2 s, run 0.1 s later.
            if (_updateBorders && Time.time > _nextUpdateTime)
            {
                _updateBorders = false;
                _nextUpdateTime = Time.time + 0.200f;
                InvokeHelper.Invoke(
                    () => DetectBorders(),
                    0.1f);
            }

            if (_chip != null)
            {
                transform.position = _chip.transform.position;
            }
        }

        public override void SetChip(Chip chip)
        {
            _chip = chip;

            // Parenting with worldPositionStays false keeps the soil's local offset relative to
            // the chip.
            transform.SetParent(chip.transform, false);


            Initialize();
        }

        public override void Initialize()
        {
            if (_chip)
            {
                // The original lock flags are saved so TryDestroyFunction can restore them when
                // power reaches zero.
                _defChipLockSwap = _chip.LockSwap;
                _defChipLockMatch = _chip.LockMatch;
                _defChipLockReplace = _chip.LockReplace;

                _chip.LockSwap = true;
                _chip.LockMatch = true;
                _chip.LockReplace = true;

                if (_chip.id != 20)
                {
                    var sortingOrder = 0;

                    // The soil is a child of the chip, so deactivating it keeps its own sprites
                    // out of the active-only searches below and only the chip's renderers are
                    // shifted.
                    gameObject.SetActive(false);

                    var childSprites = _chip.GetComponentsInChildren<SpriteRenderer>(false);
                    foreach (var child in childSprites)
                    {
                        // Raises each chip sprite by 17 and keeps the highest: orders 5 and 8
                        // become 22 and 25, and the overlay below goes at 26.
                        child.sortingOrder += 17;
                        if (child.sortingOrder > sortingOrder)
                            sortingOrder = child.sortingOrder;
                    }

                    var childParticles = _chip.GetComponentsInChildren<ParticleSystem>(false);
                    foreach (var particle in childParticles)
                    {
                        particle.GetComponent<Renderer>().sortingOrder += 17;
                    }

                    gameObject.SetActive(true);

                    var comp = _chip.GetComponentInChildren<Animation>();
                    if (_chip.animations != null)
                    {
                        _chip.animations.PlayLockedAnimation(comp, false);
                    }

                    _midSr = Utils.CreateChildSprite(transform, "MidSr", sortingOrder + 1);
                    _midSr.sprite = chipOverlay;

                }
            }

            SetPower(power);
            DetectBorders();
        }

        public override void SetPower(int power)
        {
            this.power = Mathf.Max(0, power);
            // Power 1 shows only the base sprite. Higher power adds a top sprite from
            // sprites[power - 2], so power 3 uses sprites[1].
            if (this.power > 1)
            {
                if (_topSr == null)
                {
                    _topSr = Utils.CreateChildSprite(transform, "TopSr", _sr.sortingOrder + 2);
                }
                _topSr.sprite = sprites[this.power - 2];
            }
            else if (_topSr)
            {
                Destroy(_topSr);
            }
        }

        public override bool ProcessMatchIn()
        {
            StartCoroutine(TryDestroyFunction());

            // The coroutine runs to its end before StartCoroutine returns, because it never yields
            // earlier, so power here has already been lowered. A Bonus chip hit at power 2 drops
            // to 1, and this returns false.
            return GetChip().bonus != Chip.BonusType.Bonus || power > 1;
        }

        public override bool ProcessExplodeIn()
        {
            StartCoroutine(TryDestroyFunction());

            return GetChip().bonus != Chip.BonusType.Bonus || power > 1;
        }

        public override bool ProcessMatchNear(int nearId)
        {
            if (GetChip())
            {
                StartCoroutine(TryDestroyFunction());

                return GetChip().bonus != Chip.BonusType.Bonus || power > 1;
            }

            return false;
        }

        protected override IEnumerator TryDestroyFunction()
        {
            // Only one hit per event counts. The count is stored after each hit, so a match that
            // reaches this soil through several Process calls in one event lowers power once.
            if (_eventCountBorn != MonoSingleton<SessionAssistant>.Instance.EventCount && power > 0)
            {
                _eventCountBorn = MonoSingleton<SessionAssistant>.Instance.EventCount;
                SetPower(power - 1);

                MonoSingleton<SessionAssistant>.Instance.Pool.Pop("BlockCrush_Box",
                    new ObjectPool.AutoPushParticleEffect.Memento { position = transform.position, rotation = Quaternion.identity });
                AudioAssistant.Shot(CrushSoundName);

                if (power == 0)
                {
                    _chip.LockSwap = _defChipLockSwap;
                    _chip.LockMatch = _defChipLockMatch;
                    _chip.LockReplace = _defChipLockReplace;

                    _chip.shell = null;
                    // Chip sprites and particles get a fixed sorting order of 25, not their
                    // shifted value minus 17.
                    var childSprites = _chip.GetComponentsInChildren<SpriteRenderer>();
                    foreach (var child in childSprites)
                    {
                        child.sortingOrder = 25;
                    }
                    var childParticles = _chip.GetComponentsInChildren<ParticleSystem>(false);
                    foreach (var particle in childParticles)
                    {
                        particle.GetComponent<Renderer>().sortingOrder = 25;
                    }
                    
                    gameObject.SetActive(false);

                    var comp = _chip.GetComponentInChildren<Animation>();
                    _chip.animations.PlayIdleAnimation(comp, false);

                    Destroy(gameObject);
                }
            }

            yield break;
        }

        void DetectBorders()
        {
            // Skips the update when the chip or its parent slot is gone, since there is no cell to
            // look around.
            if (!_chip || !_chip.parentSlot)
                return;
            
            Slot tileSlot = _chip.parentSlot.slot;
            
            foreach (var posConf in Utils.DirMap)
            {
                var shift = posConf.Value;
                var shiftSlot = FieldAssistant.main.GetSlot(tileSlot.x + shift[0], tileSlot.y + shift[1]);
                // A side's flag is false only when the neighbour's chip has id 12 or carries a
                // Soil shell; empty or missing neighbours give true.
                if (shiftSlot != null && shiftSlot.GetChip() != null)
                    _tile.Env[posConf.Key] = shiftSlot.GetChip().id != 12 &&
                                             (shiftSlot.GetChip().shell == null ||
                                              !(shiftSlot.GetChip().shell is Soil));
                else
                    _tile.Env[posConf.Key] = true;
            }
            _tile.UpdateState();
        }
    }
}
