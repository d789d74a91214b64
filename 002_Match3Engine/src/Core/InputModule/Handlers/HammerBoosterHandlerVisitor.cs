/*
 * Turns a tap on a board object into a hammer strike while the hammer booster is the active input
 * visitor. Most OnClick overloads find the tapped object's slot, from its parent slot or from its
 * X/Y through FieldAssistant, and pass it to the Slot overload. Rainbow, MultiSlotAbility and
 * Litchi supply their own actions or offsets. Swaps and a few objects are ignored.
 * ApplyHammerBoost checks a shared real-time cooldown and the HammeredSlot filter, then starts a
 * coroutine on the slot. That coroutine shows the hammer, waits, plays a pooled particle and runs
 * the item action. A booster is used up only when that action succeeds. Once the coroutine reaches
 * its end phase, it deselects the booster, refreshes the HUD button and restores the default
 * visitor, whatever the action returned.
 */
using System.Collections;
using System.Collections.Generic;
using Match3Engine;
using Match3Engine.Abilities;
using UnityEngine;

namespace Core.InputModule.Handlers
{
    public class HammerBoosterHandlerVisitor : IHandlerVisitor
    {
        /// <summary>
        /// Shared lazily created instance, so the cooldown map below lives across every activation
        /// of hammer mode.
        /// </summary>
        private static HammerBoosterHandlerVisitor _instance;
        /// <summary>
        /// The hammer visual plays for this long before the hit lands. Together with
        /// PostEfffectDuration it makes a cooldown of 1.4 s.
        /// </summary>
        private const float HammerEfffectDuration = 0.9f;
        private const float PostEfffectDuration = 0.5f;

        /// <summary>
        /// Maps a booster to the realtimeSinceStartup value up to which new strikes are rejected.
        /// </summary>
        private Dictionary<BoosterType, float> _coolDownList;

        /// <summary>
        /// Private so the only way to get an instance is GetInstance.
        /// </summary>
        private HammerBoosterHandlerVisitor()
        {
            _coolDownList = new Dictionary<BoosterType, float>();
        }

        public static HammerBoosterHandlerVisitor GetInstance()
        {
            // Built on the first request and reused by every later caller.
            if (_instance == null)
            {
                _instance = new HammerBoosterHandlerVisitor();
            }

            return _instance;
        }

        public void OnActivate()
        {
        }

        public void OnDeactivate()
        {
        }

        public void OnClick(Slot slot)
        {
            // Taps on empty slots do nothing: no cooldown starts and hammer mode stays on.
            if (!slot.IsEmpty)
            {
                // ProcessFirstMove is passed as the callback, so it runs only after an item action
                // that returns true.
                ApplyHammerBoost(slot, () => DefaultItemAction(slot),
                        SessionAssistant.Instance.logic.ProcessFirstMove);
            }
        }

        public void OnClick(Chip chip)
        {
            OnClick(chip.parentSlot.slot);
        }

        public void OnClick(Bomb bomb)
        {
            OnClick(bomb.parentSlot.slot);
        }

        public void OnClick(Rainbow rainbow)
        {
            // Rainbows use RainbowAttack instead of the slot's booster processing, and skip the
            // empty-slot check.
            Slot slot = rainbow.GetChip().parentSlot.slot;
            ApplyHammerBoost(slot, () => RainbowAttack(rainbow), 
                    SessionAssistant.Instance.logic.ProcessFirstMove);
        }

        public void OnClick(SwapRocket rocket)
        {
            OnClick(rocket.parentSlot.slot);
        }

        public void OnClick(Shell shell)
        {
            // A shell goes through its chip, and the chip overload goes on to the chip's parent
            // slot.
            OnClick(shell.GetChip());
        }

        public void OnClick(StoneAbility stone)
        {
            var slot = FieldAssistant.main.GetSlot(stone.X, stone.Y);
            OnClick(slot);
        }

        public void OnClick(Block block)
        {
            OnClick(block.slot);
        }

        public void OnClick(IceAbility ability)
        {
            var slot = FieldAssistant.main.GetSlot(ability.X, ability.Y);
            OnClick(slot);
        }

        public void OnClick(Acorn acorn)
        {
            var slot = FieldAssistant.main.GetSlot(acorn.X, acorn.Y);
            OnClick(slot);
        }

        /// <summary>
        /// Panthers and their targets do not react to the hammer.
        /// </summary>
        public void OnClick(Panther panther)
        {
        }

        public void OnClick(PantherTargetAbility target)
        {
        }

        public void OnClick(MultiSlotAbility ability)
        {
            Slot slot = FieldAssistant.main.GetSlot(ability.X, ability.Y);

            // Moves the hammer and the particle half a tile left and up. This is the same offset
            // MultiSlotAbility.CrushEffectPosition uses.
            ApplyHammerBoostWithOffset(slot, () => DefaultItemAction(slot),
                        SessionAssistant.Instance.logic.ProcessFirstMove, new Vector3(-0.5f, 0.5f, 0));
        }

