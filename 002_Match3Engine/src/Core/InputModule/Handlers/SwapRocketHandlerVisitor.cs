/*
 * Handles player input while a swap rocket is selected. A click on any board object is turned into
 * the slot that object occupies and sent to OnClick(Slot). That method finds the direction from
 * the rocket to the slot. Within the rocket's row or column it either swaps the rocket with an
 * adjacent powerup or fires the rocket that way, and any other click plays a poke effect. Once a
 * click is handled, input goes back to the default visitor. One shared instance is reused, and
 * GetInstance rebinds its selected rocket on each call.
 */
using System;
using Match3Engine;
using Match3Engine.ObjectPool;
using UnityEngine;

namespace Core.InputModule.Handlers
{
    public class SwapRocketHandlerVisitor : IHandlerVisitor
    {
        private Match3Engine.SwapRocket _selectedRocket;
        /// <summary>
        /// The single shared instance: every caller of GetInstance gets this same object.
        /// </summary>
        static SwapRocketHandlerVisitor _instance;


        SwapRocketHandlerVisitor(Match3Engine.SwapRocket selectedRocket)
        {
            this._selectedRocket = selectedRocket;
        }

        /// <summary>
        /// Creates the instance on the first call. Later calls overwrite the rocket on that same
        /// object, so any earlier reference also sees the new rocket.
        /// </summary>
        public static SwapRocketHandlerVisitor GetInstance(Match3Engine.SwapRocket selectedRocket)
        {
            if (_instance == null)
            {
                _instance = new SwapRocketHandlerVisitor(selectedRocket);
            }
            else
            {
                _instance._selectedRocket = selectedRocket;
            }

            return _instance;
        }

        public void OnActivate()
        {
            // Requires the rocket to sit in a slot, because the selection highlight is shown on
            // that slot and not on the rocket.
            _selectedRocket.parentSlot.slot.ShowSelection(false);
        }

        public void OnDeactivate()
        {
            // Each link of rocket → parentSlot → slot is checked in turn. On the first null the
            // method logs and returns with _selectedRocket left as it was.
            if (_selectedRocket == null)
            {
                Debug.LogError("ERROR!!! _selectedRocket is NULL");
                return;
            }

            if (_selectedRocket.parentSlot == null)
            {
                Debug.LogError("ERROR!!! parentSlot is NULL");
                return;
            }

            if (_selectedRocket.parentSlot.slot == null)
            {
                Debug.LogError("ERROR!!! slot is NULL");
                return;
            }
            _selectedRocket.parentSlot.slot.HideSelection();

            // After this, OnClick(Slot) finds no rocket at its first check and does nothing until
            // GetInstance binds a rocket again.
            _selectedRocket = null;
        }

        void DeselectSelectedSlot(Slot selectedSlot)
        {
            if (selectedSlot != null)
            {
                selectedSlot.HideSelection();
                selectedSlot = null;
            }
        }

        public void OnClick(Slot slot)
        {          
            // Goes on only when a rocket is bound (Unity object truthiness) and both the rocket
            // and its slot are swap-unlocked. Otherwise the click is ignored and this visitor
            // stays active.
            if (_selectedRocket && Match3Engine.Extension.SwapExtension.SwapUnlocked(_selectedRocket)
                                && Match3Engine.Extension.SwapExtension.SwapUnlocked(_selectedRocket.parentSlot.slot))
            {
                // swapSide follows the row or column at any distance, while nearestSide is
                // non-null only for a direct neighbour. Example: with the rocket at (3,5), a click
                // on (1,5) gives Left and Null, so the rocket fires Left.
                Side swapSide = GetSwapSide(slot, _selectedRocket);
                Side nearestSide = GetNearestSwapSide(slot, _selectedRocket);
                if (swapSide != Side.Null)
                {
                    // The swap path needs the clicked slot to hold a powerup chip and to lie
                    // directly next to the rocket. Any other target in line just fires the rocket.
                    if (slot.GetChip() && !slot.GetChip().powerup.Equals(Chip.PowerupType.None) && nearestSide != Side.Null)
                    {
                        this.OnSwap(_selectedRocket, swapSide);
                    }
                    else
                    {
                        _selectedRocket.Activate(swapSide);
                    }
                }
                else
                {
                    // The click was off the rocket's row and column, so a pooled poke particle
                    // plays at the clicked slot and the rocket is not fired.
                    SessionAssistant.Instance.Pool.Pop("PokeEffect", new AutoPushParticleEffect.Memento()
                    {
                        position = slot.transform.position,
                        rotation = Quaternion.identity
                    });
                }

                // Runs for every branch above, so one accepted click always ends the rocket
                // selection.
                ControlAssistant.main.SetVisitor(DefaultHandlerVisitor.GetInstance());
            };
        }

