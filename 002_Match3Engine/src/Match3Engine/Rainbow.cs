/*
 * Runs a rainbow powerup chip. Once activated, it picks a target colour and locks every eligible
 * chip of that colour. It then fires staggered lightning at each one while a spin-and-shrink tween
 * plays. Finally it calls CollapseChipsToBomb at every target and destroys itself. Activation
 * comes through DestroyChipFunction, which takes the colour of the chip in the previous slot, or
 * through SpawnBombsToChips, which takes the rarest swappable colour on the field; both lead to
 * near-identical coroutines. The matching flag and SessionAssistant's animate counter stay raised
 * for the whole run, and the coroutines wait on _isKillAnimComplete, which only the tween's
 * completion callback sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.InputModule.Handlers;
using Match3Engine.Core.EventSystem;
using Match3Engine.ObjectPool;
using Match3Engine.Abilities;
using DG.Tweening;

namespace Match3Engine
{
    public class Rainbow : ChipBehaviour, IInputHandler, IDestroyHandler
    {
        /// <summary>
        /// Filled from the first child SpriteRenderer in Awake when left unassigned.
        /// </summary>
        public SpriteRenderer Sr;
        public Sprite[] sprites;
        
        [Header("Processing animation parameters")]
        public AnimationCurve rainbowGrowCurve;
        public float growDuration;
        public float killDuration;
        /// <summary>
        /// Recomputed at the start of every DoRainbowProcessAnimation call before it is read, so an
        /// assigned value has no effect there.
        /// </summary>
        public float durationСoefficient;
        public Vector3 scaleValueMax;
        public Vector3 scaleValueMin;
        
        /// <summary>
        /// Passed to CollectEnergy when a run finishes. coinsValue is also granted once in Start,
        /// so a rainbow that fires pays coins twice.
        /// </summary>
        public int energyValue = 2;
        public int coinsValue = 1;
        
        /// <summary>
        /// Pause between successive lightning bolts. It also sets the animation length hint of slot
        /// count times this delay, e.g. 7 slots at 0.1 give 0.7.
        /// </summary>
        public float LightningBornDelay = 0.1f;
        public float LightningLifeTime = 1f;
        public Color LightningColor = Color.white;
        
        /// <summary>
        /// Set only by the process tween's completion callback; the coroutines block on it and then
        /// clear it.
        /// </summary>
        private bool _isKillAnimComplete;
        
        /// <summary>
        /// Mirrors its value onto the chip and keeps SessionAssistant.matching balanced. The
        /// counter changes only when the value actually flips, so repeated true or false
        /// assignments, including the one in OnDestroy, never count twice.
        /// </summary>
        bool matching
        {
            get	{return _matching;}
            set
            {
                if (value == _matching)
                {
                    return;
                }
                _matching = value;
                _chip.matching = _matching;
                if (_matching)
                {
                    MonoSingleton<SessionAssistant>.Instance.matching++;
                }
                else
                {
                    MonoSingleton<SessionAssistant>.Instance.matching--;
                }
            }
        }
        
        Chip _chip;
        /// <summary>
        /// Radius passed to CollapseChipsToBomb. Only SpawnBombsToChips sets it, so the
        /// ActivateForChips path uses zero unless an earlier call stored something else.
        /// </summary>
        int _bombIndex;
        /// <summary>
        /// Chip id being targeted. Here 10 stands for the type that ActivateForBombMatch counts in
        /// bucket 6.
        /// </summary>
        int _actId;
        /// <summary>
        /// EventCount at creation. Both entry points refuse to fire while the count is unchanged,
        /// so the rainbow cannot trigger in the event that spawned it.
        /// </summary>
        int _birth;
        bool _matching;
        Sequence _rainbowProcessAnim;
        
        void Awake()
        {
            if (!Sr )
            {
                Sr = GetComponentInChildren<SpriteRenderer>();
            }
            
            // Match and replace locks go on at creation; the destroy lock is added later, in
            // Start.
            _chip = GetComponent<Chip>();
            _chip.LockMatch = true;
            _chip.LockReplace = true;
            _chip.powerup = Chip.PowerupType.Rainbow;
            
            _birth = MonoSingleton<SessionAssistant>.Instance.EventCount;
            
            AudioAssistant.Shot("CreateBomb");
            
            FieldAssistant.main.CacheItem(this);
        }
        
        void OnDestroy()
        {
            // Undoes any matching increment left by a run that never reached its end, since the
            // setter only decrements when the flag was true.
            matching = false;
            
            FieldAssistant.main.RemoveCachedItem(this);
            
            _rainbowProcessAnim.Kill();
        }
        
        void Start()
        {
            // DestroyChipFunction refuses to activate while this lock is set.
            _chip.LockDestroy = true;
            MonoSingleton<SessionAssistant>.Instance.logic.CollectCoins(coinsValue);
        }
        
        public override Chip GetChip() 
        {
            return _chip;
        }
        
        //- Destroy chips 4 powerup
        public void DestroyChipFunction(bool destroyOption = false, bool notify = true)
        {
            // Activates only when the destroy lock is off, the rainbow was not born in this event,
            // and its previous slot holds a chip with no bonus; that chip's id becomes the target.
            // Otherwise the destroing flag is cleared.
            if (!_chip.LockDestroy && _birth != MonoSingleton<SessionAssistant>.Instance.EventCount && _chip.prevSlot && _chip.prevSlot.slot && 
                _chip.prevSlot.GetChip() && _chip.prevSlot.GetChip().bonus == Chip.BonusType.None)
            {
                ActivateForChips(_chip.prevSlot.GetChip().id);
            }
            else
                _chip.destroing = false;
        }
        
        public void SpawnBombsToChips(int bombRadius)
        {
            // Same birth and previous-slot checks as DestroyChipFunction, without the destroy-lock
            // or bonus tests. The radius is clamped to zero or more, e.g. -2 becomes 0.
            if (_birth != MonoSingleton<SessionAssistant>.Instance.EventCount && _chip.prevSlot && _chip.prevSlot.slot && _chip.prevSlot.GetChip())
            {
                _bombIndex = Mathf.Max(0, bombRadius);
                ActivateForBombMatch();
            }
            else
                _chip.destroing = false;
        }
        
        /// <summary>
        /// Returns true when a chip may be targeted. Positive ids pass only if they match none of
        /// the three goal colours, e.g. id 3 fails when goal1.colorId is 3. Other ids fail only
        /// when they equal a goal colour whose count is still above zero.
        /// </summary>
        bool CheckChipGoalId(int chipId)
        {
            if (chipId > 0)
                return chipId != FieldAssistant.main.fieldData.goal1.colorId &&
                        chipId != FieldAssistant.main.fieldData.goal2.colorId &&
                            chipId != FieldAssistant.main.fieldData.goal3.colorId;
            
            bool result = (chipId == FieldAssistant.main.fieldData.goal1.colorId) && (FieldAssistant.main.fieldData.goal1.count > 0)
                || (chipId == FieldAssistant.main.fieldData.goal2.colorId) && (FieldAssistant.main.fieldData.goal2.count > 0)
                    || (chipId == FieldAssistant.main.fieldData.goal3.colorId) && (FieldAssistant.main.fieldData.goal3.count > 0);
            
            return !result;
        }
        
        void ActivateForBombMatch()
        {
            // Snapshot of the field, so the coroutine works on a fixed array even if allChips
            // changes while it runs.
            Chip[] allChips = FieldAssistant.main.allChips.ToArray();
            
            // Ids 0 to 5 get their own buckets and id 10 goes in bucket 6, giving seven buckets in
            // all.
            int anyTypeId = 6;
            int[] chipCount = new int[7];
            List<int> sortCount = new List<int>();
            
            foreach (Chip chip in allChips)
            {
                if (CheckChipGoalId(chip.id))
                {
                    // Only chips that can swap and sit in a swappable slot are counted.
                    if (chip.id < anyTypeId && !chip.LockSwap && chip.parentSlot && chip.parentSlot.slot && !chip.parentSlot.slot.LockSwap)
                    {
                        chipCount[chip.id]++;
                    }
                    else if (chip.id == 10 && !chip.LockSwap && chip.parentSlot && chip.parentSlot.slot && !chip.parentSlot.slot.LockSwap)
                    {
                        chipCount[anyTypeId]++;
                    }
                }
            }
            
            // Ascending copy of the counts, used to find the smallest non-zero count.
            sortCount.AddRange(chipCount);
            sortCount.Sort();

            // Picks the rarest colour present. For example, counts {0,4,2,0,2,5,3} sort to
            // {0,0,2,2,3,4,5}; the first non-zero value is 2, and the lowest bucket holding 2 is
            // index 2, so _actId becomes 2. If every count is zero, _actId keeps its previous
            // value.
            for (int i = 0; i < sortCount.Count; i++)
            {
                if (sortCount[i] > 0)
                {
                    for (int j = 0; j < chipCount.Length; j++)
                    {
                        if (chipCount[j] == sortCount[i])
                        {
                            _actId = j;
                            break;
                        }
                    }
                    break;
                }
            }

            // Bucket 6 is translated back to chip id 10 before targeting.
            _actId = _actId != anyTypeId ? _actId : 10;
            _chip.destroing = true;
            // Passes the whole snapshot; the coroutine filters it by _actId itself.
            StartCoroutine(ActivateForChipsBombRoutine(allChips));
        }
        
        //- Activate bomb to those chips...
        public void ActivateForChips(int id)
        {
            _actId = id;
            _chip.destroing = true;
            StartCoroutine(ActivateForChipsRoutine());
        }
        
        //- Activate bombs for powerup match
        IEnumerator ActivateForChipsBombRoutine(Chip[] targetChips)
        {
            // Disables the chip's Animation component and resets the art scale to one before the
            // tween drives scale and rotation.
            GetComponent<Animation>().enabled = false;
            _chip.collapseToPowerup = true;
            _chip.artRoot.transform.localScale = Vector3.one;
            // animate and matching stay raised until the routine ends. Every exit path lowers
            // animate, and matching is lowered either at the end or by OnDestroy.
            MonoSingleton<SessionAssistant>.Instance.animate++;
            matching = true;
            
            // Without a parent slot there is no origin to aim from, so the rainbow is destroyed at
            // once and animate is balanced.
            if(_chip.parentSlot == null)
            {
                Destroy(gameObject);
                MonoSingleton<SessionAssistant>.Instance.animate--;
                yield break;
            }
            
            Slot s = _chip.parentSlot.slot;
            // Detaches the rainbow from its slot. The slot and its coordinates are kept as the
            // origin for sorting and for ProcessMatchNear at the end.
            _chip.ParentRemove();
            int sx = s.x;
            int sy = s.y;
            
            WaitForSeconds wait_sound = new WaitForSeconds(0.3f);
            WaitForSeconds wait_born = new WaitForSeconds(LightningBornDelay);
            
            // Maps each target chip to its LockMatch value before this run set it to true; the
            // dictionary keeps one entry per chip.
            Dictionary<Chip, bool> matchChips = new Dictionary<Chip, bool>();
            List<Slot> slotList = new List<Slot>();
            
            List<ManualPushParticleEffect> defeatList = new List<ManualPushParticleEffect>();
            // Clip each struck chip was playing, or null if none, so it can be resumed after
            // RainbowDefeat.
            Dictionary<Chip, string> prevAnims = new Dictionary<Chip, string>();
            
            for (int i = 0; i < targetChips.Length; i++)
            {
                // Entries that compare equal to null, such as chips destroyed since the snapshot
                // was taken, are skipped.
                if (targetChips[i] == null)
                {
                    continue;
                }

                // Eligible targets have the chosen id and no ice or lock ability. They must also
                // sit in a slot that is not waiting for a chip and has no block, honey, block
                // ability, colour mask or carton box.
                if (targetChips[i].id == _actId && targetChips[i].GetAbility<IceAbility>() == null && targetChips[i].GetAbility<LockAbility>() == null 
                    && targetChips[i].parentSlot && targetChips[i].parentSlot.slot && !targetChips[i].parentSlot.slot.waitChip 
                    && !targetChips[i].parentSlot.slot.GetBlock() && !targetChips[i].parentSlot.slot.GetAbility<HoneyAbility>() 
                    && !targetChips[i].parentSlot.slot.GetAbility<BlockAbility>() && !targetChips[i].parentSlot.slot.GetAbility<ColorMaskAbility>() && !targetChips[i].parentSlot.slot.GetAbility<CartonBoxAbility>())
                {
                    slotList.Add(targetChips[i].parentSlot.slot);
                    
                    if (!matchChips.ContainsKey(targetChips[i]))
                    {
                        matchChips.Add(targetChips[i], targetChips[i].LockMatch);
                    }
                    else
                    {
                        matchChips[targetChips[i]] = targetChips[i].LockMatch;
                    }
                    
                    // Targets are locked against matching while the sequence runs.
                    targetChips[i].LockMatch = true;
                }
            }
            
            //- Sorting target slots
            slotList.Sort(delegate(Slot a, Slot b)
            {
                //- Nuances of comparator's argument mixing for sorting in descending order
                return (int)(Vector2.Angle(  Vector2.up, new Vector2(b.x - sx, b.y - sy) ) - Vector2.Angle(  Vector2.up, new Vector2(a.x - sx, a.y - sy) ));
            });
            
            //- this cild bomb replace
            _chip.prevSlot.SetChip(FieldAssistant.main.GetNewEmptyChip(_chip.prevSlot.slot.x, _chip.prevSlot.slot.y, new Vector3(0f, 2f, 0f)));
            // The sort above orders targets by descending angle from straight up around the
            // origin, truncated to whole degrees. For example, from origin (3,3), slot (3,0) at
            // 180° comes before (5,3) at 90°, which comes before (3,5) at 0°. The previous slot,
            // now holding a fresh chip, is appended after sorting, so it is always struck last.
            slotList.Add(_chip.prevSlot.slot);
            // A plain Add is enough because the fresh chip cannot already be a key.
            matchChips.Add(_chip.prevSlot.slot.GetChip(), _chip.prevSlot.slot.GetChip().LockMatch);
            
            //- ChipDefeatEffect control rules
            _chip.artRootComponent.SetLayer("Particles");
            // Moves the art to the Particles layer at order 2 for the defeat effects.
            _chip.artRootComponent.SetOrderLayer(2);
            
            //- Rainbow effect member
            ContentAssistant.main.GetItem("Rainbow_Crush", transform.position);
            
            // Animation length scales with the number of targets; DoRainbowProcessAnimation clamps
            // it.
            DoRainbowProcessAnimation(slotList.Count * LightningBornDelay);
            
            // One bolt per slot, spaced LightningBornDelay apart, so 7 slots at 0.1 take about 0.7
            // seconds.
            for (int i = 0; i < slotList.Count; i++)
            {
                //- Rainbow effect parts
                ManualPushParticleEffect defeatEffect = MonoSingleton<SessionAssistant>.Instance.Pool.Pop<ManualPushParticleEffect>("ChipDefeatEffect",
                                                            new ManualPushParticleEffect.Memento{position = slotList[i].transform.position, rotation = Quaternion.identity});
                defeatList.Add(defeatEffect);
                
                // A slot may have no chip by now; then no clip is saved or played.
                Animation anim = slotList[i].GetChip() ? slotList[i].GetChip().GetComponent<Animation>() : null;
                
                if (anim)
                {
                    // A chip reached more than once keeps only its latest clip name.
                    if (!prevAnims.ContainsKey(slotList[i].GetChip()))
                        prevAnims.Add(slotList[i].GetChip(), anim.isPlaying ? Utils.GetCurrAnimationName(anim) : null);
                    else
                        prevAnims[slotList[i].GetChip()] = anim.isPlaying ? Utils.GetCurrAnimationName(anim) : null;
                    
                    anim.Play("RainbowDefeat");
                }
                
                AudioAssistant.Shot("TileCharge");

                //- Rainbow effect lighting parts
                SmoothLightning.Create(transform, slotList[i].transform, true);
                yield return wait_born;
            }
            
            //- Energy & coins procces
            MonoSingleton<SessionAssistant>.Instance.logic.CollectEnergy(energyValue, coinsValue, transform);
            
            //- Ruby procces
            if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect((int)ItemType.RUBY))
            {
                // The ruby is collected only when the level currently asks for that item.
                var data = new CollectItemData
                {
                    id = (int)ItemType.RUBY,
                    bornPos = transform.position,
                    item = transform,
                    simple = true
                };
                MonoSingleton<SessionAssistant>.Instance.logic.Collect(data);
            }
            
            yield return wait_sound;
            
            AudioAssistant.Shot("RainbowCrush");
            
            // Blocks until the grow-and-shrink tween completes. The flag is cleared right after so
            // that a later run waits again.
            yield return new WaitUntil(() => _isKillAnimComplete);
            
            _isKillAnimComplete = false;

            //- Rainbow effect member release
            ContentAssistant.main.GetItem("Rainbow_CrushOut", transform.position);
            
            slotList.Add(s);
            
            // Chip keys compare equal to null once destroyed, so chips removed during the wait are
            // skipped.
            foreach (var chipUnit in matchChips)
            {
                if (chipUnit.Key != null)
                {
                    MonoSingleton<AnimationAssistant>.Instance.CollapseChipsToBomb(_bombIndex, chipUnit.Key.parentSlot.slot.x, chipUnit.Key.parentSlot.slot.y, null, null, true);
                }
            }
            
            foreach (KeyValuePair<Chip, string> anims in prevAnims)
            {
                // Chips that survive and are not being destroyed get their earlier clip back, or
                // are stopped if they had none.
                if (anims.Key && !anims.Key.IsDestroing)
                {
                    if (string.IsNullOrEmpty(anims.Value))
                    {
                        anims.Key.GetComponent<Animation>().Stop();
                    }
                    else
                    {
                        anims.Key.GetComponent<Animation>().Play(anims.Value);
                    }
                }
            }
            
            // Lowered before destruction, which leaves OnDestroy's matching = false with nothing
            // to undo.
            matching = false;
            MonoSingleton<SessionAssistant>.Instance.animate--;
            
            //- Shells damage procces
            s.ProcessMatchNear(_chip.id);
            
            // The rainbow is destroyed only after its origin slot has processed the nearby hit
            // with the rainbow's id.
            Destroy(gameObject);
        }
        
        //- Activate bombs for powerup collapse
        IEnumerator ActivateForChipsRoutine()
        {
            // Same sequence as ActivateForChipsBombRoutine, but the candidates come from
            // GetChipsByGoalId for the id chosen in ActivateForChips.
            Chip[] targetChips = FieldAssistant.main.GetChipsByGoalId(_actId);
            
            GetComponent<Animation>().enabled = false;
            _chip.collapseToPowerup = true;
            _chip.artRoot.transform.localScale = Vector3.one;
            MonoSingleton<SessionAssistant>.Instance.animate++;
            matching = true;
            
            if(_chip.parentSlot == null)
            {
                Destroy(gameObject);
                MonoSingleton<SessionAssistant>.Instance.animate--;
                yield break;
            }
            
            Slot s = _chip.parentSlot.slot;
            _chip.ParentRemove();
            int sx = s.x;
            int sy = s.y;
            
            WaitForSeconds wait_sound = new WaitForSeconds(0.3f);
            WaitForSeconds wait_born = new WaitForSeconds(LightningBornDelay);
            
            Dictionary<Chip, bool> matchChips = new Dictionary<Chip, bool>();
            List<Slot> slotList = new List<Slot>();
            
            List<ManualPushParticleEffect> defeatList = new List<ManualPushParticleEffect>();
            Dictionary<Chip, string> prevAnims = new Dictionary<Chip, string>();
            
            for (int i = 0; i < targetChips.Length; i++)
            {
                // Same eligibility filter as the bomb variant: the chosen id, no ice or lock, and
                // a free, unblocked slot.
                if( targetChips[i].id == _actId && targetChips[i].GetAbility<IceAbility>() == null && targetChips[i].GetAbility<LockAbility>() == null 
                    && targetChips[i].parentSlot && targetChips[i].parentSlot.slot && !targetChips[i].parentSlot.slot.waitChip
                    && !targetChips[i].parentSlot.slot.GetBlock() && !targetChips[i].parentSlot.slot.GetAbility<HoneyAbility>()
                    && !targetChips[i].parentSlot.slot.GetAbility<BlockAbility>() && !targetChips[i].parentSlot.slot.GetAbility<ColorMaskAbility>() && !targetChips[i].parentSlot.slot.GetAbility<CartonBoxAbility>())
                {
                    slotList.Add(targetChips[i].parentSlot.slot);
                    
                    if (!matchChips.ContainsKey(targetChips[i]))
                    {
                        matchChips.Add(targetChips[i], targetChips[i].LockMatch);
                    }
                    else
                    {
                        matchChips[targetChips[i]] = targetChips[i].LockMatch;
                    }
                    
                    targetChips[i].LockMatch = true;
                }
            }
            
            //- Sorting target slots
            slotList.Sort(delegate(Slot a, Slot b)
            {
                //- Nuances of comparator's argument mixing for sorting in descending order
                return (int)(Vector2.Angle(  Vector2.up, new Vector2(b.x - sx, b.y - sy) ) - Vector2.Angle(  Vector2.up, new Vector2(a.x - sx, a.y - sy) ));
            });
            
            //- this cild bomb replace
            _chip.prevSlot.SetChip(FieldAssistant.main.GetNewEmptyChip(_chip.prevSlot.slot.x, _chip.prevSlot.slot.y, new Vector3(0f, 2f, 0f)));
            // Appended after the angle sort, so the previous slot is struck last here too.
            slotList.Add(_chip.prevSlot.slot);
            matchChips.Add(_chip.prevSlot.slot.GetChip(), _chip.prevSlot.slot.GetChip().LockMatch);
            
            //- ChipDefeatEffect control rules
            _chip.artRootComponent.SetLayer("Particles");
            _chip.artRootComponent.SetOrderLayer(2);
            
            //- Rainbow effect member
            ContentAssistant.main.GetItem("Rainbow_Crush", transform.position);
            
            // Length hint is slot count times LightningBornDelay, clamped inside the animation
            // method.
            DoRainbowProcessAnimation(slotList.Count * LightningBornDelay);
            
            for (int i = 0; i < slotList.Count; i++)
            {
                //- Rainbow effect parts
                ManualPushParticleEffect defeatEffect = MonoSingleton<SessionAssistant>.Instance.Pool.Pop<ManualPushParticleEffect>("ChipDefeatEffect",
                                                            new ManualPushParticleEffect.Memento{position = slotList[i].transform.position, rotation = Quaternion.identity});
                defeatList.Add(defeatEffect);
                
                Animation anim = slotList[i].GetChip() ? slotList[i].GetChip().GetComponent<Animation>() : null;
                
                if (anim)
                {
                    if (!prevAnims.ContainsKey(slotList[i].GetChip()))
                        prevAnims.Add(slotList[i].GetChip(), anim.isPlaying ? Utils.GetCurrAnimationName(anim) : null);
                    else
                        prevAnims[slotList[i].GetChip()] = anim.isPlaying ? Utils.GetCurrAnimationName(anim) : null;
                    
                    anim.Play("RainbowDefeat");
                }
                
                AudioAssistant.Shot("TileCharge");

                //- Rainbow effect lighting parts
                SmoothLightning.Create(transform, slotList[i].transform, true);
                yield return wait_born;
            }
            
            //- Energy & coins procces
            MonoSingleton<SessionAssistant>.Instance.logic.CollectEnergy(energyValue, coinsValue, transform);
            
            //- Ruby procces
            if (MonoSingleton<SessionAssistant>.Instance.logic.IsItemToCollect((int)ItemType.RUBY))
            {
                var data = new CollectItemData
                {
                    id = (int)ItemType.RUBY,
                    bornPos = transform.position,
                    item = transform,
                    simple = true
                };
                MonoSingleton<SessionAssistant>.Instance.logic.Collect(data);
            }
            
            yield return wait_sound;
            
            AudioAssistant.Shot("RainbowCrush");
            
            // Both routines share _isKillAnimComplete, so the flag is reset here for the next run.
            yield return new WaitUntil(() => _isKillAnimComplete);
            
            _isKillAnimComplete = false;

            //- Rainbow effect member release
            ContentAssistant.main.GetItem("Rainbow_CrushOut", transform.position);
            
            slotList.Add(s);
            
            foreach (var chipUnit in matchChips)
            {
                if (chipUnit.Key != null)
                {
                    // _bombIndex here is whatever SpawnBombsToChips last stored.
                    MonoSingleton<AnimationAssistant>.Instance.CollapseChipsToBomb(_bombIndex, chipUnit.Key.parentSlot.slot.x, chipUnit.Key.parentSlot.slot.y, null, null, true);
                }
            }
            
            foreach (KeyValuePair<Chip, string> anims in prevAnims)
            {
                if (anims.Key && !anims.Key.IsDestroing)
                {
                    if( string.IsNullOrEmpty(anims.Value) )
                    {
                        anims.Key.GetComponent<Animation>().Stop();
                    }
                    else
                    {
                        anims.Key.GetComponent<Animation>().Play(anims.Value);
                    }
                }
            }

            
            matching = false;
            MonoSingleton<SessionAssistant>.Instance.animate--;
            
            //- Shells damage procces
            s.ProcessMatchNear(_chip.id);
            
            Destroy(gameObject);
        }

        /// <summary>
        /// Builds a two-stage tween: spin and grow together, then shrink. The hint is clamped to
        /// 0.5–1 and scales both the rotation and the grow time. A hint of 0.7 gives 1512° over 0.7
        /// × growDuration, while 0.3 is raised to 0.5 for 1080°.
        /// </summary>
        private void DoRainbowProcessAnimation(float durationOption)
        {
            _rainbowProcessAnim = DOTween.Sequence();

            durationСoefficient = Mathf.Clamp(durationOption, 0.5f, 1f);

            Vector3 rotateValue = new Vector3(0, 0, 2160 * durationСoefficient);
            
            // FastBeyond360 lets the rotation pass full turns instead of taking the shortest path,
            // giving six turns at coefficient 1. The curve eases only the rotation.
            _rainbowProcessAnim.Append(transform
                .DOLocalRotate(rotateValue, growDuration * durationСoefficient, RotateMode.FastBeyond360)
                .SetEase(rainbowGrowCurve));
            
            // Join runs the scale-up alongside the rotation rather than after it.
            _rainbowProcessAnim.Join(transform.DOScale(scaleValueMax, growDuration * durationСoefficient));
            
            // The shrink stage uses killDuration unscaled by the coefficient.
            _rainbowProcessAnim.Append(transform.DOScale(scaleValueMin, killDuration).SetEase(Ease.InBack));
            
            // Forces scale to zero, raises the flag the coroutines wait on, and kills the
            // sequence.
            _rainbowProcessAnim.OnComplete(() =>
            {
                transform.localScale = Vector3.zero;
                _isKillAnimComplete = true;
                
                _rainbowProcessAnim.Kill();
            });
            
            _rainbowProcessAnim.Play();
        }

        /// <summary>
        /// Fades the lightning only if its object still exists.
        /// </summary>
        private void FadeLightning(SmoothLightning lightning)
        {
            if ( lightning)
            {
                lightning.Fade();
            }
        }
        
        public void OnPointerDown(IHandlerVisitor visitor) { }

        public void OnPointerUp(IHandlerVisitor visitor) { }

        /// <summary>
        /// Only clicks are forwarded to the input visitor; the other pointer events do nothing.
        /// </summary>
        public void OnPointerClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
        }

        public void OnPointerSwap(IHandlerVisitor visitor, Side swapSide) { }

        public void OnPointerMove(IHandlerVisitor visitor, Vector3 position) { }
    }
}