        private void ApplyHammerBoost(Slot slot, System.Func<bool> itemAction, UnityEngine.Events.UnityAction callback)
        {
            // A tap during the cooldown is dropped silently, and the booster stays selected.
            if (CoolDown(BoosterType.Hammer))
            {
                return;
            }

            // If the slot fails the filter, nothing happens and hammer mode stays active.
            if (this.HammeredSlot(slot))
            {
                // The coroutine runs on the slot's MonoBehaviour, so its life is tied to that slot
                // object.
                slot.StartCoroutine(ApplyHammerBoosterRoutine(slot, itemAction, callback, Vector3.zero));
            }
        }

        private void ApplyHammerBoostWithOffset(Slot slot, System.Func<bool> itemAction, UnityEngine.Events.UnityAction callback,Vector3 pointOffset)
        {
            if (CoolDown(BoosterType.Hammer))
            {
                return;
            }

            if (this.HammeredSlot(slot))
            {
                slot.StartCoroutine(ApplyHammerBoosterRoutine(slot, itemAction, callback, pointOffset));
            }
        }

        private Vector3 gefaultOffset = new Vector3(0, 0, 0);

        private IEnumerator ApplyHammerBoosterRoutine(Slot slot, System.Func<bool> itemAction, UnityEngine.Events.UnityAction callback, Vector3 offset)
        {
            // The cooldown is set at once, before any wait, so it covers the whole routine. It is
            // measured in real time, while the WaitForSeconds calls below use scaled game time.
            SetCoolDown(BoosterType.Hammer, HammerEfffectDuration + PostEfffectDuration);
            // The "Raker" item is the hammer visual. It is destroyed at the end of the routine.
            var ham = ContentAssistant.main.GetItem("Raker", slot.transform.position + offset);
            yield return new WaitForSeconds(HammerEfffectDuration);
            // The event counter goes up just before the hit. MultiSlotAbility.OnFocused records
            // this counter.
            SessionAssistant.Instance.EventCount++;
            var pool = SessionAssistant.Instance.Pool;
            var particleID = "shovel_effect";
            // The pooled particle gets its position and rotation from the memento.
            var effectMemento = new Match3Engine.ObjectPool.AutoPushParticleEffect.Memento
            {
                position = slot.transform.position + offset,
                rotation = Quaternion.identity
            };
            pool.Pop(particleID, effectMemento);

            // The booster is used up only if the item action reports success. A failed action
            // still ends hammer mode below.
            if (itemAction())
            {
                // Analytics are recorded only when GameController actually deducts a booster.
                if (GameController.Instance.UseBooster(BoosterType.Hammer))
                {
                    SessionAssistant.Instance.logic.AnalyticsCollector.OnUseBooster(BoosterType.Hammer);
                }

                if (callback != null)
                {
                    callback();
                }
            }
            
            // This runs whatever the item action returned, so one strike attempt always ends
            // hammer selection.
            GameController.Instance.DeselectBooster(BoosterType.Hammer);
            HUDController.Instance.hammerButton.Refresh();
            // The default visitor is restored before the last wait, so input works normally while
            // the hammer visual finishes.
            ControlAssistant.main.SetVisitor(DefaultHandlerVisitor.GetInstance());
            yield return new WaitForSeconds(PostEfffectDuration);
            // Object is UnityEngine.Object here, since System is not imported in this file.
            Object.Destroy(ham);
        }


        /// <summary>
        /// The bool from ProcessBooster decides whether the booster is used up.
        /// </summary>
        private bool DefaultItemAction(Slot slot)
        {
            return slot.ProcessBooster(BoosterType.Hammer);
        }

        /// <summary>
        /// Counts the chips of each id from 0 to 6 and fires the rainbow at the most common one.
        /// For example, counts [3,5,5,0,0,0,0] pick id 1, because the strict &gt; keeps the first
        /// maximum. With no chips in range it picks id 0. It always returns true, so the booster is
        /// always used up.
        /// </summary>
        private bool RainbowAttack(Rainbow rainbow)
        {
            int[] chipAmountInField = new int[7];

            foreach (Chip chip in FieldAssistant.main.allChips)
            {
                if (0 <= chip.id && chip.id < 7)
                {
                    chipAmountInField[chip.id]++;
                }
            }

            int idMax = 0;
            int max = 0;
            for (int i = 0; i < chipAmountInField.Length; i++)
            {
                if (chipAmountInField[i] > max)
                {
                    max = chipAmountInField[i];
                    idMax = i;
                }
            }

            rainbow.ActivateForChips(idMax);
            return true;
        }

