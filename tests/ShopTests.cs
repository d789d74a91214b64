/*
 * Exercises the bank, the server's offers and events, training, the shop and the bakery of a
 * started game, plus some game objects built directly over a new player's save. Most tests start
 * with StartGame, open windows from the hub or the journal by tapping child paths or invoking a
 * Button's onClick, and wait with PlayerLoop.RunUntil under a frame limit, asserting that the wait
 * succeeded. Won levels come from WinFirstLevel, WinLevel and WinDogsTask, after which a test
 * reads the event, training or currency state the win changed. The last tests build gifts, events
 * and conditions as ScriptableObjects in code and check their rules against ProgressData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Core;
using Assets.Scripts.Cutscene;
using Core.InputModule.InputAdapter;
using Gifts;
using IAP;
using Match3Engine;
using Products;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ShopTests : TestWorld
    {
        private static ProgressData Progress => StorageController.Instance.Progress;

        // A new player's save without the start, for the tests of single game objects.
        private static void NewPlayer()
        {
            // Creates an object carrying GameServerAPI and GameServerUpdater, then clears,
            // recreates and reads the local save, so Progress holds a new player's values without
            // running the start.
            new GameObject("GameServerAPI", typeof(GameServerAPI), typeof(GameServerUpdater));
            GlobalStorageController.Instance.LocalStorage.ClearSave();
            GlobalStorageController.Instance.LocalStorage.GetNewLocalSaves();
            StorageController.Instance.ReadAll();
        }

        /// <summary>
        /// A payment handler that records each reported transaction result in order;
        /// SendTransaction does nothing, so a purchase gets only as far as the result it reports.
        /// </summary>
        private class PaymentResults : IPaymentHandler
        {
            public readonly List<TXN_RESULT> Results = new List<TXN_RESULT>();

            public void SendTransaction(IAPProduct iapProduct)
            {
            }

            public void ResultTransaction(IAPProduct iapProduct, TXN_RESULT result, string purchaseName, string paymentId, bool test = false)
            {
                Results.Add(result);
            }
        }

        private static T Window<T>(string name) where T : UIBaseWindow
        {
            return UIMainController.Instance.GetWindow<T>(name);
        }

        [Fact]
        public void BankListsTheShippedPacksAndAnUnpaidPurchaseGrantsNothing()
        {
            StartGame();
            Program.Tap(Window<UIGameWindow>("GameUI"), "topElementsAnimation/TargetElement/CoinsButton");
            var bank = Window<UIPackBankPopup>("BankPopup");
            PlayerLoop.RunUntil(() => bank.IsWindowCompletelyOpen(), 600);
            // The bank's first page lists its coin packs keyed by id, in the order shown.
            var rows = bank.pages[0].coinsContainer.GetAllItems();
            Assert.Equal(new[] { "coins_1000", "coins_3000" }, rows.Keys);
            var payments = new PaymentResults();
            EventManager.AddHandler(payments);
            int coins = Progress.Coins;

            // Buying the larger pack with no payment behind it must report a single Error, leave
            // the coins unchanged and not mark the player as a depositor.
            rows["coins_3000"].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            PlayerLoop.RunFrames(10);
            // Removed before the asserts, so a failing one does not leave the handler registered.
            EventManager.RemoveHandler(payments);

            Assert.Equal(new[] { TXN_RESULT.Error }, payments.Results);
            Assert.Equal(coins, Progress.Coins);
            Assert.False(StorageController.Instance.IAPHistory.IsDepositor());
        }

        [Fact]
        public void BankWhoseConnectionCheckFailsAnswersItsCallerOnce()
        {
            StartGame();
            int answers = 0;
            var bank = Window<UIBankPopup>("BankPopup");
            // The callback counts answers; the bank must answer exactly once even though its
            // connection check fails.
            bank.OpenPopup("coins_button", "coins", "none", x => answers++);
            // The check has started; its ping then gets no reply.
            Application.internetReachability = NetworkReachability.NotReachable;
            try
            {
                PlayerLoop.RunFrames(600);
            }
            finally
            {
                // Restored in finally so later tests run with a network.
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            }
            Assert.False(bank.IsWindowVisible());
            Assert.Equal(1, answers);
        }

        [Fact]
        public void OffersFromTheServerShowWithTheirTimerAndOneForCoinsIsBought()
        {
            StartGame();
            WinFirstLevel();
            var levelComplete = Window<UILevelCompleteWindow>("LevelComplete");
            // Up to 3600 frames for the win and the level complete window to open.
            Assert.True(PlayerLoop.RunUntil(() => levelComplete.IsWindowCompletelyOpen(), 3600));
            Program.Tap(levelComplete, "buttonBlock/continueButton");
            var popup = Window<UISpecialOfferPopup>("SpecialOfferPopup");
            var streak = Window<UIBaseWindow>("StreakConditionPopup");
            // Back in the village the streak's popup comes first; the player closes it.
            Assert.True(PlayerLoop.RunUntil(() =>
            {
                if (streak.IsWindowCompletelyOpen())
                {
                    Program.Tap(streak, "CloseButton");
                }
                return popup.IsWindowCompletelyOpen();
            }, 3000));
            // The first offer the server schedules is starter_pack, and its seconds left match the
            // offers' time to end.
            var offer = (SpecialOffer)popup._specialOffer;
            Assert.Equal("starter_pack", offer.Id);
            Assert.Equal(offer.GetSecondsLeft(), GameController.Instance.SpecialOffers.GetTimeToEnd());
            var timer = TimeSpan.FromSeconds(offer.GetSecondsLeft());
            // The timer text must start with whole hours and minutes, two digits each and each
            // followed by a colon: 5400 seconds gives "01:30:", the six characters compared.
            Assert.Equal(string.Format("{0:00}:{1:00}:", (int)timer.TotalHours, timer.Minutes), popup.GetComponentsInChildren<TMPro.TMP_Text>(true).Single(x => x.name == "_timerTextElement").text.Substring(0, 6));

            // Buying the starter pack moves the popup on to the next offer; the wait ends once a
            // different id is shown.
            Program.Tap(popup, "BuyButton");
            PlayerLoop.RunUntil(() => popup.IsWindowCompletelyOpen() && ((SpecialOffer)popup._specialOffer).Id != "starter_pack", 600);
            Assert.Equal("coins_for_boosters", ((SpecialOffer)popup._specialOffer).Id);
            // Its price is its coins; no old price shows.
            Assert.Equal("100", popup.GetComponentsInChildren<TMPro.TMP_Text>(true).Single(x => x.name == "_newPriceTextElement").text);
            Assert.False(popup.GetComponentsInChildren<Transform>(true).Single(x => x.name == "_oldPriceElement").gameObject.activeSelf);
            int coins = Progress.Coins;
            int bombs = GameController.Instance.GetBoosterCount(BoosterType.TwoBombs);

            // This offer is paid in coins, so one tap takes 100 coins and adds two TwoBombs
            // boosters with no frames run.
            Program.Tap(popup, "BuyButton");

            Assert.Equal(coins - 100, Progress.Coins);
            Assert.Equal(bombs + 2, GameController.Instance.GetBoosterCount(BoosterType.TwoBombs));
        }

        [Fact]
        public void EventsStartFromTheServersScheduleWithTheirButtonsOnTheHub()
        {
            StartGame();
            EventController events = GameController.Instance.EventController;
            // Waits until the controller holds events and all of them have started.
            Assert.True(PlayerLoop.RunUntil(() => events.Events.Count > 0 && events.Events.Values.All(x => x.IsStarted()), 600));

            var kinds = new[] { "piggy_bank", "triple_hamster", "hamster", "line", "halloween", "christmas", "valentine", "fairy_tale", "streak", "InfinityLevels", "TournamentEvent" };
            // The keys are sorted on both sides, so only the set of events is compared, for the
            // controller and for the hub's notification buttons alike.
            Assert.Equal(kinds.OrderBy(x => x), events.Events.Keys.OrderBy(x => x));
            Assert.Equal(kinds.OrderBy(x => x), Window<UIGameWindow>("GameUI").eventNotificationController.notifications.Keys.OrderBy(x => x));
        }

        [Fact]
        public void WonLevelCountsTowardTheStreak()
        {
            StartGame();
            var streak = GameController.Instance.EventController.GetEvent<global::Streak.StreakEventItem>();
            Assert.True(PlayerLoop.RunUntil(() => streak.IsStarted(), 600));
            // The streak starts at 0 and the first won level makes it 1.
            Assert.Equal(0, streak.CurrentLevel);

            WinFirstLevel();

            Assert.Equal(1, streak.CurrentLevel);
        }

        [Fact]
        public void WonLevelsCoinsFlyIntoThePiggyBank()
        {
            StartGame();
            var piggy = GameController.Instance.EventController.GetEvent<global::PiggyBank.PiggyBankEventItem>();
            Assert.True(PlayerLoop.RunUntil(() => piggy.IsStarted(), 600));

            WinFirstLevel();

            var flight = Window<UIBaseWindow>("PiggyBankPart");
            // The coins fly in the PiggyBankPart window; after it has opened and closed, the
            // piggy's balance equals the coins reward of the level just won.
            Assert.True(PlayerLoop.RunUntil(() => flight.IsWindowCompletelyOpen(), 1200));
            Assert.True(PlayerLoop.RunUntil(() => flight.IsWindowCompletelyClosed(), 1200));
            Assert.Equal(SessionAssistant.Instance.logic.Rewards.Find(x => x.type == SoftCurrencyType.Coins).count, piggy.Balance);
        }

        [Fact]
        public void FairyTalesPageLevelIsPlayedFromItsBookAndCounts()
        {
            StartGame();
            var fairyTale = (global::FairyTale.FairyTaleEventItem)GameController.Instance.EventController.GetByKey("fairy_tale");
            Assert.True(PlayerLoop.RunUntil(() => fairyTale.IsStarted(), 600));
            var book = fairyTale.GetFairyTaleMainPopup();
            // The hub's event button opens its start popup, whose play button opens the book.
            Window<UIGameWindow>("GameUI").eventNotificationController.notifications["fairy_tale"].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            var start = Window<UIFairyTaleStartPopup>("FairyTaleStartPopup");
            Assert.True(PlayerLoop.RunUntil(() => start.IsWindowCompletelyOpen(), 600));
            start.playButton.onClick.Invoke();
            // The book's match-3 button opens the level's tasks window, from which the page's
            // level is played.
            book.GetComponentInChildren<UIMatch3FairyTaleEventButton>().button.onClick.Invoke();
            var tasks = Window<UIEventsMatch3TasksWindow>("EventTasksForLevel");
            Assert.True(PlayerLoop.RunUntil(() => tasks.IsWindowCompletelyOpen(), 600));

            tasks.playButton.onClick.Invoke();
            WinLevel();

            // After the win the current page's level setting is 2.
            Assert.Equal(2, fairyTale.CurrentPage.Match3DataSettings.level);
        }

        [Fact]
        public void WonInfinityLevelMovesItsBlockAndTheFullBlocksStage()
        {
            StartGame();
            var infinity = (InfinityLevelsEventItem)GameController.Instance.EventController.GetByKey("InfinityLevels");
            Assert.True(PlayerLoop.RunUntil(() => infinity.IsStarted(), 600));
            LevelBlock block = infinity.GetPart<InfinityLevelEventPart>().GetBlock();
            // The block's last level.
            block.currentLevel = block.maxLevel - 1;
            var popup = Window<UIInfinityLevelsPopup>("InfinityLevelsPopup");
            Window<UIGameWindow>("GameUI").eventNotificationController.notifications["InfinityLevels"].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(PlayerLoop.RunUntil(() => popup.IsWindowCompletelyOpen(), 600));
            popup.match3Button.button.onClick.Invoke();
            var tasks = Window<UIMatch3TaskWindow>("TasksForLevel");
            Assert.True(PlayerLoop.RunUntil(() => tasks.IsWindowCompletelyOpen(), 600));
            // Plays and wins the block's last level, then continues back to the village.
            Program.Tap(tasks, "PlayButton");
            WinLevel();
            var levelComplete = Window<UILevelCompleteWindow>("LevelComplete");
            Assert.True(PlayerLoop.RunUntil(() => levelComplete.IsWindowCompletelyOpen(), 3600));
            Program.Tap(levelComplete, "buttonBlock/continueButton");

            // Back in the village the event's window opens on the next stage, its level button playable again.
            Assert.True(PlayerLoop.RunUntil(() => popup.IsWindowCompletelyOpen() && block.stage == 1, 3000));
            PlayerLoop.RunFrames(10);
            // The next stage's block runs from 5 to 9 with its current level at 5, and the stage
            // text counts from 1, so stage index 1 shows "Stage 2".
            Assert.Equal(new[] { 5, 5, 9 }, new[] { block.currentLevel, block.minLevel, block.maxLevel });
            Assert.Equal("Stage 2", popup.GetComponentInChildren<UIStageInfinityLevelsEventItemHandler>().stageText.text);
            Assert.True(popup.match3Button.button.interactable);
        }

        [Fact]
        public void ChristmasWindowsLevelButtonPlaysItsLevelAndTheHolidayCountsIt()
        {
            StartGame();
            var christmas = (HolidayEventItem)GameController.Instance.EventController.GetByKey("christmas");
            Assert.True(PlayerLoop.RunUntil(() => christmas.IsStarted(), 600));
            var popup = Window<UISpecialEventPopup>("ChristmasPopup");
            Window<UIGameWindow>("GameUI").eventNotificationController.notifications["christmas"].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(PlayerLoop.RunUntil(() => popup.IsWindowCompletelyOpen(), 600));
            // The count shows as the progress line's elements whose "done" state is shown.
            Func<int> done = () => ((UIProgressLine)popup.progressBar).elements.Count(x => x.GetState(2).activeInHierarchy);
            int doneBefore = done();
            Program.Tap(popup, "match3Button/button");
            var tasks = Window<UIEventsMatch3TasksWindow>("EventTasksForLevel");
            Assert.True(PlayerLoop.RunUntil(() => tasks.IsWindowCompletelyOpen(), 600));
            tasks.playButton.onClick.Invoke();
            WinLevel();

            var levelComplete = Window<UILevelCompleteWindow>("LevelComplete");
            Assert.True(PlayerLoop.RunUntil(() => levelComplete.IsWindowCompletelyOpen(), 3600));
            Program.Tap(levelComplete, "buttonBlock/continueButton");

            // Back in the village the hub's button opens the window again, which keeps the count.
            Assert.True(Program.Run("the village again", Program.InVillage));
            Window<UIGameWindow>("GameUI").eventNotificationController.notifications["christmas"].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.True(PlayerLoop.RunUntil(() => popup.IsWindowCompletelyOpen(), 600));
            Assert.Equal(1, christmas.CurrentLevel);
            Assert.Equal(doneBefore + 1, done());
        }

        [Fact]
        public void TrainingOpensWithPaintHouseAndItsLevelCounts()
        {
            StartGame();
            var journal = Window<UIQuestJournalWindow>("Journal");
            Program.Tap(Window<UIGameWindow>("GameUI"), "journalButton");
            Assert.True(PlayerLoop.RunUntil(() => journal.IsWindowCompletelyOpen(), 600));
            // Before PaintHouse is complete, the training button opens ContentLockedPopup.
            journal.TrainingButton.onClick.Invoke();
            Assert.True(PlayerLoop.RunUntil(() => Window<UIBaseWindow>("ContentLockedPopup").IsWindowCompletelyOpen(), 600));
            Program.Tap(Window<UIBaseWindow>("ContentLockedPopup"), "CloseButton");
            // Marked complete directly; the journal is closed and opened again so it checks the
            // quest once more.
            Assets.Scripts.Quests.QuestSystem.Instance.GetQuestByName("PaintHouse").Status = Assets.Scripts.Quests.Quest.State.Complete;
            // The journal checks the quest as it opens.
            Program.Tap(journal, "_backTab");
            Assert.True(PlayerLoop.RunUntil(() => journal.IsWindowCompletelyClosed(), 600));
            Program.Tap(Window<UIGameWindow>("GameUI"), "journalButton");

            WinDogsTask(journal);

            // One won task level raises dog_sit's progress to 1.
            Assert.Equal(1, Training.TrainingController.Instance.GetTrainingItem("dog_sit").upgrade.upgrade.currentProgress);
        }

        // From the journal the player starts the dog's first task, plays its level and wins it.
        private static void WinDogsTask(UIQuestJournalWindow journal)
        {
            // Picks the first animal and then its first task in the training container's button
            // lists; the journal must already be open.
            journal.TrainingButton.onClick.Invoke();
            journal.trainingTypeContainer.animalBtnsParent.GetComponentInChildren<UIAnimalSchoolElement>().btn.onClick.Invoke();
            journal.trainingTypeContainer.taskBtnsParent.GetComponentInChildren<UIAnimalSchoolTaskElement>().btn.onClick.Invoke();
            var tasks = Window<UIMatch3TaskWindow>("TasksForLevel");
            Assert.True(PlayerLoop.RunUntil(() => tasks.IsWindowCompletelyOpen(), 600));
            Program.Tap(tasks, "PlayButton");
            WinLevel();
            Assert.True(PlayerLoop.RunUntil(() => Window<UILevelCompleteWindow>("LevelComplete").IsWindowCompletelyOpen(), 3600));
        }

        [Fact]
        public void TrainingSharePopupWritesItsPictureAndClosesOnFacebooksAnswer()
        {
            StartGame();
            Assets.Scripts.Quests.QuestSystem.Instance.GetQuestByName("PaintHouse").Status = Assets.Scripts.Quests.Quest.State.Complete;
            // The dog's first task: its three levels won from the journal, the village shows the task's share popup.
            var journal = Window<UIQuestJournalWindow>("Journal");
            // Three passes, each opening the journal, winning the task's level and returning to
            // the village before the next.
            for (int level = 1; level <= 3; level++)
            {
                Program.Tap(Window<UIGameWindow>("GameUI"), "journalButton");
                Assert.True(PlayerLoop.RunUntil(() => journal.IsWindowCompletelyOpen(), 600));
                WinDogsTask(journal);
                Program.Tap(Window<UILevelCompleteWindow>("LevelComplete"), "buttonBlock/continueButton");
                Assert.True(Program.Run("the village", Program.InVillage));
            }
            var popup = Window<UITrainingSharePopup>("TrainingSharePopup");
            Assert.True(PlayerLoop.RunUntil(() => popup.IsWindowCompletelyOpen(), 600));

            // The native share button writes share_village.png to the persistent data folder; the
            // second share button's answer then closes the popup.
            Program.Tap(popup, "SharingNativeButton");
            PlayerLoop.RunFrames(10);
            Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "share_village.png")));
            Program.Tap(popup, "SharingToFacebookButton");
            PlayerLoop.RunFrames(30);
            Assert.False(popup.IsWindowVisible());
        }

        [Fact]
        public void ShopTabSellsABuildingSkinForCoinsAndRefusesItForTooFew()
        {
            StartGame();
            // OpenShop's start cutscene shows the shop's tutorial, which unlocks the journal's shop tab.
            var quest = Assets.Scripts.Quests.QuestSystem.Instance.GetQuestByName("OpenShop");
            // Set to Available before Start, so the quest starts from this state.
            quest.Status = Assets.Scripts.Quests.Quest.State.Available;
            quest.Start();
            UIFUEObjectOpenShop fue = null;
            Assert.True(PlayerLoop.RunUntil(() => (fue = UnityEngine.Object.FindObjectOfType<UIFUEObjectOpenShop>()) != null, 600));
            Program.Tap(fue, "JournalButton");
            var journal = Window<UIQuestJournalWindow>("Journal");
            Assert.True(PlayerLoop.RunUntil(() => journal.IsWindowCompletelyOpen(), 600));
            Program.Tap(fue, "ShopTab");
            // The shop tab's single container holds the HouseRed skin priced at 100 coins.
            var item = journal.shopTypeContainer.shopItemsPanel.containers.Single().GetAllItems()["HouseRed"];
            Assert.Equal("100", item.prices[0].priceText.text);
            // Taking 60 leaves 40, too few: the buy opens the bank instead and takes nothing, so
            // the player began with 100.
            GameController.Instance.TrySubstractCurrency(60, SoftCurrencyType.Coins);

            item.prices[0].button.onClick.Invoke();
            PlayerLoop.RunFrames(30);
            Assert.True(Window<UIBaseWindow>("BankPopup").IsWindowVisible());
            Assert.Equal(40, Progress.Coins);
            Program.Tap(Window<UIBaseWindow>("BankPopup"), "CloseButton");
            GameController.Instance.AddCurrency(60, SoftCurrencyType.Coins);
            // With the 60 added back (100), the buy opens the customize window, and accepting
            // there spends all 100, marks the item bought and the building's skin purchased.
            item.prices[0].button.onClick.Invoke();
            var customize = Window<UICustomizeBuildingShopWindow>("CustomizeBuildingShop");
            Assert.True(PlayerLoop.RunUntil(() => customize.IsWindowVisible(), 600));
            Program.Tap(customize, "AcceptButton");

            Assert.Equal(0, Progress.Coins);
            Assert.Equal(global::Shop.Status.bought, item.Origin.status);
            Assert.True(GameController.Instance.Locations.GetBuildingByName("House").SkinOptions["HouseRed"].Purchased);
        }

        /// <summary>
        /// Sums the counts of every BoosterType, so a reward of any booster kind shows in the
        /// total.
        /// </summary>
        private static int Boosters => Enum.GetValues(typeof(BoosterType)).Cast<BoosterType>().Sum(x => GameController.Instance.GetBoosterCount(x));

        [Fact]
        public void BakeryBuiltByItsQuestPaysTheChosenChestByItsIncomeButtonAndRestartsItsTimer()
        {
            StartGame();
            var bakery = (Business.TimedRewardBusinessItem)GameController.Instance.BuildManager.GetItemWithName("Bakery");
            Assert.False(bakery.Ready());
            // BuildBakery's start cutscene builds it and shows the building's popup, which the player closes.
            var quest = Assets.Scripts.Quests.QuestSystem.Instance.GetQuestByName("BuildBakery");
            // As with OpenShop, set to Available before Start.
            quest.Status = Assets.Scripts.Quests.Quest.State.Available;
            quest.Start();
            var progress = Window<UIBaseWindow>("BuildingProgressPopup");
            Assert.True(PlayerLoop.RunUntil(() => progress.IsWindowCompletelyOpen(), 600));
            Program.Tap(progress, "CloseButton");
            Assert.Equal(Business.BusinessItem.State.Built, bakery.state);
            Assert.True(bakery.Ready());
            int boosters = Boosters;
            // Built, its timer has run: its income button shows over it, and the player taps it.
            var income = bakery.businessBuilding.GetComponent<Business.BusinessIncomeButton>().incomeButton;
            // One frame lets the income button update before its active state is read.
            PlayerLoop.RunFrames(1);
            Assert.True(income.gameObject.activeInHierarchy);

            income.onClick.Invoke();
            var popup = Window<UIBusinessRewardPopup>("BusinessRewardPopup");
            Assert.True(PlayerLoop.RunUntil(() => popup.IsWindowCompletelyOpen(), 600));
            var chests = popup.GetComponentsInChildren<UIAnimatedSendingChest>();
            // The reward popup offers three chests; the first one's first product count is the
            // booster increase checked once the popup closes.
            Assert.Equal(3, chests.Length);
            Program.Tap(chests[0], "button");

            Assert.True(PlayerLoop.RunUntil(() => popup.IsWindowCompletelyClosed(), 1200));
            Assert.Equal(boosters + chests[0].Products[0].Count, Boosters);
            // The timer restarts with time left, so after one more frame the income button is
            // hidden again.
            Assert.True(bakery.GetLeftTime() > 0);
            PlayerLoop.RunFrames(1);
            Assert.False(income.gameObject.activeInHierarchy);
        }

        /// <summary>
        /// Builds a GiftNode paying value of the given currency; CurrencySource's type is written
        /// through its private m_CurrencyType field by reflection.
        /// </summary>
        private static GiftNode Gift(SoftCurrencyType type, int value)
        {
            var source = ScriptableObject.CreateInstance<CurrencySource>();
            typeof(CurrencySource).GetField("m_CurrencyType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(source, type);
            var gift = ScriptableObject.CreateInstance<GiftNode>();
            gift.source = source;
            gift.value = value;
            return gift;
        }

        [Fact]
        public void GiftPackAddsEachRewardToTheCurrenciesOnce()
        {
            // Each gift is applied once: 30 coins and 2 stars over the starting counts, no more.
            NewPlayer();
            var pack = ScriptableObject.CreateInstance<GiftsPack>();
            pack.giftList.Add(Gift(SoftCurrencyType.Coins, 30));
            pack.giftList.Add(Gift(SoftCurrencyType.Stars, 2));
            int coins = Progress.Coins;
            int stars = Progress.GetCurrency(SoftCurrencyType.Stars);

            pack.ApplyAllGifts();

            Assert.Equal(coins + 30, Progress.Coins);
            Assert.Equal(stars + 2, Progress.GetCurrency(SoftCurrencyType.Stars));
        }

        /// <summary>
        /// Builds an event whose start and end are offsets from DateTimeUtils.GetCurrentTime;
        /// negative offsets lie in the past.
        /// </summary>
        private static SpecialEventItem Event(int startsIn, int endsIn)
        {
            var item = ScriptableObject.CreateInstance<SpecialEventItem>();
            item.StartDate = DateTimeUtils.GetCurrentTime() + startsIn;
            item.EndDate = DateTimeUtils.GetCurrentTime() + endsIn;
            return item;
        }

        private static WinningStreakConditionNode Streak(int minValue)
        {
            var node = ScriptableObject.CreateInstance<WinningStreakConditionNode>();
            node.minValue = minValue;
            return node;
        }

        [Fact]
        public void EventRunsBetweenItsDates()
        {
            NewPlayer();
            // Started 60 before now and ending 60 after, it is running. One that starts later is
            // not available, and one whose end has passed has ended.
            SpecialEventItem running = Event(-60, 60);
            Assert.True(running.IsAvailable());
            Assert.False(running.IsEventEnd());

            Assert.False(Event(60, 120).IsAvailable());
            Assert.True(Event(-120, -60).IsEventEnd());
        }

        [Fact]
        public void EventConditionsGateItsStartAndCanEndItEarly()
        {
            NewPlayer();
            SpecialEventItem item = Event(-60, 60);
            // The start needs a winning streak of 3, and a streak of 5 ends the event early: at 3
            // it is available but not ended, at 5 it has ended though its end date is still ahead.
            item.conditions.Add(Streak(3));
            item.conditionsEnd.Add(Streak(5));

            Assert.False(item.IsAvailable());
            Progress.WinningStreak = 3;
            Assert.True(item.IsAvailable());
            Assert.False(item.IsEventEnd());
            Progress.WinningStreak = 5;
            Assert.True(item.IsEventEnd());
        }
    

        // No view reaches a training step's buy (the journal's task rows only play), so the step is bought as its item does.
        [Fact]
        public void DogSitStepIsBoughtForItsKeysAndRefusedForTooFew()
        {
            StartGame();
            var dogSit = Training.TrainingController.Instance.GetTrainingItem("dog_sit");
            // Two keys are added before buying.
            GameController.Instance.AddCurrency(2, SoftCurrencyType.Keys);

            // The first step costs one key; the second costs two, one more than is left.
            dogSit.BuyAction();
            dogSit.BuyAction();
            // After both calls progress is 1 and one key remains, so the second call took nothing.
            Assert.Equal(1, dogSit.upgrade.upgrade.currentProgress);
            Assert.Equal(1, Progress.GetCurrency(SoftCurrencyType.Keys));
        }
    }
}
