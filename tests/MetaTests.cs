/*
 * Runs the village meta-game end to end against LocalGameServer: tournaments with their result and
 * prize windows, analytics, notifications, language, avatar and event levels. Restart models a new
 * launch. It clears the player loop, the static fields the old run left set and the local save,
 * then loads GameStart again while LocalGameServer keeps its data. This lets several players score
 * on one server, each after PlayerPrefs.DeleteAll. Server requests go through Answer, which hands
 * the request a callback and runs frames until it is called. Every such wait is bounded by
 * RunUntil's 3600 frames and ends in an assertion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Area730.Notifications;
using Core.InputModule.InputAdapter;
using Match3Engine;
using Tournaments.Network;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    // The meta-game from the start, against the stand-in server.
    public class MetaTests : TestWorld
    {
        // The game started again in a new process on this device (or on another, once its prefs are gone); the server
        // keeps running.
        private static void Restart()
        {
            // The old run's player loop is reset first, then its statics are cleared.
            PlayerLoop.Reset();
            // Static fields outlive a scene load in one test process, unlike in a new process, so
            // the GameServer singleton, the two static events and the store controller are nulled
            // for the new run to build afresh and old subscribers stop being called.
            typeof(GameServer).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(GameController).GetField("OnChapterSwitchEvent", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(UIMainController).GetField("OnWindowAdded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(MobileStorePaymentSystem).GetField("_mStoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // Only the local save is cleared here; PlayerPrefs stay unless the caller deletes them
            // first.
            GlobalStorageController.Instance.LocalStorage.ClearSave();
            // Scenes are registered again before GameStart is loaded by name.
            Scenes.Register();
            SceneManager.LoadScene("GameStart");
            // Returns once the village is reached, so tests act on the hub straight after.
            Assert.True(Program.Run("the village", Program.InVillage));
        }

        // A won level's window waits for the cascades that chance drops in, up to some 1000 frames.
        private static void RunUntil(Func<bool> done)
        {
            // Checks done before each frame and stops after 3600 frames; the final assertion fails
            // the test if done still does not hold.
            for (int i = 0; i < 3600 && !done(); i++)
            {
                PlayerLoop.RunFrame();
            }
            Assert.True(done());
        }

        private static T Answer<T>(Action<Action<T>> request) where T : class
        {
            T answer = null;
            // The callback stores the response, which may arrive in a later frame that RunUntil
            // waits for; T is a class, so null marks no answer yet.
            request(x => answer = x);
            RunUntil(() => answer != null);
            return answer;
        }

        private static TournamentsResponce Score(int points)
        {
            // A single score for the "day" tournament type with the given points.
            var scores = new List<TournamentScoreData> { new TournamentScoreData { type = "day", value = points } };
            return Answer<TournamentsResponce>(x => GameServer.Instance.TournamentServer.AddTournamentScore(scores, x));
        }

        [Fact]
        public void TournamentIsJoinedByScoreRankedAgainstOtherPlayersAndItsPrizeTakenOnce()
        {
            StartGame();
            // The first score joins the player, so the one tournament in the answer carries 3.
            Assert.Equal(3, Score(3).data.Single().s);

            // Another player, on another device.
            PlayerPrefs.DeleteAll();
            Restart();
            // Prefs deleted before this Restart make this run a new player on the same server.
            UserTournamentData day = Score(5).data.Single();
            // The second player's day tournament is active, scored 5, with n of 1.
            Assert.Equal(new[] { "active", "5", "1" }, new[] { day.st, day.s.ToString(), day.n.ToString() });

            TournamentLeaderBoardData board = Answer<TournamentLeaderBoardResponce>(GameServer.Instance.TournamentServer.GetLeaderBoards).data.Single();
            Assert.Equal(day.id, board.id);
            // Ranked highest first: the new player's 5 above the first player's 3, and only the 5
            // is marked as the caller's.
            Assert.Equal(new[] { 5, 3 }, board.list.Select(x => x.score));
            Assert.Equal(new[] { true, false }, board.list.Select(x => x.mine));

            // The round ends; the game started again shows the result with the first place's prize (100 coins) and takes it.
            LocalGameServer.EndRounds();
            // This Restart keeps prefs, so the second player, first with 5, is the one shown the
            // result.
            Restart();
            var result = UIMainController.Instance.GetWindow<UITournamentRewardPopup>("TournamentRewardPopup");
            // Waits for the continue button itself, which shows after the popup opens.
            RunUntil(() => result.transform.Find("_tapToContinueButton").gameObject.activeSelf);
            Program.Tap(result, "_tapToContinueButton");
            // Then the round's league.
            var league = UIMainController.Instance.GetWindow<UIBaseWindow>("TournamentResultPopup");
            RunUntil(league.IsWindowCompletelyOpen);
            Program.Tap(league, "CloseButton");
            // Waits until the tournament event has no unprocessed tournament left, so the coins
            // are read after the prize is handled.
            RunUntil(() => ((TournamentEventItem)GameController.Instance.EventController.Events["TournamentEvent"]).GetFirstTournamentProcessed() == null);
            // 200 coins: the prize's 100 on top of 100.
            Assert.Equal(200, GameController.Instance.GetCoins());
            // Finishing the same tournament again is answered with code 102 instead of a second
            // prize.
            Assert.Equal(102, Answer<UserTournamentResponce>(x => GameServer.Instance.TournamentServer.FinishTournament(day.id, x)).code);
        }

        [Fact]
        public void HubsTournamentButtonOpensItsWindowWithThePlayersRanked()
        {
            StartGame();
            Score(3);
            // Two more players, on other devices.
            PlayerPrefs.DeleteAll();
            Restart();
            Score(5);
            PlayerPrefs.DeleteAll();
            Restart();
            // Scores 3, 5 and 4 come from three players; the last, with 4, is the one playing.
            Score(4);

            // The hub's tournament notification is clicked as a button, which opens
            // TournamentPopup.
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").eventNotificationController.notifications["TournamentEvent"].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            var popup = UIMainController.Instance.GetWindow<UITournamentPopup>("TournamentPopup");
            RunUntil(popup.IsWindowCompletelyOpen);
            // 60 more frames let the player rows fill in after the window opens.
            PlayerLoop.RunFrames(60);

            // The player's own highlighted row is left out, so only the ranked rows remain.
            var rows = popup.usersContainer.GetComponentsInChildren<Tournaments.UI.UITournamentUser>().Where(x => !(x is Tournaments.UI.UITournamentUserSelf));
            Assert.Equal(new[] { 5, 4, 3 }, rows.Select(x => x.Origin.score));
            // The current player, with 4, sits second, between 5 and 3.
            Assert.Equal(2, popup.usersContainer.SelfPosition);
        }

        [Fact]
        public void TournamentsPlayOnTheFirstOpenShowsTheRoundsTimeLeftAndOpensALevelsTasks()
        {
            StartGame();
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").eventNotificationController.notifications["TournamentEvent"].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            var popup = UIMainController.Instance.GetWindow<UITournamentPopup>("TournamentPopup");
            RunUntil(popup.IsWindowCompletelyOpen);
            // The day round, not joined before a first score, ends at midnight (UTC).
            Func<string> left = () =>
            {
                // Seconds to the next UTC midnight from the time's remainder of a day: at
                // 22:30:00, 86400 - 81000 = 5400 seconds, shown as "1h 30m"; under an hour, 125
                // seconds shows as "2m 5s".
                var t = TimeSpan.FromSeconds(86400 - DateTimeUtils.GetCurrentTime() % 86400);
                return t.Hours > 0 ? t.Hours + "h " + t.Minutes + "m" : t.Minutes + "m " + t.Seconds + "s";
            };
            // Waits until the popup's timer text equals the same computation, since the text is
            // set after the window opens.
            RunUntil(() => popup.timerTextElement.text == left());
            // Not having scored yet, the player is offered Play.
            Assert.Equal("Play", popup.playTextComponent.text);

            Program.Tap(popup, "playButton");
            RunUntil(UIMainController.Instance.GetWindow("TasksForLevel").IsWindowCompletelyOpen);
            Assert.False(popup.IsWindowVisible());
            // The popup's level button shows the level the opened tasks are for.
            Assert.Equal(LevelLoadController.CurrentLevel.ToString(), popup.match3Button.numberText.text);
        }

        [Fact]
        public void TournamentEndedOnTheServerShowsItsResultAndPrizeOnceAndLeavesTheHub()
        {
            StartGame();
            // One score joins the player before the tournament ends.
            Score(3);
            // The tournament's last day ends on the server, its rounds with it, while the player is away.
            LocalGameServer.EndRounds();
            LocalGameServer.EndEvent("TournamentEvent");
            // The pause is sent as the app leaves the foreground, before the new launch.
            PlayerLoop.SendApplicationPause(true);
            Restart();

            var result = UIMainController.Instance.GetWindow<UITournamentFinishPopup>("TournamentResultPopup");
            var prize = UIMainController.Instance.GetWindow<UIBaseWindow>("TournamentRewardPopup");
            // The prize popup comes first; its continue button shows only after it opens.
            RunUntil(() => prize.IsWindowCompletelyOpen() && prize.transform.Find("_tapToContinueButton").gameObject.activeSelf);
            Program.Tap(prize, "_tapToContinueButton");
            RunUntil(result.IsWindowCompletelyOpen);
            Assert.Equal(new[] { "Well done!", "Bronze League", "You stay in your league." }, new[] { result.popupTitle.text, result.leagueName.text, result.description.text });
            Program.Tap(result, "CloseButton");
            // Waits for the close so that coins and hub are read after the result is done.
            RunUntil(result.IsWindowCompletelyClosed);
            // 200 coins after the prize.
            Assert.Equal(200, GameController.Instance.GetCoins());
            // The ended tournament leaves no notification on the hub.
            Assert.DoesNotContain("TournamentEvent", UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").eventNotificationController.notifications.Keys);

            PlayerLoop.SendApplicationPause(true);
            Restart();
            // 120 frames give a result popup time to open again; it must not, and the coins stay
            // at 200.
            PlayerLoop.RunFrames(120);
            Assert.False(UIMainController.Instance.GetWindow<UIBaseWindow>("TournamentResultPopup").IsWindowVisible());
            Assert.Equal(200, GameController.Instance.GetCoins());
        }

        [Fact]
        public void AnalyticsReachTheSdksAndTheServersSessionTrack()
        {
            // Events are cleared first so that only this run's events are checked.
            BackOfficeSDK.BackOffice.Events.Clear();
            StartGame();
            PlayerLoop.SendApplicationPause(true);
            PlayerLoop.SendApplicationPause(false);
            // A pause and a resume of the app, then ten frames for the events to be sent.
            PlayerLoop.RunFrames(10);

            Assert.Contains(BackOfficeSDK.BackOffice.Events, x => x.StartsWith("AppOpen"));
            // The server's track list for the current account includes a track.offline call.
            Assert.Contains(LocalGameServer.Tracked(GameServer.Instance.CurrentServerAcountData.Id), x => (string)x["method"] == "track.offline");
        }

        [Fact]
        public void TheRunningTournamentsNotificationsAreScheduledOnPauseAndCancelledOnResume()
        {
            StartGame();
            // The tournament event must be running for its notification to be scheduled.
            Assert.True(GameController.Instance.EventController.Events.ContainsKey("TournamentEvent"));
            PlayerLoop.SendApplicationPause(true);
            // Going to the background schedules a notification titled "Tournament".
            Assert.Contains(AndroidNotifications.Scheduled, x => x.Title == "Tournament");

            PlayerLoop.SendApplicationPause(false);
            // Coming back cancels every scheduled notification, not only the tournament's.
            Assert.Empty(AndroidNotifications.Scheduled);
        }

        // The player picks Deutsch in the settings' language menu.
        private static void ChooseGerman()
        {
            Program.Tap(UIMainController.Instance.GetWindow("GameUI"), "topElementsAnimation/TargetElement/SettingsButton");
            var settings = UIMainController.Instance.GetWindow<UISettingsWindow>("Settings");
            Program.Tap(settings, "LanguageButton");
            // Two frames let the language menu open before its buttons are searched.
            PlayerLoop.RunFrames(2);
            // The Deutsch button is found by its shown label and clicked.
            settings.languageMenu.GetComponentsInChildren<UILanguageButton>().First(x => x.text.text == "Deutsch").button.onClick.Invoke();
        }

        [Fact]
        public void EventButtonsTimerShowsTheTimeLeftInTheLanguageChosen()
        {
            StartGame();
            ChooseGerman();
            // 70 frames let the timer redraw in German.
            PlayerLoop.RunFrames(70);

            var button = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").GetComponentInChildren<UIEventNotification>();
            // Two units, each with its German abbreviation, such as "2 T. 5 Std." or "12 Min. 30
            // Sek.".
            Assert.Matches(@"^\d+ (T|Std|Min)\. \d+ (Std|Min|Sek)\.$", button.timerTextElement.text);
        }

        [Fact]
        public void LanguageChosenInTheSettingsIsKeptAcrossARestart()
        {
            StartGame();
            ChooseGerman();
            Assert.Equal(LanguageCode.DE, Language.CurrentLanguage());

            PlayerLoop.SendApplicationPause(true);
            PlayerLoop.Reset();
            // The loop is reset and English is set in memory, so DE after Restart can only come
            // from what was saved.
            Language.SwitchLanguage(LanguageCode.EN);
            Restart();
            Assert.Equal(LanguageCode.DE, Language.CurrentLanguage());
            Program.Tap(UIMainController.Instance.GetWindow("GameUI"), "topElementsAnimation/TargetElement/SettingsButton");
            // The first text in the settings window is German after the restart.
            Assert.Equal("Verbinden", UIMainController.Instance.GetWindow<UISettingsWindow>("Settings").GetComponentInChildren<TMPro.TMP_Text>().text);
        }

        [Fact]
        public void AvatarPickedInTheSettingsIsKeptAcrossARestart()
        {
            // The player opens the name window by the settings' change name, as it shows the avatars.
            Func<UIAvatarElement[]> openAvatars = () =>
            {
                Program.Tap(UIMainController.Instance.GetWindow("GameUI"), "topElementsAnimation/TargetElement/SettingsButton");
                Program.Tap(UIMainController.Instance.GetWindow("Settings"), "ChangeNameButton");
                return UIMainController.Instance.GetWindow<UIUserInputWindow>("UserInput").avatarController.GetComponentsInChildren<UIAvatarElement>();
            };
            StartGame();
            var avatars = openAvatars();
            // The name window shows three avatars; the third is picked and saved with ok.
            Assert.Equal(3, avatars.Length);
            avatars[2].GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Program.Tap(UIMainController.Instance.GetWindow("UserInput"), "okButton");

            Restart();
            // After the restart only the third avatar shows as selected.
            Assert.Equal(new[] { false, false, true }, openAvatars().Select(x => x.selected.gameObject.activeSelf));
        }

        [Fact]
        public void JournalsQuestCardShowsItsTitleAndButtonInTheLanguageChosen()
        {
            StartGame();
            ChooseGerman();
            // Settings is closed and 60 frames pass before the journal button is tapped.
            Program.Tap(UIMainController.Instance.GetWindow("Settings"), "CloseButton");
            PlayerLoop.RunFrames(60);
            Program.Tap(UIMainController.Instance.GetWindow("GameUI"), "journalButton");
            PlayerLoop.RunFrames(60);

            // Exactly one quest card is active in the scene.
            var card = UnityEngine.Object.FindObjectsOfType<UIQuestElement>().Single(x => x.gameObject.activeInHierarchy);
            Assert.Equal(new[] { "Räume den Weg frei", "Starten" }, new[] { card.questTitle.text, card.questButtonTextElement.text });
        }

        [Fact]
        public void WonHalloweenLevelPaysABooTicketThatTheEventsEndCountsIntoItsChest()
        {
            StartGame();
            // The level pays a ticket only once the halloween event has started.
            RunUntil(() => GameController.Instance.EventController.GetByKey("halloween").IsStarted());
            // The first level (a Halloween level too), won by the swap of (2,2) to the right.
            WinFirstLevel();
            // The win paid one Halloween2018 ticket.
            Assert.Equal(1, GameController.Instance.GetCurrency(SoftCurrencyType.Halloween2018));
            var levelComplete = UIMainController.Instance.GetWindow<UILevelCompleteWindow>("LevelComplete");
            RunUntil(levelComplete.IsWindowCompletelyOpen);
            Program.Tap(levelComplete, "buttonBlock/continueButton");
            Assert.True(Program.Run("the village", Program.InVillage));

            // Halloween ends on the server while the player is away: its end counts the ticket into the first chest.
            LocalGameServer.EndEvent("halloween");
            PlayerLoop.SendApplicationPause(true);
            Restart();
            var popup = UIMainController.Instance.GetWindow<UIRecalculationOfBooTicketsPopup>("RecalculationOfBooTicketsPopup");
            RunUntil(popup.IsWindowCompletelyOpen);
            // The chest the ticket was counted into sends a single product, the lightning booster.
            Assert.Equal("BoosterLightning", ((Products.Product)popup.GetComponentInChildren<UIAnimatedSendingChest>().Products.Single()).Source.Id);
        }

        [Fact]
        public void EnergyCountersContinuePlaysTheEnergyLevelWhoseWinGrowsTheCounter()
        {
            StartGame();
            // The main levels won so far reach the one that unlocks a booster, given three times.
            for (int i = 0; i < 4; i++)
            {
                // Each call records one main level won; the fourth win gives the booster checked
                // next.
                GameController.Instance.CompleteMatch3Level(0, 0);
            }
            Assert.Equal(3, GameController.Instance.GetBoosterCount(BoosterType.DynamiteAndLightning));
            var counter = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").currencyController.GetCurrencyItem(SoftCurrencyType.Energy);
            // The energy counter starts at 0.
            Assert.Equal("0", counter.text.text);
            // Clicking the counter opens ReceiveCurrencyPopup, whose Continue opens the event
            // level's tasks.
            counter.currencyButton.onClick.Invoke();
            var popup = UIMainController.Instance.GetWindow<UIReceiveCurrencyPopup>("ReceiveCurrencyPopup");
            RunUntil(popup.IsWindowCompletelyOpen);
            Program.Tap(popup, "ContinueButton");
            var tasks = UIMainController.Instance.GetWindow<UIEventsMatch3TasksWindow>("EventTasksForLevel");
            RunUntil(tasks.IsWindowCompletelyOpen);
            Program.Tap(tasks, "playButton");
            WinLevel();
            var levelComplete = UIMainController.Instance.GetWindow<UILevelCompleteWindow>("LevelComplete");
            RunUntil(levelComplete.IsWindowCompletelyOpen);
            Program.Tap(levelComplete, "buttonBlock/continueButton");
            Assert.True(Program.Run("the village", Program.InVillage));

            // The energy level's win raised the counter from 0 to 5.
            Assert.Equal("5", UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").currencyController.GetCurrencyItem(SoftCurrencyType.Energy).text.text);
            // The energy level leaves the main level where it was, so its booster is not given again.
            Assert.Equal(3, GameController.Instance.GetBoosterCount(BoosterType.DynamiteAndLightning));
        }
    }
}