        /// <summary>
        /// The filter rules: a slot with a transporter needs a chip that is not "Empty"; a
        /// ColorBottle block refuses; a chip with id 1017 is allowed; a LockRainbowReaction chip on
        /// an unlocked, free-with-chip slot refuses; a Lawnmower refuses. Anything else, including
        /// a slot with no chip, is allowed.
        /// </summary>
        private bool HammeredSlot(Slot slot)
        {
            Chip chip = slot.GetChip();
            Transporter transporter = slot.GetTransporter();
            Block block = slot.GetBlock();

            if (transporter)
            {
                if (chip == null || chip.chipType == "Empty")
                    return false;
            }

            if (block is ColorBottle)
            {
                return false;
            }

            if (chip != null)
            {
                // This check comes before the other chip checks, so that id bypasses them.
                if (chip.id == 1017) return true;
                if (chip.LockRainbowReaction && !SessionAssistant.Instance.IsSlotLocked(slot, false) && slot.IsFreeWithChip)
                {
                    return false;
                }

                if (chip is Lawnmower)
                {
                    return false;
                }
            }

            return true;
        }

        private void SetCoolDown(BoosterType booster, float coolDownSec)
        {
            // Stores an absolute end time. At 10.0 s real time with 1.4 s of cooldown, strikes are
            // blocked until 11.4 s.
            float endCoolDown = Time.realtimeSinceStartup + coolDownSec;
            if (_coolDownList.ContainsKey(booster))
            {
                _coolDownList[booster] = endCoolDown;
            }
            else
            {
                _coolDownList.Add(booster, endCoolDown);
            }
        }

        private bool CoolDown(BoosterType booster)
        {
            // A booster with no entry has no cooldown. The end time itself still counts as inside
            // the cooldown.
            return _coolDownList.ContainsKey(booster) && Time.realtimeSinceStartup <= _coolDownList[booster];
        }

        public void OnClick(BlockAbility block)
        {
            Match3Engine.Slot slot = FieldAssistant.main.GetSlot(block.X, block.Y);
            OnClick(slot);
        }

        public void OnClick(Cap cap)
        {
        }

        public void OnClick(HoneyAbility honey)
        {
            Match3Engine.Slot slot = FieldAssistant.main.GetSlot(honey.X, honey.Y);
            OnClick(slot);
        }

        public void OnClick(LockAbility locker)
        {
            Match3Engine.Slot slot = FieldAssistant.main.GetSlot(locker.X, locker.Y);
            OnClick(slot);
        }

        public void OnClick(ButterflyAbility butterfly)
        {
            Match3Engine.Slot slot = FieldAssistant.main.GetSlot(butterfly.X, butterfly.Y);
            OnClick(slot);
        }

        public void OnClick(ColorBottle bottle)
        {
            OnClick(bottle.slot);
        }

        public void OnClick(ChipBox flowerbed)
        {
            OnClick(flowerbed.slot);
        }

        public void OnClick(Lawnmower lawnmower)
        {
        }

        public void OnClick(BerriesBushAbility bush)
        {
            Match3Engine.Slot slot = FieldAssistant.main.GetSlot(bush.X, bush.Y);
            OnClick(slot);
        }

        public void OnClick(LitchiAbility litchi)
        {
            // A litchi with LockDestroy set ignores the hammer completely, without starting a
            // cooldown.
            if (litchi.LockDestroy)
            {
                return;
            }

            Match3Engine.Slot slot = FieldAssistant.main.GetSlot(litchi.X, litchi.Y);
            if (!slot.IsEmpty)
            {
                // The litchi's own HammerAttack decides whether the strike counts.
                ApplyHammerBoost(slot, litchi.HammerAttack, SessionAssistant.Instance.logic.ProcessFirstMove);
            }
        }

        public void OnClick(Juice juice)
        {
        }

        /// <summary>
        /// None of the swap handlers below do anything, so swaps have no effect through this
        /// visitor.
        /// </summary>
        public void OnSwap(LockAbility locker, Side swapSide)
        {
        }

        public void OnSwap(Cap cap, Side swapSide)
        {
        }

        public void OnSwap(Juice juice, Side swapSide)
        {
        }

        public void OnSwap(HoneyAbility honey, Side swapSide)
        {
        }

        public void OnSwap(ColorBottle bottle, Side swapSide)
        {
        }

        public void OnSwap(ChipBox flowerbed, Side swapSide)
        {
        }

        public void OnSwap(Lawnmower lawnmower, Side swapSide)
        {
        }

        public void OnSwap(BerriesBushAbility bush, Side swapSide)
        {
        }

        public void OnSwap(Slot slot, Side swapSide)
        {
        }

        public void OnSwap(Chip chip, Side swapSide)
        {
        }

        public void OnSwap(Bomb bomb, Side swapSide)
        {
        }

        public void OnSwap(SwapRocket swapRocket, Side swapSide)
        {
        }

        public void OnSwap(Shell shell, Side swapSide)
        {
        }


        public void OnSwap(Block block, Side swapSide)
        {
        }

        public void OnSwap(StoneAbility stone, Side swapSide)
        {
        }

        public void OnSwap(BlockAbility block, Side swapSide)
        {
        }

        public void OnSwap(ButterflyAbility butterfly, Side swapSide)
        {
        }
    }
}
