/*
 * Moves the owning Panther along a chain of slots when a chip or block is destroyed on a slot that
 * has a PantherPathAbility. A path is built from the owner's current slot and walked one slot per
 * MoveTo callback. It is rebuilt if it runs out before a PantherTargetAbility slot is reached.
 * _processing stops a second run from starting during one, and the SessionAssistant animate and
 * matching counters are raised once per run and lowered once when it ends.
 */
using System.Collections.Generic;
using Match3Engine.Abilities;
using Match3Engine.Core.EventSystem;
using Match3Engine.Utility;
using UnityEngine;
using UnityEngine.Events;

namespace Match3Engine.PantherImpl
{
    public class PantherAIContloller : MonoBehaviour, IJellyEventHandler, IBlockDestroyEventHandler
    {
        [SerializeField] private Panther _owner;
        [SerializeField] private PantherPathFinder _pathFinder;

        private bool _processing;
        private bool _initialize;
        private List<Slot> _path = new List<Slot>();

        private void Awake()
        {
            EventManager.AddHandler(this);
        }

        private void OnDestroy()
        {
            EventManager.RemoveHandler(this);
        }

        private void Update()
        {
            // Runs once, on the first frame the owner has a slot, to set the starting look
            // direction. If that slot has no path direction, dir stays zero and is passed on as
            // is.
            if (!_initialize && _owner.parentSlot.slot != null)
            {
                _initialize = !_initialize;
                Vector2 dir = Vector2.zero;

                GetLookDirection(_owner.parentSlot.slot, ref dir);
                _owner.SetLookDirection(dir);
            }
        }

        public void OnChipDestroy(Slot targetSlot)
        {
            // Events that arrive during a run, or on slots with no path ability, are ignored.
            if (!_processing && _pathFinder.PathPoint(targetSlot))
            {
                _processing = !_processing;

                _pathFinder.GetPath(_owner.parentSlot.slot, targetSlot, ref _path);

                // An empty path ends the run at once, without touching the session counters.
                if (_path.Peek() != null)
                {
                    MonoSingleton<SessionAssistant>.Instance.animate += 1;
                    MonoSingleton<SessionAssistant>.Instance.matching += 1;
                    _owner.MoveTo(_path.Dequeue(), MoveToTargetCallBack);
                }
                else
                {
                    _processing = !_processing;
                }
            }
        }

        public void OnBlockDestroy(Slot targetSlot)
        {
            OnChipDestroy(targetSlot);
        }

        /// <summary>
        /// Called after each step. Every branch either moves again or ends the run, and each ending
        /// lowers the counters and clears _processing.
        /// </summary>
        private void MoveToTargetCallBack(Slot fromSlot, Slot toSlot)
        {
            var abilityTarget = _owner.parentSlot.slot.GetAbility<PantherTargetAbility>();

            // Если дошли до свтой цели
            if (abilityTarget != null)
            {
                abilityTarget.Collect();

                // Устанавливаем направление взгляда 
                Vector2 dir = GetLookDirection(fromSlot, toSlot);
                _owner.SetLookDirection(dir);


                MonoSingleton<SessionAssistant>.Instance.animate -= 1;
                MonoSingleton<SessionAssistant>.Instance.matching -= 1;

                _processing = !_processing;
            }
            else if (_path.Peek() != null)
            {
                // Если блок не достиг цели, но путь не - закончен движемся дальше
                _owner.MoveTo(_path.Dequeue(), MoveToTargetCallBack);
            }
            else
            {
                // Если путь закончен, но блок не дошел до цели - определяем новый маршрут
                _pathFinder.GetPath(_owner.parentSlot.slot, null, ref _path);

                if (_path.Peek() != null)
                {
                    _owner.MoveTo(_path.Dequeue(), MoveToTargetCallBack);
                }
                else
                {
                    Vector2 dir = GetLookDirection(fromSlot, toSlot);
                    _owner.SetLookDirection(dir);

                    MonoSingleton<SessionAssistant>.Instance.animate -= 1;
                    MonoSingleton<SessionAssistant>.Instance.matching -= 1;

                    _processing = !_processing;
                }
            }
        }

        /// <summary>
        /// Prefers the slot's own path direction. Otherwise it uses the world-space offset from
        /// prevSlot to parentSlot, so slots at world x 1 and 2 on one row give (1, 0).
        /// </summary>
        private Vector2 GetLookDirection(Slot prevSlot, Slot parentSlot)
        {
            var dir = Vector2.zero;

            if (!GetLookDirection(parentSlot, ref dir))
            {
                dir.Set(parentSlot.transform.position.x - prevSlot.transform.position.x,
                    parentSlot.transform.position.y - prevSlot.transform.position.y);
            }
            return dir;
        }

        private bool GetLookDirection(Slot parentSlot, ref Vector2 direction)
        {
            var apStart = parentSlot.GetAbility<PantherPathAbility>();

            if (apStart != null && apStart.Direction != Side.Null)
            {
                var tempSlot = parentSlot[apStart.Direction];
                // Grid offset to the neighbour in the ability's direction; for example, slot (3,
                // 4) pointing at (3, 5) gives (0, 1).
                direction.Set(tempSlot.x - parentSlot.x, tempSlot.y - parentSlot.y);
                return true;
            }

            return false;
        }
    }
}
