/*
 * Paired portals that move chips from an input slot to the connected output slot. An input portal,
 * with a negative id, runs a loop that waits until gravity may run. It then checks that its chip
 * is idle, that the chip and both slots are free for gravity, and that the exit slot is empty. If
 * so it teleports: both slots are locked, the chip gets a FullLockAbility and plays a hide
 * animation, it is placed in the connected slot, plays a born animation, and is unlocked. Output
 * portals are only rotated.
 */
using System.Collections;
using System.Collections.Generic;
using Match3Engine.Abilities;
using UnityEngine;

namespace Match3Engine
{
    public class Portal : Immovable
    {
        public Slot slot;

        public Sprite[] sprites;

        public bool isInput = false;

        public Portal Connected;

        /// <summary>
        /// Re-read from the slot on every access, so the checks always see the current chip.
        /// </summary>
        private Chip _chip => GetChip();
        bool _workDone;
        /// <summary>
        /// One instance is reused on every loop pass; it waits while SessionAssistant.CanIGravity
        /// returns false.
        /// </summary>
        WaitWhile _waitGravity = new WaitWhile(() => false == SessionAssistant.Instance.CanIGravity());
        
        const float _defaultTeleportTime = .2f;
        /// <summary>
        /// Maps each locked chip to the ability instance added to it, so UnlockChip removes exactly
        /// that instance. It is created only on input portals.
        /// </summary>
        Dictionary<Chip, FullLockAbility> _workChipDef;

        public override void Initialize()
        {
            if (id < 0)
            {
                isInput = true;
                _workChipDef = new Dictionary<Chip, FullLockAbility>();
                StartCoroutine(MainRoutine());
            }
            else
            {
                transform.Rotate(Vector3.forward*180f);
            }
        }

        public override Chip GetChip()
        {
            return slot.GetChip();
        }

        void Awake()
        {
            _workDone = false;
        }

        private void OnDestroy()
        {
            // Ends the MainRoutine loop after its next wait.
            _workDone = true;
            _workChipDef = null;
        }

        IEnumerator MainRoutine()
        {
            while (false == _workDone) {
                yield return _waitGravity;
                if (_chip != null 
                    && false == _chip.IsDestroing
                    && false == _chip.collapseToPowerup
                    && false == _chip.move
                    && ChipGravityUnlocked(_chip)
                    && SlotGravityUnlocked(slot)
                    && Connected._chip == null
                    && SlotGravityUnlocked(Connected.slot))
                {
                    yield return TeleportChip();
                }
            }
        }

        IEnumerator TeleportChip()
        {
            // 1 лочим слоты чтобы ничего не влетело сюда и не создало рекурсию ллоха
            slot.locked = true;
            Connected.slot.locked = true;
            
            var chip = GetChip();
            // 2 лочим тушку
            LockChip(chip);
            
            // 3 запускаем внутренний анимки
            var hideDelay = chip.animController.PlayAnimation("ChipHide", true, 3f);
            
            yield return new WaitForSeconds(hideDelay);
            // 4 перемещаем тушку 
            chip.transform.position = Connected.slot.transform.position;
            // The chip is registered in the connected slot only after the hide animation has
            // finished.
            Connected.slot.SetChip(chip);

            var showDelay = chip.animController.PlayAnimation("ChipBorn", false, 3f);
            yield return new WaitForSeconds(showDelay);
            
            chip.animations.PlayIdleAnimation(chip.animController, true);
            
            // 5 разлокаем
            UnlockChip(chip);
            
            Connected.slot.locked = false;
            slot.locked = false;
        }

        // Из за полноэкранных блокать через блок не вариант
        // Я могу блокать кого то стабильно вот так.
        // ОБязательно возвращать после использования
        // Чтобы пересчитывало мувы нормально
        private void LockChip(Chip chip)
        {
            FullLockAbility ability = ContentAssistant.main.GetItem<FullLockAbility>("FullLockAbility");
            chip.AddAbility(ability, true);
            // Dictionary.Add throws if the same chip is already present, so a chip can be locked
            // here only once at a time.
            _workChipDef.Add(chip, ability);
        }
        private void UnlockChip(Chip chip)
        {
            FullLockAbility removeAbility = _workChipDef[chip];
            _workChipDef.Remove(chip);
            chip.RemoveAbility(removeAbility);
            Destroy(removeAbility.gameObject);
        }

        private bool SlotGravityUnlocked(Slot checkedSlot)
        {
            // A slot passes only when it is unlocked, gravity-enabled and not gravity-locked. The
            // check runs on both the source slot and the connected slot.
            return checkedSlot.locked == false
                   && checkedSlot.gravity
                   && checkedSlot.LockGravity == false;
        }
        private bool ChipGravityUnlocked(Chip checkedChip)
        {
            return checkedChip.LockGravity == false;
        }
    }
}
