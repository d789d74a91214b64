/*
 * Drives Match3Scene levels end to end through the taps and pointer input a player gives, then
 * checks the windows, the board and the saved progress that follow. StartLevel records levels as
 * won through GameController. PlayFromHub then taps the hub's level button and the task window's
 * Play, and runs the player loop until a session is playing. Swap and ChipAt act on the board and
 * read it through ControlAssistant and FieldAssistant. Every wait runs frames through PlayerLoop
 * under a frame or time bound, so a window that never opens fails an assertion instead of hanging.
 */
using System.Linq;
using Core.InputModule.InputAdapter;
using Match3Engine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // A level of Match3Scene as the start reaches it: the hub's level button, Play on the task window, the shipped level
    // data (levels 1 and 2 share a board where the swap of (2,2) to the right lines up three cherries in row 2 and (2,1)
    // down three of colour 1 in row 1; level 1 wants 3 cherries in 5 moves, level 2 three of colour 1 in 1 move; level 3
    // has a cherry at (2,3), so (2,2) up lines up four; levels 4 to 10 recolour the first board, so (2,2) to the right
    // wins them; level 5 is timed, level 4 unlocks a booster, level 10 is the last).
    public class Match3Tests : TestWorld
    {
        // A game started as the start does, past the given number of levels.
        private static void StartLevel(int passed = 0, System.Action onTaskWindow = null)
        {
            StartGame();
            // Each pass records one more level won, so the level played is passed + 1:
            // StartLevel(4) plays level 5.
            for (int i = 0; i < passed; i++)
            {
                GameController.Instance.CompleteMatch3Level(0, 0);
            }
            // Waits for the field to show, so a test's first Swap reaches a board that is laid
            // out.
            PlayFromHub(() => FieldCamera.Instance.IsFieldShown, onTaskWindow);
        }

        private const string LevelButton = "match3LevelButtonAnimation/TargetElement/Match3LevelButton";

        // The hub's level button and Play, until the level plays and the given condition holds.
        private static void PlayFromHub(System.Func<bool> until, System.Action onTaskWindow = null)
        {
            Program.Tap(Window<UIGameWindow>("GameUI"), LevelButton);
            var task = UIMainController.Instance.GetWindow<UIMatch3TaskWindow>("TasksForLevel");
            PlayerLoop.RunUntil(task.IsWindowCompletelyOpen, 600);
            // onTaskWindow runs here, while the task window is open and before Play, so a test can
            // buy boosters or read goal rows.
            onTaskWindow?.Invoke();
            Program.Tap(task, "PlayButton");
            // HasInstance is checked first so Instance is not read before the session exists;
            // until adds the caller's own condition, all within 3600 frames.
            Assert.True(PlayerLoop.RunUntil(() => SessionAssistant.HasInstance && SessionAssistant.Instance.isPlaying && until(), 3600));
        }

        private static Chip ChipAt(int x, int y)
        {
            // Yields the slot's current chip; a chip destroyed by a match compares equal to null
            // under Unity's equality, and the tests rely on that.
            return FieldAssistant.main.GetSlot(x, y).GetChip();
        }

        private static void Swap(int x, int y, Side side)
        {
            ((IGameInput)ControlAssistant.main).OnPointerSwap(FieldAssistant.main.GetSlot(x, y), side);
            // Three seconds let the swap, any matches, falls and refills finish before the board
            // is read.
            PlayerLoop.RunFor(3f);
        }

        private static T Window<T>(string name) where T : UIBaseWindow
        {
            return UIMainController.Instance.GetWindow<T>(name);
        }

        private static void Tap(Component window)
        {
            // Clicks the first Button under the component with no pointer data, then gives the
            // window a second to react.
            window.GetComponentInChildren<UnityEngine.UI.Button>().OnPointerClick(null);
            PlayerLoop.RunFor(1f);
        }

        // The won level's LevelComplete, then its continue button.
        private static void Continue()
        {
            var window = Window<UILevelCompleteWindow>("LevelComplete");
            // Up to 3600 frames, because cascades after the winning swap delay the window.
            Assert.True(PlayerLoop.RunUntil(window.IsWindowCompletelyOpen, 3600));
            Program.Tap(window, "buttonBlock/continueButton");
        }

        [Fact]
        public void FirstLevelShowsItsTutorialUntilItsButtonIsTapped()
        {
            StartLevel();
            var tutorial = Window<UIMatch3FUEWindow>("Match3FUE");
            // The tutorial is expected only on level 1, which StartLevel reaches with no levels
            // passed.
            Assert.True(PlayerLoop.RunUntil(tutorial.IsWindowCompletelyOpen, 600));
            Assert.True(FUEController.IsFUEPlaying);

            // Tapping its button must both hide the window and end FUE, as the two assertions
            // check.
            Tap(tutorial);

            Assert.False(tutorial.IsWindowVisible());
            Assert.False(FUEController.IsFUEPlaying);
        }

        [Fact]
        public void LevelLeftAtOnceIsFollowedByOnePlayedToItsWin()
        {
            StartGame();
            // Plays only until the loading screen closes, so the level is left before any move.
            PlayFromHub(() => !SceneLoader.Instance.SceneLoadingScreenOpened());
            GameController.Instance.QuitMatch3Level();
            Assert.True(Program.Run("the village", Program.InVillage));
            // Five seconds of village frames let the return settle before the button is tapped
            // again.
            PlayerLoop.RunFor(5f);

            PlayFromHub(() => FieldCamera.Instance.IsFieldShown);
            Swap(2, 2, Side.Right);

            // A level counter of 2 shows that the quit did not record level 1 and the later win
            // did.
            Assert.True(PlayerLoop.RunUntil(Window<UILevelCompleteWindow>("LevelComplete").IsWindowCompletelyOpen, 3600));
            Assert.Equal(2, GameController.Instance.GetMatch3Level());
        }

        // (4,1) to the left lines up three of colour 1 in column 4, beside the cherries that (2,2) to the right then lines up;
        // the chips falling in are chance, seeded so that none lines up below the cherries.
        [Fact]
        public void TimedLevelLeftAloneAfterAMoveEndsInTimeUpWhoseDealAddsTimeToPlayOnToItsWin()
        {
            // Four levels passed makes this level 5, the timed one, which starts at 30 seconds.
            StartLevel(4);
            Assert.Equal(30f, SessionAssistant.Instance.TimeLeft);

            // Seeds Unity's Random so the refill after the first swap is the same on each run.
            Random.InitState(1);
            Swap(4, 1, Side.Left);

            var window = Window<UITimeUpWindow>("TimeUp");
            // 60 * 40 frames: with no second move the 30 seconds run out and TimeUp opens.
            Assert.True(PlayerLoop.RunUntil(window.IsWindowCompletelyOpen, 60 * 40));
            Assert.False(LevelLoadController.Completed);

            Program.Tap(window, "PlayButton");
            PlayerLoop.RunFrames(10);
            // The deal took 10 of the 100 coins, leaving 90.
            Assert.Equal(90, GameController.Instance.GetCoins());
            // The time left is read after ten frames, so it sits just under 15 seconds.
            Assert.InRange(SessionAssistant.Instance.TimeLeft, 14f, 15f);
            Swap(2, 2, Side.Right);
            Assert.True(PlayerLoop.RunUntil(Window<UILevelCompleteWindow>("LevelComplete").IsWindowCompletelyOpen, 3600));
            // Winning level 5 moves the counter on to 6.
            Assert.Equal(6, GameController.Instance.GetMatch3Level());
        }

        [Fact]
        public void FourthLevelWonUnlocksABoosterThatTheNextTaskWindowShows()
        {
            // Three levels passed makes this level 4, the one that unlocks the booster.
            StartLevel(3);
            Swap(2, 2, Side.Right);
            Continue();

            var unlocked = Window<UIBoosterUnlockedWindow>("BoosterUnlocked");
            Assert.True(PlayerLoop.RunUntil(unlocked.IsWindowCompletelyOpen, 3600));
            // The unlock grants three of the booster at once.
            Assert.Equal(3, GameController.Instance.GetBoosterCount(BoosterType.DynamiteAndLightning));
            Assert.Equal("New booster unlocked!", unlocked.titleText.text);
            Assert.Equal("BoosterDynamiteAndLightning", unlocked.boosterImage.sprite.name);
            Program.Tap(unlocked, "ContinueButton");
            Assert.True(Program.Run("the village", Program.InVillage));

            // With a booster newly unlocked, the level button opens the GameFUE tutorial instead
            // of the task window.
            Program.Tap(Window<UIGameWindow>("GameUI"), LevelButton);
            var tutorial = Window<UIGameFUEWindow>("GameFUE");
            Assert.True(PlayerLoop.RunUntil(tutorial.IsWindowCompletelyOpen, 600));
            Tap(tutorial.fueObjectsRoot);
            Assert.False(tutorial.IsWindowVisible());
            // The tutorial's tap leaves the new booster selected for the next level.
            Assert.True(GameController.Instance.IsBoosterSelected(BoosterType.DynamiteAndLightning));
        }

        [Fact]
        public void TenthWonLevelPlaysTheChestsCutsceneWhoseButtonOpensTheChestAndIsTheLast()
        {
            // Nine levels passed makes this level 10, the last.
            StartLevel(9);
            Swap(2, 2, Side.Right);
            Continue();

            var cutscene = Window<UIGameFUEWindow>("GameFUE");
            // Back in the village the starter pack's offer comes first; the player closes it.
            var offer = Window<UIBaseWindow>("SpecialOfferPopup");
            // The offer is closed inside the wait whenever it is fully open, since the frame it
            // opens on is not fixed; the wait ends once the cutscene is open.
            Assert.True(PlayerLoop.RunUntil(() =>
            {
                if (offer.IsWindowCompletelyOpen())
                {
                    Program.Tap(offer, "CloseButton");
                }
                return cutscene.IsWindowCompletelyOpen();
            }, 3600));
            Tap(cutscene.fueObjectsRoot);
            var chest = Window<UIRewardChestPopup>("RewardChestPopup");
            Assert.True(PlayerLoop.RunUntil(chest.IsWindowCompletelyOpen, 600));
            Assert.True(Match3ChestRewardController.Instance.ChestCutsceneIsShown);
            Program.Tap(chest, "OpenAdditionalButton");
            // 120 frames let the opened chest play out before its gift is taken.
            PlayerLoop.RunFrames(120);
            Program.Tap(chest, "GetGiftButton");

            Program.Tap(Window<UIGameWindow>("GameUI"), LevelButton);
            // With no level after 10, the level button opens MaxMatch3LevelPopup instead of a task
            // window.
            Assert.True(PlayerLoop.RunUntil(Window<UIMaxMatch3LevelPopup>("MaxMatch3LevelPopup").IsWindowCompletelyOpen, 600));
            // Its back button offers the infinity levels' event.
            Program.Tap(Window<UIMaxMatch3LevelPopup>("MaxMatch3LevelPopup"), "BackButton");
            Assert.True(PlayerLoop.RunUntil(Window<UIBaseWindow>("InfinityLevelsPopup").IsWindowCompletelyOpen, 600));
        }

        [Fact]
        public void WonLevelOpensLevelCompleteAndIsRecorded()
        {
            // The goal row and the reward rows are copies of hidden templates, and they show; an unmet goal shows no tick.
            StartLevel(0, () =>
            {
                var row = Window<UIMatch3TaskWindow>("TasksForLevel").LevelTasksContainer.GetChild(0).GetComponent<UICollectTaskInfo>();
                Assert.True(row.gameObject.activeInHierarchy);
                Assert.False(row.CompleteIcon.gameObject.activeInHierarchy);
            });
            Assert.Equal(1, LevelLoadController.CurrentLevel);

            Swap(2, 2, Side.Right);
            var window = Window<UILevelCompleteWindow>("LevelComplete");
            PlayerLoop.RunUntil(window.IsWindowCompletelyOpen, 3600);
            // Only clones of the reward template count, in the order they sit under the window:
            // stars before coins.
            var rewards = window.GetComponentsInChildren<UICurrencyItem>().Where(r => r.name == "templateReward(Clone)").Select(r => r.type).ToArray();
            Assert.Equal(new[] { SoftCurrencyType.Stars, SoftCurrencyType.Coins }, rewards);

            Assert.Equal(2, GameController.Instance.GetMatch3Level());
            // The win paid coins on top of the 100 the game starts with.
            Assert.True(GameController.Instance.GetCoins() > 100);
        }

        [Fact]
        public void LostLevelOpensOutOfMovesWhereMovesAreBought()
        {
            // One level passed makes this level 2, which has one move and wants colour 1, not
            // cherries.
            StartLevel(1);
            // The three cherries are held before the swap so their destruction can be checked
            // after it.
            var cherries = new[] { ChipAt(0, 2), ChipAt(1, 2), ChipAt(3, 2) };

            Swap(2, 2, Side.Right);
            var window = Window<UIOutOfMovesWindow>("OutOfMoves");
            PlayerLoop.RunUntil(window.IsWindowCompletelyOpen, 3600);
            // The cherries matched but missed the goal, so the only move ended the level unwon.
            Assert.All(cherries, c => Assert.True(c == null));
            // Every slot holds a chip again, so the refill finished before OutOfMoves opened.
            Assert.All(FieldAssistant.main.allSlots, s => Assert.True(s.GetChip() != null));

            Program.Tap(window, "PlayButtonTransform");
            PlayerLoop.RunFrames(10);
            // Buying moves took 10 of the 100 coins.
            Assert.Equal(90, GameController.Instance.GetCoins());
            // Five moves were added, and the session plays on.
            Assert.Equal(5, SessionAssistant.Instance.MovesCount);
            Assert.True(SessionAssistant.Instance.isPlaying);
        }

        [Fact]
        public void BoosterBoughtOnTheTaskWindowIsPlacedAndTheHammerBreaksAChip()
        {
            // The two taps buy TwoBombs on the task window before Play, so the booster is placed
            // when the level starts.
            StartLevel(0, () =>
            {
                Program.Tap(Window<UIMatch3TaskWindow>("TasksForLevel"), "Boosters/TwoBombs");
                Program.Tap(Window<UIBuyBoosterWindow>("BuyBooster"), "BuyButton");
            });
            var tutorial = Window<UIMatch3FUEWindow>("Match3FUE");
            PlayerLoop.RunUntil(tutorial.IsWindowCompletelyOpen, 600);
            Tap(tutorial);
            // Two seconds let the bought booster be placed after the tutorial closes; it shows as
            // two SwapRocket chips.
            PlayerLoop.RunFor(2f);
            Assert.Equal(2, FieldAssistant.main.allSlots.Count(s => s.GetChip() is SwapRocket));

            // The first tap, with no hammer owned, opens BuyBooster; the second, after buying,
            // arms the hammer.
            HUDController.Instance.hammerButton.ActivateButton.onClick.Invoke();
            Program.Tap(Window<UIBuyBoosterWindow>("BuyBooster"), "BuyButton");
            HUDController.Instance.hammerButton.ActivateButton.onClick.Invoke();
            // The first SimpleChip on the board is the target, so a special chip is never clicked.
            var chip = FieldAssistant.main.allSlots.Select(s => s.GetChip()).First(c => c is SimpleChip);
            ((IGameInput)ControlAssistant.main).OnPointerClick(chip.parentSlot.slot);
            PlayerLoop.RunFor(3f);

            Assert.True(chip == null);
            // One hammer was used from the bought stock, leaving 2.
            Assert.Equal(2, GameController.Instance.GetBoosterCount(BoosterType.Hammer));
            // 100 coins less the two purchases: 100 - 30 - 20 = 50.
            Assert.Equal(100 - 30 - 20, GameController.Instance.GetCoins());
        }

        [Fact]
        public void SwapWithoutMatchGoesBackAndCostsNothing()
        {
            StartLevel();
            // On level 1's board, (0,4) to the right lines up nothing, so the chips swap back.
            var chip = ChipAt(0, 4);

            Swap(0, 4, Side.Right);

            // The same chip object is back at (0,4), and (1,4) still holds colour 2.
            Assert.Same(chip, ChipAt(0, 4));
            Assert.Equal(2, ChipAt(1, 4).id);
            // The level's 5 moves are untouched by a swap that matched nothing.
            Assert.Equal(5, SessionAssistant.Instance.MovesCount);
        }

        [Fact]
        public void FourInARowBecomesABomb()
        {
            // Two levels passed makes this level 3, whose cherry at (2,3) the upward swap brings
            // into row 2.
            StartLevel(2);
            // Row 2's four cherries after the swap: (0,2), (1,2), the one from (2,3), and (3,2).
            var cherries = new[] { ChipAt(0, 2), ChipAt(1, 2), ChipAt(2, 3), ChipAt(3, 2) };

            Swap(2, 2, Side.Top);

            Assert.All(cherries, c => Assert.True(c == null));
            // Four in a row leaves a Bomb of radius 1 where the swapped chip landed.
            Assert.Equal(1, Assert.IsType<Bomb>(ChipAt(2, 2)).Radius);
        }

        [Fact]
        public void LevelWonOnItsLastMoveOpensLevelCompleteAndCostsNoLife()
        {
            // Level 2 has one move, so this swap is also its last.
            StartLevel(1);
            // Lives are read before the swap so that losing one would show.
            int lives = GameController.Instance.GetLivesAmount();

            // (2,1) down lines up three of colour 1 in row 1, which meets level 2's goal.
            Swap(2, 1, Side.Bottom);

            Assert.True(PlayerLoop.RunUntil(Window<UILevelCompleteWindow>("LevelComplete").IsWindowCompletelyOpen, 3600));
            // Winning on the last move opens LevelComplete only, not OutOfMoves.
            Assert.False(Window<UIOutOfMovesWindow>("OutOfMoves").IsWindowVisible());
            Assert.Equal(3, GameController.Instance.GetMatch3Level());
            Continue();
            Assert.True(Program.Run("the village", Program.InVillage));
            Assert.Equal(lives, GameController.Instance.GetLivesAmount());
        }
    }
}
