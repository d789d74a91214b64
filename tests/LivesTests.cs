/*
 * Drives a started game through its lives, daily bonus, reward chest, lives inbox and quest mail,
 * then asserts on stored progress and on window state. Each test begins with StartGame and
 * advances the game by running a fixed number of frames after each tap or call, giving window
 * animations and callbacks time to finish before the asserts. The inbox tests first create other
 * players through Post and LifeFromAnotherPlayer, so their gifts or requests are on the server
 * before the hub's notification is tapped. Progress, Hub and Keys look up the current singletons
 * again on every access.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Assets.Scripts.Core;
using Assets.Scripts.Quests;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The village's lives, daily bonus, chest and mail, from the shipped packs, cutscenes and windows of a started game.
    public class LivesTests : TestWorld
    {
        /// <summary>
        /// Expression-bodied, so each read goes back to StorageController.Instance and sees the
        /// progress object current at that moment.
        /// </summary>
        private static ProgressData Progress => StorageController.Instance.Progress;

        /// <summary>
        /// The village's main window, found by its registered name; the taps below address its
        /// children by path from it.
        /// </summary>
        private static UIGameWindow Hub => UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");

        private static int Keys => Progress.GetCurrency(SoftCurrencyType.Keys);

        [Fact]
        public void InfinityLivesPackSparesLivesForItsTime()
        {
            StartGame();
            GameController game = GameController.Instance;
            // Spends one life first, so the count is 4 and not full; after the pack this same call
            // has to leave the count unchanged.
            Assert.True(game.TrySubstractHeart());
            Assert.Equal(4, game.GetLivesAmount());

            game.ProductsStorage.GetPack("InfinityLives").Use();
            // Seventy frames let the pack take effect and the hub show its icon. The time left is
            // accepted anywhere from 3590 to 3600 seconds, an hour less up to ten seconds.
            PlayerLoop.RunFrames(70);

            Assert.InRange(game.GetInfinityLivesTimeLeft<StandardLives>(), 3590, 3600);
            Assert.True(Hub.infinityLivesIcon.gameObject.activeSelf);
            int lives = game.GetLivesAmount();
            Assert.True(game.TrySubstractHeart());
            Assert.Equal(lives, game.GetLivesAmount());
        }

        [Fact]
        public void DailyBonusOfANewDayIsGrantedOnce()
        {
            StartGame();
            DailyBonusController bonus = DailyBonusController.Instance;
            var popup = UIMainController.Instance.GetWindow<UIDailyBonusPopup>("DailyBonusPopup");
            Assert.False(popup.IsWindowVisible());

            // Moving lastTime back by a day (24 × 60 × 60 = 86400 seconds) makes the bonus due,
            // and calling Subscribe again makes the controller check and open the popup.
            bonus.lastTime -= 24 * 60 * 60;
            bonus.Subscribe();
            PlayerLoop.RunFrames(120);
            Assert.True(popup.IsWindowCompletelyOpen());
            int coins = Progress.Coins;

            // The tapped button is the day named by the popup's own rewardDay, so the test follows
            // whichever day the save is on; that day pays 20 coins.
            Program.Tap(popup, "layout/Day" + popup.rewardDay);
            PlayerLoop.RunFrames(60);
            Assert.Equal(coins + 20, Progress.Coins);

            // Reopening the popup, tapping the same day and subscribing again must not pay twice,
            // so the coins stay at the first count plus 20.
            popup.OpenPopup();
            PlayerLoop.RunFrames(60);
            Program.Tap(popup, "layout/Day" + popup.rewardDay);
            bonus.Subscribe();
            PlayerLoop.RunFrames(60);
            Assert.Equal(coins + 20, Progress.Coins);
        }

        [Fact]
        public void ChestOfTheTenthLevelOpensOnceAndLocksUntilTheTwentieth()
        {
            StartGame();
            var locked = UIMainController.Instance.GetWindow<UIRewardLockedPopup>("RewandLockedPopup");
            Program.Tap(Hub, "rewardChestButton");
            PlayerLoop.RunFrames(30);
            // With no levels done, tapping the chest opens the locked popup, which counts 0 of 10.
            Assert.Equal("0/10", locked.levelsToComplete.text);
            Program.Tap(locked, "CloseButton");

            // Level 11 is the one after the tenth, so the same tap now opens the chest popup
            // instead.
            Progress.Match3Level = 11;
            int coins = Progress.Coins;
            Program.Tap(Hub, "rewardChestButton");
            PlayerLoop.RunFrames(30);
            UIRewardChestPopup chest = UIMainController.Instance.GetWindow<UIRewardChestPopup>("RewardChestPopup");
            Program.Tap(chest, "OpenAdditionalButton");
            PlayerLoop.RunFrames(120);

            // The chest's reward, seen after 120 frames: 100 coins, one key and a running period
            // of infinite standard lives.
            Assert.Equal(coins + 100, Progress.Coins);
            Assert.Equal(1, Keys);
            Assert.True(GameController.Instance.IsInfiniteLivesActive<StandardLives>());
            // Once the gift is collected the chest locks again and the locked popup counts toward
            // the twentieth level: 10/20.
            Program.Tap(chest, "GetGiftButton");
            Program.Tap(Hub, "rewardChestButton");
            PlayerLoop.RunFrames(30);
            Assert.Equal("10/20", locked.levelsToComplete.text);
        }

        /// <summary>
        /// Posts a JSON body to the named method of the local server's v2 API and blocks for the
        /// reply through Send and Result. A given session goes into the Authorization header after
        /// the game's session scheme word. The reply body is parsed as JSON whatever its status,
        /// and callers read fields from it.
        /// </summary>
        private static JObject Post(string method, JObject body, string session = null)
        {
            using var http = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Post, "http://127.0.0.1:18080/v2/" + method) { Content = new StringContent(body.ToString(), Encoding.UTF8) };
            if (session != null)
            {
                request.Headers.TryAddWithoutValidation("Authorization", ConstantsNetwork.SESSION_AUTH + " " + session);
            }
            return JObject.Parse(http.Send(request).Content.ReadAsStringAsync().Result);
        }

        // Another player, with an account of their own on the server and a save naming them, sends this one a life (or asks for one).
        private static void LifeFromAnotherPlayer(string name, string type = "gift")
        {
            // An empty login body answers with a new session, which the next two posts use as this
            // other player.
            string session = (string)Post(ConstantsNetwork.LINK_LOGIN, new JObject())["data"]["session"];
            var save = new SaveUserData();
            // The save's user input keyed "name" carries the sender's name, which the inbox rows
            // show.
            save.userData.userInputs.Add(new UserData.UserInput { key = "name", name = name });
            Post(ConstantsNetwork.UPLOAD_SAVES, JObject.Parse(JsonUtility.ToJson(new SaveRequest { state = save })), session);
            // Addressed to GameServer.Instance.GetActualId, this game's own id, so it reaches this
            // player; type is "gift" to send a life or "request" to ask for one.
            var gift = new JObject { ["type"] = type, ["ids"] = new JArray(GameServer.Instance.GetActualId) };
            Assert.Equal("ok", (string)Post(ConstantsNetwork.GIFTS_SEND, gift, session)["status"]);
        }

        [Fact]
        public void LivesInboxListsOtherPlayersGiftsAndReopensAfterOneIsAccepted()
        {
            StartGame();
            GameController game = GameController.Instance;
            // Two lives are spent so accepting one can be seen: from 5, two spends leave 3, and
            // the accepted gift makes 4.
            Assert.True(game.TrySubstractHeart());
            Assert.True(game.TrySubstractHeart());
            LifeFromAnotherPlayer("Anna");
            LifeFromAnotherPlayer("Ben");
            var errors = new List<string>();
            // Keeps every message that is neither a plain log nor a warning, so an error or
            // exception logged while the inbox opens, accepts or closes fails the test at its end.
            Application.LogCallback log = (text, stack, type) =>
            {
                if (type != LogType.Log && type != LogType.Warning)
                {
                    errors.Add(text);
                }
            };
            Application.logMessageReceived += log;
            var inbox = UIMainController.Instance.GetWindow<UILivesInboxPopup>("LivesInboxPopup");
            try
            {
                // Each row names its sender; Anna's gift is accepted on the second opening.
                string[][] listed = { new[] { "Anna", "Ben" }, new[] { "Anna", "Ben" }, new[] { "Ben" } };
                // Three openings. The first shows opening and closing alone leaves both rows; on
                // the second the first row is accepted; the third lists only the sender left.
                for (int open = 0; open < listed.Length; open++)
                {
                    Program.Tap(Hub, "notificationsPanel/heartsNotificationElement");
                    PlayerLoop.RunFrames(60);
                    Assert.True(inbox.IsWindowCompletelyOpen());
                    Assert.Equal(listed[open], inbox.RequestsContainer.GetAllItems().Values.Select(x => x.NameTextElement.text));
                    if (open == 1)
                    {
                        // Invoking the row Button's onClick directly, as a tap on it would.
                        inbox.RequestsContainer.GetAllItems().Values.First().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                        PlayerLoop.RunFrames(30);
                        Assert.Equal(4, game.GetLivesAmount());
                    }
                    Program.Tap(inbox, "CloseButton");
                    PlayerLoop.RunFrames(30);
                }
            }
            finally
            {
                // Detached in finally, so a failed assert does not leave the handler attached to
                // the static event.
                Application.logMessageReceived -= log;
            }
            Assert.Empty(errors);
        }

        [Fact]
        public void LivesInboxClosesOnceItsLastRequestIsAnsweredWithALife()
        {
            StartGame();
            // Both other players ask for a life instead of sending one.
            LifeFromAnotherPlayer("Anna", "request");
            LifeFromAnotherPlayer("Ben", "request");
            var inbox = UIMainController.Instance.GetWindow<UILivesInboxPopup>("LivesInboxPopup");
            Program.Tap(Hub, "notificationsPanel/heartsNotificationElement");
            PlayerLoop.RunFrames(60);
            // Each pass answers the first row with a life. The loop value is the sender expected
            // to remain; null means none, and then the inbox must have closed and list no rows.
            foreach (string left in new[] { "Ben", null })
            {
                inbox.RequestsContainer.GetAllItems().Values.First().GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                PlayerLoop.RunFrames(60);
                Assert.Equal(left != null, inbox.IsWindowVisible());
                Assert.Equal(left == null ? new string[0] : new[] { left }, inbox.RequestsContainer.GetAllItems().Values.Select(x => x.NameTextElement.text));
            }
        }

        [Fact]
        public void MailOfAQuestsCutsceneIsShownInTheVillageAndRead()
        {
            StartGame();
            GameObject badge = Hub.notificationsPanel.mailNotificationElement.gameObject;
            foreach (string id in new[] { "ClearPath", "BuildHouse", "PaintHouse" })
            {
                // Checked before each quest completes, so the badge stays hidden through the first
                // two quests' cutscenes and shows only after the third.
                Assert.False(badge.activeInHierarchy);
                Quest quest = QuestSystem.Instance.GetQuestByName(id);
                quest.Start();
                quest.Complete();
                PlayerLoop.RunFrames(60);
            }
            Assert.True(badge.activeInHierarchy);

            // Opening the mail shows the letter of the last quest completed and clears the badge;
            // the letter's action button then closes the popup.
            Program.Tap(Hub, "notificationsPanel/mailNotificationElement");
            PlayerLoop.RunFrames(30);
            var letter = UIMainController.Instance.GetWindow<UIMailPopup>("MailPopup").GetComponentInChildren<UIMailWithText>();
            Assert.Equal("Thank you for painting the house!", letter.mainText.text);
            Assert.False(badge.activeInHierarchy);
            Program.Tap(letter, "ActionButton");
            PlayerLoop.RunFrames(30);
            Assert.False(UIMainController.Instance.GetWindow("MailPopup").IsWindowVisible());
        }
    }
}
