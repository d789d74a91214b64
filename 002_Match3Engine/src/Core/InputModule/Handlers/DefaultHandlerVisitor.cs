/*
 * Turns taps and swipe-swaps on board elements into selection, swap and tap-feedback actions. One
 * shared instance holds at most one selected slot. Most element handlers either play their own
 * reaction or forward to OnClick(Slot), which decides whether to select, reselect, deselect or
 * swap. A swap happens only when the tapped slot is orthogonally next to the selected chip, and it
 * then goes through OnSwap to AnimationAssistant. Tapping a swap rocket hands control to
 * SwapRocketHandlerVisitor, and deactivation clears any selection.
 */
using Match3Engine;
using Match3Engine.Extension;
using Match3Engine.Abilities;
using Match3Engine.Memento;
using Match3Engine.ObjectPool;
using UnityEngine;

namespace Core.InputModule.Handlers
{
    public class DefaultHandlerVisitor : IHandlerVisitor
    {
        /// <summary>
        /// The slot whose chip is highlighted as picked, or null when nothing is picked. Each
        /// assignment in this class is paired with ShowSelection or HideSelection so the highlight
        /// stays in step with this field.
        /// </summary>
        private Slot _selectedSlot;

        private static DefaultHandlerVisitor _instance;

        private DefaultHandlerVisitor()
        {
            _selectedSlot = null;
        }

        /// <summary>
        /// Created lazily on the first call and reused afterwards, so the selection state persists
        /// between calls.
        /// </summary>
        public static DefaultHandlerVisitor GetInstance()
        {
            if (_instance == null)
            {
                _instance = new DefaultHandlerVisitor();
            }

            return _instance;
        }

        public void OnActivate()
        {

        }

        /// <summary>
        /// Without this the highlight and field would remain set while another visitor handles
        /// input.
        /// </summary>
        public void OnDeactivate()
        {
            DeselectSelectedSlot();
        }

        /// <summary>
        /// Acts as the selection state machine. A first tap selects a swappable slot. Tapping the
        /// same slot again plays feedback and deselects. A tap on an adjacent slot swaps. A tap on
        /// a distant swappable slot moves the selection, and any other tap deselects.
        /// </summary>
        public void OnClick(Slot slot)
        {
            if (_selectedSlot)
            {
                if (_selectedSlot == slot)
                {
                    if (_selectedSlot.GetChip())
                    {
                        // The squash plays first and then the chip's own idle loop is queued, so the chip
                        // settles back into its looping idle state after the tap.
                        _selectedSlot.GetChip().animController.PlayAnimation("ChipTapSquash");
                        if (_selectedSlot.GetChip().animations)
                        {
                            _selectedSlot.GetChip().animations.PlayIdleAnimation(_selectedSlot.GetChip().animController, true);
                        }
                    }
                    DeselectSelectedSlot();
                }
                else if (_selectedSlot.SwapUnlocked() && _selectedSlot.GetChip() && _selectedSlot.GetChip().SwapUnlocked())
                {
                    // Yields Side.Null unless the tapped slot is orthogonally adjacent to the
                    // selected chip, so diagonal or distant taps never swap.
                    Side swapSide = GetSwapSide(slot, _selectedSlot.GetChip());

                    if (swapSide != Side.Null)
                    {
                        OnSwap(_selectedSlot.GetChip(), swapSide);
                        DeselectSelectedSlot();
                    }
                    else if (slot.SwapUnlocked() && slot.GetChip() && slot.GetChip().SwapUnlocked())
                    {
                        _selectedSlot.HideSelection();
                        _selectedSlot = slot;
                        _selectedSlot.ShowSelection();
                    }
                    else
                    {
                        DeselectSelectedSlot();
                    }
                }                     
                else if (slot.SwapUnlocked() && slot.GetChip() && slot.GetChip().SwapUnlocked())
                {
                    _selectedSlot.HideSelection();
                    _selectedSlot = slot;
                    _selectedSlot.ShowSelection();
                }
                else
                {
                    DeselectSelectedSlot();
                }
            }
            else
            {
                // With nothing selected, a slot that is locked or empty is ignored and selection
                // stays null.
                if (slot.SwapUnlocked() && slot.GetChip() && slot.GetChip().SwapUnlocked())
                {
                    _selectedSlot = slot;
                    _selectedSlot.ShowSelection();
                }
            }


        }

        public void OnClick(Chip chip)
        {
            OnClick(chip.parentSlot.slot);
        }

        public void OnClick(Acorn chip)
        {
            // Tap feedback plays only with nothing selected and no matching or animation in
            // progress. The tap is forwarded to the slot either way so selection and swapping
            // still work.
            if (_selectedSlot == null && SessionAssistant.Instance.matching <= 0 && SessionAssistant.Instance.animate <= 0)
            {
                chip.TapReaction();
            }

            OnClick(chip.parentSlot.slot);
        }

