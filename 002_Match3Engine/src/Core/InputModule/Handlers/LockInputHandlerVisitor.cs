/*
 * Implements the input visitor with an empty body for every activation, click and swap callback,
 * so any input routed through it has no effect. Only one instance exists: the constructor is
 * private and GetInstance creates the object on its first call and returns that same object
 * afterwards.
 */
using Match3Engine;
using Match3Engine.Abilities;
using UnityEngine;

namespace Core.InputModule.Handlers
{
    public class LockInputHandlerVisitor : IHandlerVisitor
    {
        /// <summary>
        /// Stays null until the first GetInstance call, and then holds the one shared instance for
        /// the rest of the program.
        /// </summary>
        private static LockInputHandlerVisitor _instance;

        /// <summary>
        /// Private so that no code outside the class can make a second instance and GetInstance is
        /// the only way to get one.
        /// </summary>
        private LockInputHandlerVisitor()
        {
        }

        public static LockInputHandlerVisitor GetInstance()
        {
            if (_instance == null)
            {
                _instance = new LockInputHandlerVisitor();
            }

            return _instance;
        }

        /// <summary>
        /// Empty on purpose: switching this handler on or off sets up nothing and tears down
        /// nothing.
        /// </summary>
        public void OnActivate()
        {
        }

        public void OnDeactivate()
        {
        }

        /// <summary>
        /// Every OnClick overload below has an empty body, so a click on any board element is
        /// ignored while this handler is in use.
        /// </summary>
        public void OnClick(Slot slot)
        {
        }

        public void OnClick(Chip chip)
        {
        }

        public void OnClick(Bomb bomb)
        {
        }

        public void OnClick(Rainbow rainbow)
        {
        }

        public void OnClick(SwapRocket rocket)
        {
        }

        public void OnClick(Shell shell)
        {
        }

        public void OnClick(StoneAbility stone)
        {
        }

        public void OnClick(Block block)
        {
        }

        public void OnClick(IceAbility ability)
        {
        }

        public void OnClick(Panther panther)
        {
        }

        public void OnClick(PantherTargetAbility target)
        {
        }

        /// <summary>
        /// Every OnSwap overload below is empty too, so a swap gesture in any direction moves
        /// nothing.
        /// </summary>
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

        public void OnClick(Cap cap)
        {
        }

        public void OnClick(HoneyAbility honey)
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

        public void OnClick(Acorn acorn)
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
        
        public void OnClick(LockAbility locker)
        {
        }

        public void OnSwap(LockAbility locker, Side swapSide)
        {
        }

        public void OnClick(BlockAbility block)
        {
        }

        public void OnSwap(BlockAbility block, Side swapSide)
        {
        }

        public void OnClick(ButterflyAbility butterfly)
        {
        }

        public void OnSwap(ButterflyAbility butterfly, Side swapSide)
        {
        }

        public void OnClick(MultiSlotAbility ability)
        {
        }

        public void OnClick(LitchiAbility ability)
        {
        }
    }
}
