/*
 * Input visitor for the match-three board. A visitor gets one OnClick per tappable piece type and
 * one OnSwap per swappable piece type, plus activation and deactivation calls. Acorn, Rainbow,
 * IceAbility, Panther, PantherTargetAbility, MultiSlotAbility and LitchiAbility have only a click
 * overload of their own. Every other listed type has both overloads, so an implementer handles
 * clicks and swaps for those.
 */
using Match3Engine;
using Match3Engine.Abilities;

namespace Core.InputModule.Handlers
{
    /// <summary>
    /// Receives taps and swaps from board pieces; each piece calls the overload for its own type
    /// (double dispatch), so the active visitor decides what an input means.
    /// </summary>
    public interface IHandlerVisitor
    {
        void OnActivate();
        void OnDeactivate();

        /// <summary>
        /// The overload is chosen by the static type at the call site. A caller holding a piece by
        /// a base type reaches the base overload, such as OnClick(Chip), not the derived one.
        /// </summary>
        void OnClick(Slot slot);
        void OnClick(Chip chip);
        void OnClick(Acorn acorn);
        void OnClick(Bomb bomb);
        void OnClick(Rainbow rainbow);
        void OnClick(SwapRocket rocket);
        void OnClick(Shell shell);
        void OnClick(StoneAbility stone);
        void OnClick(Block block);
        void OnClick(IceAbility ability);
        void OnClick(Panther panther);
        void OnClick(PantherTargetAbility target);
        void OnClick(ButterflyAbility butterfly);
        void OnClick(Cap cap);
        void OnClick(HoneyAbility honey);
        void OnClick(ColorBottle bottle);
        void OnClick(ChipBox flowerbed);
        void OnClick(Lawnmower lawnmower);
        void OnClick(BerriesBushAbility bush);
        void OnClick(Juice juice);
        void OnClick(LockAbility locker);
        void OnClick(BlockAbility block);
        void OnClick(MultiSlotAbility ability);
        void OnClick(LitchiAbility litchi);

        void OnSwap(Slot slot, Side swapSide);
        void OnSwap(Chip chip, Side swapSide);
        void OnSwap(Bomb bomb, Side swapSide);
        void OnSwap(SwapRocket rocket, Side swapSide);
        void OnSwap(Shell shell, Side swapSide);
        void OnSwap(Block block, Side swapSide);
        void OnSwap(StoneAbility stone, Side swapSide);
        void OnSwap(Cap cap, Side swapSide);
        void OnSwap(Juice juice, Side swapSide);
        void OnSwap(HoneyAbility honey, Side swapSide);
        void OnSwap(ColorBottle bottle, Side swapSide);
        void OnSwap(ChipBox flowerbed, Side swapSide);
        void OnSwap(Lawnmower lawnmower, Side swapSide);
        void OnSwap(BerriesBushAbility bush, Side swapSide);
        void OnSwap(LockAbility locker, Side swapSide);
        void OnSwap(BlockAbility block, Side swapSide);
        void OnSwap(ButterflyAbility butterfly, Side swapSide);
    }
}