        public void OnClick(SwapRocket rocket)
        {
            // Both the rocket and its slot must be swap-unlocked before input is handed to the
            // rocket's own visitor.
            if (rocket.SwapUnlocked() && rocket.parentSlot.slot.SwapUnlocked())
            {
                ControlAssistant.main.SetVisitor(SwapRocketHandlerVisitor.GetInstance(rocket));
            }
        }

        public void OnClick(Bomb bomb)
        {
            // A bomb fires only on the second tap: the first tap selects its slot through
            // OnClick(Slot), and tapping the already-selected slot activates it.
            if (_selectedSlot == bomb.parentSlot.slot)
            {
                if (SessionAssistant.Instance.matching <= 0 && SessionAssistant.Instance.animate <= 0)
                {
                    // The event counter is raised before activation, whether or not the activation
                    // succeeds.
                    SessionAssistant.Instance.EventCount += 1;

                    if (bomb.ActivatePowerup())
                    {
                        // A move is charged only when ActivatePowerup reports success.
                        SessionAssistant.Instance.MovesCount -= 1;
                        DeselectSelectedSlot();
                    }
                }
                else
                {
                    bomb.animController.PlayAnimation("ChipTapSquash");
                }

                DeselectSelectedSlot();
            }
            else
            {
                OnClick(bomb.parentSlot.slot);
            }
        }
        
        public void OnClick(Rainbow rainbow)
        {
            OnClick(rainbow.GetChip());
        }

        public void OnClick(Shell shell)
        {
            // A shell tap never keeps a selection; it clears any selection before playing its own
            // reaction.
            if (_selectedSlot != null)
            {
                DeselectSelectedSlot();
            }

            shell.OnTap();

            AudioAssistant.Shot("TapFreezedTiles");
        }

        public void OnClick(IceAbility ability)
        {
            if (_selectedSlot != null)
            {
                DeselectSelectedSlot();
            }

            // The slot is found from the ability's grid coordinates and the tap is then forwarded,
            // so the same tap can select that slot's chip if it is swappable.
            Slot slot = FieldAssistant.main.GetSlot(ability.X, ability.Y);
            ability.OnTap();

            OnClick(slot);
        }

        public void OnClick(StoneAbility stone)
        {
            stone.TapReaction();

            AudioAssistant.Shot("TapStoneTiles");

            // The effect comes from the session pool. The memento carries only its spawn position
            // and rotation. Selection is left as it was.
            SessionAssistant.Instance.Pool.Pop("Dust_box", new AutoPushParticleEffect.Memento
            {
                position = stone.transform.position,
                rotation = Quaternion.identity
            });
        }
        
        public void OnClick(Block block)
        {
            block.TapReaction();
            
            SessionAssistant.Instance.Pool.Pop("Dust_box", new AutoPushParticleEffect.Memento
            {
                position = block.transform.position,
                rotation = Quaternion.identity
            });
        }

        public void OnClick(Panther panther)
        {
            // With nothing selected, a panther tap only meows (when the board is idle) and never
            // selects its slot. With a selection, it is treated as a tap on the slot, for example
            // as a swap target.
            if (_selectedSlot == null)
            {
                if (SessionAssistant.Instance.matching <= 0 && SessionAssistant.Instance.animate <= 0)
                {
                    panther.Meow();
                }
            }
            else
            {
                OnClick(panther.parentSlot.slot);
            }
        }

        public void OnClick(PantherTargetAbility target)
        {
            // A target tap means nothing unless a chip is already selected, in which case it acts
            // as a tap on that cell.
            if (_selectedSlot == null)
            {
                return;
            }
            
            Slot slot = FieldAssistant.main.GetSlot(target.X, target.Y);

            OnClick(slot);
        }

        #region OnSwap

        public void OnSwap(Slot slot, Side swapSide)
        {
            //Nothing to swap.
        }

        public void OnSwap(Chip chip, Side swapSide)
        {
            // A chip that is not attached to a slot is ignored.
            if (chip.parentSlot)
            {
                DeselectSelectedSlot();
                AnimationAssistant.Instance.SwapChipTo(chip, swapSide);
            }
        }

        public void OnSwap(Bomb bomb, Side swapSide)
        {
            // The cast selects the Chip overload at compile time. Without it the call would bind
            // to this method and recurse.
            OnSwap((Chip)bomb, swapSide);
        }

