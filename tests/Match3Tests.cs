using System.Linq;
using Core.InputModule.InputAdapter;
using Match3Engine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // A level of Match3Scene as the start reaches it: the hub's level button, Play on the task window, the shipped level
    // data (levels 1 and 2 share a board where the swap of (2,2) to the right lines up three cherries in row 2; level 1
    // wants 3 cherries in 5 moves, level 2 wants 30 in 1 move; level 3 has a cherry at (2,3), so (2,2) up lines up four).
    public class Match3Tests : TestWorld
    {
        // A game started as the start does, past the given number of levels.
        private static void StartLevel(int passed = 0, System.Action onTaskWindow = null)
        {
            StartGame();
            for (int i = 0; i < passed; i++)
            {
                GameController.Instance.CompleteMatch3Level(0, 0);
            }
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OnStartMatch3ButtonClick();
            var task = UIMainController.Instance.GetWindow<UIMatch3TaskWindow>("TasksForLevel");
            PlayerLoop.RunUntil(task.IsWindowCompletelyOpen, 600);
            onTaskWindow?.Invoke();
            task.StartLevel();
            PlayerLoop.RunUntil(() => SessionAssistant.HasInstance && SessionAssistant.Instance.isPlaying && FieldCamera.Instance.IsFieldShown, 3600);
        }

        private static Chip ChipAt(int x, int y)
        {
            return FieldAssistant.main.GetSlot(x, y).GetChip();
        }

        private static void Swap(int x, int y, Side side)
        {
            ((IGameInput)ControlAssistant.main).OnPointerSwap(FieldAssistant.main.GetSlot(x, y), side);
            PlayerLoop.RunFor(3f);
        }

        private static T Window<T>(string name) where T : UIBaseWindow
        {
            return UIMainController.Instance.GetWindow<T>(name);
        }

        [Fact]
        public void WonLevelOpensLevelCompleteAndIsRecorded()
        {
            StartLevel();
            Assert.Equal(1, LevelLoadController.CurrentLevel);

            Swap(2, 2, Side.Right);
            var window = Window<UILevelCompleteWindow>("LevelComplete");
            PlayerLoop.RunUntil(window.IsWindowCompletelyOpen, 3600);

            Assert.Equal(2, GameController.Instance.GetMatch3Level());
            Assert.True(GameController.Instance.GetCoins() > 100);
        }

        [Fact]
        public void LostLevelOpensOutOfMovesWhereMovesAreBought()
        {
            StartLevel(1);
            var cherries = new[] { ChipAt(0, 2), ChipAt(1, 2), ChipAt(3, 2) };

            Swap(2, 2, Side.Right);
            var window = Window<UIOutOfMovesWindow>("OutOfMoves");
            PlayerLoop.RunUntil(window.IsWindowCompletelyOpen, 3600);
            Assert.All(cherries, c => Assert.True(c == null));
            Assert.All(FieldAssistant.main.allSlots, s => Assert.True(s.GetChip() != null));

            window.ButtonPlayAction();
            PlayerLoop.RunFrames(10);
            Assert.Equal(90, GameController.Instance.GetCoins());
            Assert.Equal(5, SessionAssistant.Instance.MovesCount);
            Assert.True(SessionAssistant.Instance.isPlaying);
        }

        [Fact]
        public void BoosterBoughtOnTheTaskWindowIsPlacedAndTheHammerBreaksAChip()
        {
            StartLevel(0, () =>
            {
                Window<UIMatch3TaskWindow>("TasksForLevel").BuyBoostA();
                Window<UIBuyBoosterWindow>("BuyBooster").ButtonBuyAction();
            });
            PlayerLoop.RunFor(2f);
            Assert.Equal(2, FieldAssistant.main.allSlots.Count(s => s.GetChip() is SwapRocket));

            HUDController.Instance.hammerButton.OnButtonClickAction();
            Window<UIBuyBoosterWindow>("BuyBooster").ButtonBuyAction();
            HUDController.Instance.hammerButton.OnButtonClickAction();
            var chip = FieldAssistant.main.allSlots.Select(s => s.GetChip()).First(c => c is SimpleChip);
            ((IGameInput)ControlAssistant.main).OnPointerClick(chip.parentSlot.slot);
            PlayerLoop.RunFor(3f);

            Assert.True(chip == null);
            Assert.Equal(2, GameController.Instance.GetBoosterCount(BoosterType.Hammer));
            Assert.Equal(100 - 30 - 20, GameController.Instance.GetCoins());
        }

        [Fact]
        public void SwapWithoutMatchGoesBackAndCostsNothing()
        {
            StartLevel();
            var chip = ChipAt(0, 4);

            Swap(0, 4, Side.Right);

            Assert.Same(chip, ChipAt(0, 4));
            Assert.Equal(2, ChipAt(1, 4).id);
            Assert.Equal(5, SessionAssistant.Instance.MovesCount);
        }

        [Fact]
        public void FourInARowBecomesABomb()
        {
            StartLevel(2);
            var cherries = new[] { ChipAt(0, 2), ChipAt(1, 2), ChipAt(2, 3), ChipAt(3, 2) };

            Swap(2, 2, Side.Top);

            Assert.All(cherries, c => Assert.True(c == null));
            Assert.Equal(1, Assert.IsType<Bomb>(ChipAt(2, 2)).Radius);
        }
    }
}
