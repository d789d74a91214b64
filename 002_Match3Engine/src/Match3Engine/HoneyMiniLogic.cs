/*
 * Grows honey onto a neighbouring cell after a move, unless honey was destroyed since the last
 * growth. Initialize registers with the EventManager so OnHoneyDestroy can count destroyed honey,
 * subscribes SpawnHoney to the move-count change event, and caches the field's HoneyAbility items.
 * When the level data carries a yogurt count above zero and the session logic is a
 * CollectLevelLogic, it also adds collection task 16, whose need starts at the initial honey
 * count. Each MainRoutine run either adds one honey ability to a random qualifying neighbour slot
 * and, in that mode, raises the task's need by one, or clears the destroyed counter. The
 * processing and animate counters are held while a run is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Match3Engine.Abilities;
using Match3Engine.Abilities.Extension;
using Match3Engine.ObjectPool;
using UnityEngine.UI;
using Match3Engine.Core.EventSystem;

namespace Match3Engine
{
    public class HoneyMiniLogic : LevelMiniLogic, IHoneyEventHandler
    {        
        private bool _plague;

        private string prefabName = "HoneyAbility";

        private int _honeyDestoyed;
        /// <summary>
        /// Counts the MainRoutine runs currently in progress; used with ROUTINE_CALL_LIMIT to
        /// decide which run clears the destroyed counter.
        /// </summary>
        private int _processRoutineCalls; 
        private const int ROUTINE_CALL_LIMIT = 2;

        private CollectLevelLogic _collectLogic;

        private List<Slot> _avalableHoneyMoveSlots = new List<Slot>();
        private List<MonoBehaviour> _cachedHoneyList;

        public HoneyMiniLogic()
        {
            
        }

        public override void Initialize(Match3Level.FieldData fd)
        {
            base.Initialize(fd);

            EventManager.AddHandler(this);

            SessionAssistant.Instance.OnMovesCountWasChanged += SpawnHoney;
            _complete = true;

            _honeyDestoyed = 0;
            if (FieldAssistant.main.HasCachedItems(typeof(HoneyAbility)))
            {
                _cachedHoneyList = FieldAssistant.main.GetCachedItems(typeof(HoneyAbility));

                _plague = fd.yogurt != null && 0 < fd.yogurt.count;
                if (_plague)
                {
                    _collectLogic = SessionAssistant.Instance.logic as CollectLevelLogic;
                    if (_collectLogic != null)
                    {
                        _collectLogic.AddTask(new PanelCollectingTask(16, _cachedHoneyList.Count));
                    }
                }
            }
        }

        public override void ResetAll()
        {
            base.ResetAll();
            _honeyDestoyed = 0;
            EventManager.RemoveHandler(this);

            if (SessionAssistant.HasInstance)
            {
                SessionAssistant.Instance.OnMovesCountWasChanged -= SpawnHoney;
            }
           
        }

        public void OnHoneyDestroy(HoneyAbility target)
        {
            this._honeyDestoyed++;
        }

        protected override IEnumerator MainRoutine()
        {
            _processRoutineCalls++;

            SessionAssistant.Instance.processing++;

            yield return Utils.WaitFor(SessionAssistant.Instance.CanIWait, 0.1f);
            SessionAssistant.Instance.animate++;
            yield return new WaitForSeconds(0.2f);
            // Honey grows only on a move where none was destroyed; otherwise this run skips
            // growth.
            if (_honeyDestoyed <= 0)
            {
                this._avalableHoneyMoveSlots.Clear();
                foreach (HoneyAbility honeyAbility in this._cachedHoneyList)
                {
                    // Candidates are the four straight neighbours of every cached honey; a slot
                    // next to two honey cells is added twice, which doubles its chance of being
                    // picked.
                    foreach (var side in Utils.straightSides)
                    {
                        Slot pSlot = FieldAssistant.main.GetSlot(honeyAbility.X, honeyAbility.Y);
                        if (pSlot[side] != null && pSlot[side].GetAbility<HoneyAbility>() == null
                            && pSlot[side].GetChip() != null
                            && !(pSlot[side].GetChip() is Panther) 
                            && !(pSlot[side].GetChip() is Lawnmower)
                            && pSlot[side].GetTransporter() == null
                            && pSlot[side].GetAbility<LitchiAbility>() == null
                            && pSlot[side].GetAbility<MultiSlotAbility>() == null
                            && pSlot[side].GetAbility<MultiSlotPart>() == null
                            )
                        {
                            // Slots that are waiting for a chip are left out.
                            if (pSlot[side].waitChip) continue;
                            _avalableHoneyMoveSlots.Add(pSlot[side]);
                        }
                    }
                }

                if (0 < this._avalableHoneyMoveSlots.Count)
                {
                    Slot targetSlot = this._avalableHoneyMoveSlots[UnityEngine.Random.Range(0, this._avalableHoneyMoveSlots.Count)];
                    HoneyAbility obj = ContentAssistant.main.GetItem<HoneyAbility>(prefabName);
                    SessionAssistant.Instance.Pool.Pop("Brith_cream", new AutoPushParticleEffect.Memento() { position = targetSlot.transform.position, rotation = Quaternion.identity });

                    obj.Initialize();
                    targetSlot.AddAbility(obj);
                    targetSlot.UpdateNearHoney();

                    if (_plague)
                    {
                        _collectLogic = SessionAssistant.Instance.logic as CollectLevelLogic;
                        if (_collectLogic != null)
                        {
                            CollectingTask collTask = _collectLogic.GetTask(16);
                            if (collTask != null)
                            {
                                collTask.Need += 1;
                            }
                        }
                    }
                }
            }
            else 
            {
                // With two overlapping runs the counter is 2 when the first run reaches this
                // check, so only the last run still active (counter 1) clears the destroyed count.
                if (_processRoutineCalls < ROUTINE_CALL_LIMIT)
                {
                    this._honeyDestoyed = 0;
                }
            }

            _processRoutineCalls--;

            SessionAssistant.Instance.processing--;
            SessionAssistant.Instance.animate--;
        }

        /// <summary>
        /// Both move arguments are ignored, so any change of the move count triggers a run as long
        /// as honey exists.
        /// </summary>
        private void SpawnHoney(int arg1, int arg2)
        {
            if (_cachedHoneyList != null && 0 < _cachedHoneyList.Count)
            {
                StartCoroutine(MainRoutine());
            }           
        }

        private void OnDestroy()
        {
            if (SessionAssistant.HasInstance)
            {
                SessionAssistant.Instance.OnMovesCountWasChanged -= SpawnHoney;
            }
        }
    }
}