        public void OnSwap(SwapRocket rocket, Side swapSide)
        {
            if (rocket.SwapUnlocked() && rocket.parentSlot.slot.SwapUnlocked())
            {
                // Delegates to the rocket's visitor directly without making it the active visitor.
                SwapRocketHandlerVisitor.GetInstance(rocket).OnSwap(rocket, swapSide);
            }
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

        #endregion

        /// <summary>
        /// The null check makes repeated calls harmless.
        /// </summary>
        private void DeselectSelectedSlot()
        {
            if (_selectedSlot != null)
            {
                _selectedSlot.HideSelection();
                _selectedSlot = null;
            }
        }

        /// <summary>
        /// Returns the direction the selected chip must move to reach the target. For example, if
        /// the chip sits in the target's topSlot it must move down, so Side.Bottom. Neighbours are
        /// checked in the order top, bottom, right, left.
        /// </summary>
        private Side GetSwapSide(Slot target, Chip swapedChip)
        {
            if (target.topSlot && target.topSlot.GetChip() == swapedChip)
            {
                return Side.Bottom;
            }
            else if (target.bottomSlot && target.bottomSlot.GetChip() == swapedChip)
            {
                return Side.Top;
            }
            else if (target.rightSlot && target.rightSlot.GetChip() == swapedChip)
            {
                return Side.Left;
            }
            else if (target.leftSlot && target.leftSlot.GetChip() == swapedChip)
            {
                return Side.Right;
            }

            return Side.Null;
        }

        public void OnClick(Cap cap)
        {
        }

        public void OnClick(HoneyAbility honey)
        {
            // With no selection this only plays sound and a pooled effect. Otherwise the tap is
            // treated as a tap on the honey's cell so the selected chip can swap or reselect.
            if (_selectedSlot == null)
            {
                AudioAssistant.Shot("TapJellyTiles");

                SessionAssistant.Instance.Pool.Pop("HoneyTap", new AutoPushParticleEffect.Memento
                {
                    position = honey.transform.position,
                    rotation = Quaternion.identity
                });
            }
            else
            {
                Slot slot = FieldAssistant.main.GetSlot(honey.X, honey.Y);
                OnClick(slot);
            }
        }

        public void OnClick(ColorBottle bottle)
        {
            // Nothing to do
        }

        public void OnClick(ChipBox flowerbed)
        {
            flowerbed.TapReaction();
        }

        public void OnClick(Lawnmower lawnmower)
        {
            // Nothing to do
        }

        public void OnClick(BerriesBushAbility bush)
        {
            // The poke effect plays only with nothing selected. With a selection, the bush runs
            // its tap reaction and the selection is kept.
            if (_selectedSlot == null)
            {
                SessionAssistant.Instance.Pool.Pop("PokeEffect", new AutoPushParticleEffect.Memento
                {
                    position = bush.transform.position,
                    rotation = Quaternion.identity
                });
            }
            else 
            {
                bush.TapReaction();
            }
        }

        public void OnClick(Juice juice)
        {
            // Same pattern as Acorn: feedback only when idle and unselected, then the tap is
            // always forwarded to the slot.
            if (_selectedSlot == null && SessionAssistant.Instance.matching <= 0 && SessionAssistant.Instance.animate <= 0)
            {
                juice.PlayTapAnim();
            }

            OnClick(juice.parentSlot.slot);
        }

        public void OnSwap(Cap cap, Side swapSide)
        {
            // Nothing to do
        }

        public void OnSwap(Juice juice, Side swapSide)
        {
            // Nothing to do
        }

        public void OnSwap(HoneyAbility honey, Side swapSide)
        {
            // Nothing to do
        }

        public void OnSwap(ColorBottle bottle, Side swapSide)
        {
            // Nothing to do
        }

        public void OnSwap(ChipBox flowerbed, Side swapSide)
        {
            // Nothing to do
        }

        public void OnSwap(Lawnmower lawnmower, Side swapSide)
        {
            // Nothing to do
        }

        public void OnSwap(BerriesBushAbility bush, Side swapSide)
        {
            // Nothing to do
        }

        public void OnClick(LockAbility locker)
        {
            // With no selection this plays sound and a squash animation on the lock. Otherwise the
            // tap is forwarded to the lock's cell like any slot tap.
            if (_selectedSlot == null)
            {
                AudioAssistant.Shot("TapTiedTiles");
                locker.AnimationController.PlayAnimation("ChipTapSquash");
            }
            else
            {
                Slot slot = FieldAssistant.main.GetSlot(locker.X, locker.Y);
                OnClick(slot);
            }
        }

        public void OnSwap(LockAbility locker, Side swapSide)
        {
            // Nothing to do
        }

        public void OnClick(BlockAbility block)
        {
            block.TapReaction();
        }

        public void OnSwap(BlockAbility block, Side swapSide)
        {
            // Nothing to do
        }

        public void OnClick(ButterflyAbility butterfly)
        {
            butterfly.TapReaction();
        }

        public void OnClick(LitchiAbility litchi)
        {
            litchi.TapReaction();
        }

        public void OnSwap(ButterflyAbility butterfly, Side swapSide)
        {

        }

        public void OnClick(MultiSlotAbility ability)
        {
            // Nothing to do
        }
    }
}