        /// <summary>
        /// This overload and most of those below reduce the clicked object to a slot, through
        /// parentSlot, a chip, or grid coordinates looked up in FieldAssistant. They then reuse the
        /// slot logic.
        /// </summary>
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
            OnClick(rainbow.GetChip().parentSlot.slot);
        }

        public void OnClick(SwapRocket rocket)
        {
            // A click on a different, unlocked rocket is treated as a target for the selected
            // rocket. A click on the same rocket, or on a locked one, only cancels the selection.
            if (this._selectedRocket != rocket && Match3Engine.Extension.SwapExtension.SwapUnlocked(rocket)
                                               && Match3Engine.Extension.SwapExtension.SwapUnlocked(rocket.parentSlot.slot))
            {
                OnClick(rocket.parentSlot.slot);
                return;
            }

            ControlAssistant.main.SetVisitor(DefaultHandlerVisitor.GetInstance());
        }

        public void OnClick(Shell shell)
        {
            OnClick(shell.GetChip());
        }

        public void OnClick(StoneAbility stone)
        {
            Slot stoneSlot = FieldAssistant.main.GetSlot(stone.X, stone.Y);
            OnClick(stoneSlot);
        }

        public void OnClick(Block block)
        {
            OnClick(block.slot);
        }

        public void OnClick(Match3Engine.Abilities.IceAbility ability)
        {
            Slot stoneSlot = FieldAssistant.main.GetSlot(ability.X, ability.Y);
            OnClick(stoneSlot);
        }

        public void OnClick(Panther panther)
        {
            OnClick(panther.parentSlot.slot);
        }


        public void OnClick(Match3Engine.Abilities.PantherTargetAbility target)
        {
            Slot stoneSlot = FieldAssistant.main.GetSlot(target.X, target.Y);
            OnClick(stoneSlot);
        }

        public void OnClick(Match3Engine.Abilities.ButterflyAbility butterfly)
        {
            Slot stoneSlot = FieldAssistant.main.GetSlot(butterfly.X, butterfly.Y);
            OnClick(stoneSlot);
        }

        /// <summary>
        /// A bare slot cannot be swapped while a rocket is selected.
        /// </summary>
        public void OnSwap(Slot slot, Side swapSide)
        {
            // ignore
        }

        public void OnSwap(Chip chip, Side swapSide)
        {
            // A chip with no parent slot is skipped, and the visitor stays active.
            if (chip.parentSlot)
            {
                AnimationAssistant.Instance.SwapChipTo(chip, swapSide);
                ControlAssistant.main.SetVisitor(DefaultHandlerVisitor.GetInstance());
            }
        }

        public void OnSwap(Bomb bomb, Side swapSide)
        {
            this.OnSwap(bomb as Chip, swapSide);
        }

        public void OnSwap(SwapRocket rocket, Side swapSide)
        {
            // Nothing happens unless SessionAssistant.CanIWait() returns true and neither the
            // rocket nor its slot is swap-locked.
            if (SessionAssistant.Instance.CanIWait() && !rocket.LockSwap && !rocket.parentSlot.slot.LockSwap)
            {
                // The neighbour slot on swapSide, read through the parent slot's indexer.
                Slot swapSlot = rocket.parentSlot[swapSide];

                if (swapSlot && Match3Engine.Extension.SwapExtension.SwapUnlocked(swapSlot))
                {
                    Chip chipToSwap = swapSlot.GetChip();
                    if (chipToSwap)
                    {
                        // An ordinary chip, or a locked chip or slot, cannot be swapped. The
                        // rocket's highlight is hidden and the rocket fires toward it instead.
                        if (chipToSwap.powerup == Chip.PowerupType.None || chipToSwap.LockSwap || swapSlot.LockSwap)
                        {
                            DeselectSelectedSlot(rocket.parentSlot.slot);
                            rocket.Activate(swapSide);
                        }
                        else if (
                            chipToSwap.powerup == Chip.PowerupType.Rainbow ||
                            chipToSwap.powerup == Chip.PowerupType.Bomb
                        )
                        {
                            // A rainbow or bomb neighbour is swapped with the rocket through the
                            // animation assistant rather than fired at.
                            AnimationAssistant.Instance.SwapChipTo(rocket, swapSide);
                        }
                        else if (chipToSwap.powerup == Chip.PowerupType.SwapRocket)
                        {
                            // Two rockets side by side both fire on swapSide, the neighbour with
                            // its flag set to true.
                            rocket.Activate(swapSide);
                            chipToSwap.ActivateSwapRocket(swapSide, true);
                        }
                    }
                    else
                    {
                        // An empty neighbour slot lets the rocket fire straight away.
                        rocket.Activate(swapSide);
                    }
                }
                else
                {
                    // With no neighbour on that side, or a locked one, the highlight is hidden and
                    // the rocket fires.
                    DeselectSelectedSlot(rocket.parentSlot.slot);
                    rocket.Activate(swapSide);
                }
            }
        }

        /// <summary>
        /// Compares the target with the rocket's slot. The same row gives Left or Right by x, and
        /// the same column gives Bottom or Top by y. The row test runs first, so clicking the
        /// rocket's own slot yields Right.
        /// </summary>
        Side GetSwapSide(Slot targetSlot, SwapRocket rocket)
        {
            if (targetSlot.y == rocket.parentSlot.slot.y)
            {
                if (targetSlot.x < rocket.parentSlot.slot.x)
                {
                    return Side.Left;
                }

                return Side.Right;
            }

            if (targetSlot.x == rocket.parentSlot.slot.x)
            {
                if (targetSlot.y < rocket.parentSlot.slot.y)
                {
                    return Side.Bottom;
                }

                return Side.Top;
            }

            return Side.Null;
        }


        /// <summary>
        /// Searches the target's four direct neighbours for the rocket and returns the side of the
        /// rocket the target lies on. Example: the rocket in the target's topSlot gives Bottom.
        /// </summary>
        Side GetNearestSwapSide(Slot target, SwapRocket rocket)
        {
            if (target.topSlot && target.topSlot.GetChip() == rocket)
            {
                return Side.Bottom;
            }

            if (target.bottomSlot && target.bottomSlot.GetChip() == rocket)
            {
                return Side.Top;
            }

            if (target.rightSlot && target.rightSlot.GetChip() == rocket)
            {
                return Side.Left;
            }

            if (target.leftSlot && target.leftSlot.GetChip() == rocket)
            {
                return Side.Right;
            }

            return Side.Null;
        }


        /// <summary>
        /// This overload and the empty ones after it ignore the input, leaving the selection and
        /// visitor unchanged.
        /// </summary>
        public void OnClick(Cap cap)
        {
        }

        public void OnClick(Match3Engine.Abilities.HoneyAbility honey)
        {
        }

        public void OnClick(ColorBottle bottle)
        {
        }

        public void OnClick(ChipBox flowerbed)
        {
        }

        public void OnClick(Lawnmower lawnmower)
        {
        }

        public void OnClick(BerriesBushAbility bush)
        {
        }

        public void OnClick(Juice juice)
        {
        }

        public void OnSwap(Cap cap, Side swapSide)
        {
        }

        public void OnSwap(Juice juice, Side swapSide)
        {
        }

        public void OnSwap(Match3Engine.Abilities.HoneyAbility honey, Side swapSide)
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

        public void OnClick(Match3Engine.Abilities.LockAbility locker)
        {
        }

        public void OnSwap(Match3Engine.Abilities.LockAbility locker, Side swapSide)
        {
        }

        public void OnClick(Match3Engine.Abilities.BlockAbility block)
        {
        }

        public void OnSwap(Match3Engine.Abilities.BlockAbility block, Side swapSide)
        {
        }

        public void OnSwap(Match3Engine.Abilities.ButterflyAbility butterfly, Side swapSide)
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

        public void OnClick(Match3Engine.Abilities.MultiSlotAbility ability)
        {
        }

        public void OnClick(Acorn chip)
        {
        }

        public void OnClick(Match3Engine.Abilities.LitchiAbility ability)
        {
        }
    }
}
