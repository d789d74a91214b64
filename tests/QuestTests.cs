/*
 * End-to-end tests that drive the village's quest chain through its real windows and cutscenes on
 * top of the shared TestWorld harness. Most tests boot with StartGame, change state through taps
 * on named UI children and direct quest calls, and pump the player loop for a fixed number of
 * frames or until a condition holds. They then assert on quest status, currencies, the House's
 * state and skin, and which windows are visible. The helpers build on one another: BuildTheHouse
 * runs StartBuildHouse first, and its frame counts leave the cutscenes at known steps. Settings is
 * a lighter boot that puts the settings bundle into the loader's private cache by reflection, so
 * quest, building and journal data can be read without the scene.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Core;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using UnityEngine;
using Xunit;
using State = Assets.Scripts.Quests.Quest.State;

namespace Game.Tests
{
    // The village from the shipped data: quests.xml (ClearPath opens BuildHouse, which opens PaintHouse), BuildHouse's
    // start and finish cutscenes, the House of the location (ruins, built, a free blue skin and a red one for 50 coins).
    public class QuestTests : TestWorld
    {
        /// <summary>
        /// The QuestSystem singleton is read on every call, so after Initialize re-creates the
        /// quests this returns the new instances, not ones held from before.
        /// </summary>
        private static Quest Quest(string id) => QuestSystem.Instance.GetQuestByName(id);

        /// <summary>
        /// The building is looked up again on every access, so once Locations is replaced with a
        /// new LocationController, this returns that controller's House.
        /// </summary>
        private static Building House => GameController.Instance.Locations.GetBuildingByName("House");

        private static T Window<T>(string name) where T : UIBaseWindow => UIMainController.Instance.GetWindow<T>(name);

        /// <summary>
        /// Inactive copies of a card are ignored, and Single fails the test when no active card for
        /// the id exists (journal closed) or when two are shown.
        /// </summary>
        private static UIQuestElement Card(string id) =>
            Object.FindObjectsOfType<UIQuestElement>().Single(e => e.Quest.Id == id && e.gameObject.activeInHierarchy);

        private static void OpenJournal()
        {
            Program.Tap(Window<UIGameWindow>("GameUI"), "journalButton");
            // Sixty frames let the journal window open, so the taps on its cards that follow find
            // them.
            PlayerLoop.RunFrames(60);
        }

        // BuildHouse starts (its stars at hand, as the journal's card takes them) and its start cutscene plays until the
        // speed-up is offered.
        private static void StartBuildHouse()
        {
            Quest("ClearPath").Complete();
            GameController.Instance.AddCurrency(3, SoftCurrencyType.Stars);
            Quest("BuildHouse").Start();
            // The same 600 frames are what StartCutsceneTalksMovesTheCameraAndBuildsOnTheTimer
            // waits before it finds the speed-up popup visible, so callers can tap it straight
            // away.
            PlayerLoop.RunFrames(600);
        }

        // The speed-up is paid and the built House tapped: BuildHouse completes and its finish cutscene shows the
        // journal's tutorial step.
        private static void BuildTheHouse()
        {
            StartBuildHouse();
            Program.Tap(Window<UISpeedUpPopup>("SpeedUpPopup"), "AcceptButton");
            PlayerLoop.RunFrames(30);
            // The tap is made by calling OnClick with no event data, which is enough for
            // BuildingInteract to react to the completed building.
            House.Object.GetComponent<BuildingInteract>().OnClick(null);
            PlayerLoop.RunFrames(60);
        }

        [Fact]
        public void QuestChainRunsThroughTheJournal()
        {
            StartGame();
            // Right after the start, ClearPath is already in its Building state, which is why the
            // journal shows its finish button.
            Assert.Equal(State.Building, Quest("ClearPath").Status);
            OpenJournal();
            // The journal's daily progress slider is checked to have a maximum of 3.
            Assert.Equal(3, Window<UIQuestJournalWindow>("Journal").questJournal.dailyQuestProgress.GetComponent<UnityEngine.UI.Slider>().maxValue);
            Program.Tap(Card("ClearPath"), "goFinishZeroQuest");
            PlayerLoop.RunFrames(60);
            Assert.Equal(State.Available, Quest("BuildHouse").Status);

            OpenJournal();
            Program.Tap(Card("BuildHouse"), "ButtonComplete");
            PlayerLoop.RunFrames(30);
            // Tapping complete without enough stars does not start the quest: it opens the
            // NotEnoughKeys window and leaves BuildHouse Available.
            Assert.True(Window<UINotEnoughKeysWindow>("NotEnoughKeys").IsWindowVisible());
            Assert.Equal(State.Available, Quest("BuildHouse").Status);

            // Its continue offers a level, which pays stars.
            Program.Tap(Window<UINotEnoughKeysWindow>("NotEnoughKeys"), "Continue");
            // RunUntil reports whether the window finished opening within 120 frames; asserting on
            // it fails here instead of tapping a closed window later.
            Assert.True(PlayerLoop.RunUntil(Window<UIMatch3TaskWindow>("TasksForLevel").IsWindowCompletelyOpen, 120));
            Program.Tap(Window<UIMatch3TaskWindow>("TasksForLevel"), "CloseButton");
            // The level itself is not played; the stars it would pay are added directly before the
            // second try.
            GameController.Instance.AddCurrency(3, SoftCurrencyType.Stars);
            OpenJournal();
            Program.Tap(Card("BuildHouse"), "ButtonComplete");
            PlayerLoop.RunFrames(60);
            // After the paid complete, BuildHouse is Building, the balance is checked at 2 stars,
            // and PaintHouse, which BuildHouse opens, is only Waiting.
            Assert.Equal(State.Building, Quest("BuildHouse").Status);
            Assert.Equal(2, GameController.Instance.GetCurrency(SoftCurrencyType.Stars));
            Assert.Equal(State.Waiting, Quest("PaintHouse").Status);
        }

        [Fact]
        public void StartCutsceneTalksMovesTheCameraAndBuildsOnTheTimer()
        {
            StartGame();
            Quest("ClearPath").Complete();
            GameController.Instance.AddCurrency(3, SoftCurrencyType.Stars);
            Quest("BuildHouse").Start();
            // The intro comic comes first; the player skips it.
            PlayerLoop.RunFrames(10);
            Program.Tap(Window<UIComixIntro>("IntroComix"), "SkipButton");
            // Ten frames after the skip, the character dialogue is expected to be on screen with
            // the quest's first line.
            PlayerLoop.RunFrames(10);
            var dialogue = Window<UICharacterDialogueWindow>("CharacterDialogue");
            Assert.True(dialogue.IsWindowVisible());
            Assert.Equal("We need a home. Let's build a house here!", dialogue.dialogueTextElement.text);

            PlayerLoop.RunFrames(600);
            Assert.False(dialogue.IsWindowVisible());
            // xUnit rounds both values to one decimal place with this precision argument, so the
            // camera's x must round to 3.0.
            Assert.Equal(3f, CameraController.Instance.transform.position.x, 1);
            Assert.Equal(Building.State.Building, House.CurrentState);
            // More than 30 remain on the timer, so the build has not finished by itself and the
            // speed-up popup is needed.
            Assert.True(Quest("BuildHouse").GetRemainingTime() > 30);
            Assert.True(Window<UISpeedUpPopup>("SpeedUpPopup").IsWindowVisible());
        }

        [Fact]
        public void HouseIsBuiltAndCustomizedForItsPrice()
        {
            StartGame();
            BuildTheHouse();
            // 80 coins after building is the base for the later sums: the red skin takes 50 (80 -
            // 50 = 30) and the day's reward adds 25 (30 + 25 = 55).
            Assert.Equal(80, GameController.Instance.GetCoins());
            Assert.Equal(State.Complete, Quest("BuildHouse").Status);
            // The finish cutscene's tutorial step comes first: the player starts PaintHouse from the journal.
            var fue = Object.FindObjectOfType<UIFUEObjectOpenJournal>();
            Program.Tap(fue, "JournalButton");
            PlayerLoop.RunFrames(60);
            Program.Tap(fue, "Task");
            var customize = Window<UICustomizeBuildingWindow>("CustomizeBuilding");
            Assert.True(PlayerLoop.RunUntil(() => customize.IsWindowVisible(), 300));
            Program.Tap(customize, "AcceptButton");
            PlayerLoop.RunFrames(30);
            // Accepting without choosing an option applies the free blue skin.
            Assert.Equal("HouseBlue", House.CurrentSkin);

            // Tapping the built House again opens the same customize window, where the red
            // option's element is chosen by its skin name before accepting.
            House.Object.GetComponent<BuildingInteract>().OnClick(null);
            PlayerLoop.RunFrames(30);
            customize.GetComponentsInChildren<UICustomizeBuildingElement>().Single(x => x.SkinOption.Name == "HouseRed").button.onClick.Invoke();
            Program.Tap(customize, "AcceptButton");
            PlayerLoop.RunFrames(30);
            Assert.Equal("HouseRed", House.CurrentSkin);
            Assert.Equal(30, GameController.Instance.GetCoins());

            // BuildHouse's tooltip asks the player to follow the game; the player closes it.
            var followUs = Window<UIFollowUsPopup>("FollowUsPopup");
            Assert.True(followUs.IsWindowVisible());
            Program.Tap(followUs, "CloseButton");
            PlayerLoop.RunFrames(30);

            // PaintHouse ends the day: its finish cutscene gives the day's reward (25 coins).
            OpenJournal();
            Program.Tap(Card("PaintHouse"), "goFinishZeroQuest");
            PlayerLoop.RunFrames(60);
            var reward = Window<UIDayCompletedRewardPopup>("DayCompletedRewardPopup");
            Assert.True(reward.IsWindowVisible());
            Program.Tap(reward, "_backButton");
            PlayerLoop.RunFrames(30);
            Assert.Equal(55, GameController.Instance.GetCoins());

            // Then PaintHouse's tooltip asks for a rating: rate does nothing until a star is tapped; four stars go to the store.
            var rate = Window<UIRateUsPopup>("RateUsPopup");
            Assert.True(rate.IsWindowVisible());
            Program.Tap(rate, "RateButton");
            Assert.True(rate.IsWindowVisible());
            Program.Tap(rate, "Stars/Star4");
            Program.Tap(rate, "RateButton");
            PlayerLoop.RunFrames(30);
            Assert.False(rate.IsWindowVisible());
            // Rating with four stars sets EverRatedUs in the saved progress.
            Assert.True(StorageController.Instance.Progress.EverRatedUs);
        }

        [Fact]
        public void TutorialStepPointsAtTheQuestAndEndsOnItsTap()
        {
            StartGame();
            BuildTheHouse();
            var fue = Object.FindObjectOfType<UIFUEObjectOpenJournal>();
            // The first stage's elements, the ones pointing at the journal button, are active
            // while the tutorial text asks for the journal.
            Assert.True(fue.stages[0].stageElements.activeInHierarchy);
            Assert.Equal("Tap the journal to see your tasks.", Window<UIGameFUEWindow>("GameFUE").textElement.text);

            Program.Tap(fue, "JournalButton");
            PlayerLoop.RunFrames(60);
            Assert.True(Window<UIQuestJournalWindow>("Journal").IsWindowVisible());
            // Opening the journal moves the tutorial to its second stage, which points at the task
            // card.
            Assert.True(fue.stages[1].stageElements.activeInHierarchy);
            Assert.Equal("Tap the task to start it.", Window<UIGameFUEWindow>("GameFUE").textElement.text);

            Program.Tap(fue, "Task");
            PlayerLoop.RunFrames(60);
            Assert.False(Window<UIGameFUEWindow>("GameFUE").IsWindowVisible());
            // Tapping the task ends the tutorial window and starts PaintHouse.
            Assert.Equal(State.Building, Quest("PaintHouse").Status);
        }

        // The settings bundle in the loader's cache, as the boot leaves it, and the saved quests and buildings.
        private static void Settings()
        {
            // Reading Instance first makes sure the loader exists before its private static cache
            // is fetched; the field is found by name, so renaming _bundlesCache makes GetField
            // return null and the test throw.
            _ = AssetBundlesLoader.Instance;
            var cache = (IDictionary)typeof(AssetBundlesLoader).GetField("_bundlesCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            byte[] bundle = File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "AssetBundles", "settings"));
            // Putting the bundle under the "settings" key lets later loads of that bundle be
            // served from the cache, as after the boot.
            cache["settings"] = new AssetBundlesLoader.AssetBundleCached { Bundle = AssetBundle.LoadFromMemory(bundle) };
            new GameObject("GameServerAPI", typeof(GameServerAPI), typeof(GameServerUpdater));
            GlobalStorageController.Instance.LocalStorage.GetNewLocalSaves();
            // A new local save is made and read into StorageController so quests and buildings
            // have saved progress to read from.
            StorageController.Instance.ReadAll();
            // Saves wait, as during a reapply: the scene's camera and characters that a full save reads are not built here.
            StorageController.Instance.WaitForReapply = true;
            QuestSystem.Instance.Initialize();
            // Quests and locations are built from the cached settings data, with no scene behind
            // them.
            GameController.Instance.Locations = new LocationController();
        }

        [Fact]
        public void RunningQuestTimerSurvivesSaveAndLoad()
        {
            Settings();
            Quest("ClearPath").Start();
            // ClearPath must be started before it is completed; completing it is what opens
            // BuildHouse to Start.
            Quest("ClearPath").Complete();
            Quest quest = Quest("BuildHouse");
            quest.Start();
            var node = ScriptableObject.CreateInstance<BuildingBuildNode>();
            // The node is tied to BuildHouse through a stage whose ParentQuest is the quest, then
            // started as a cutscene would start it; the end time is read only after this.
            node.ParentStage = new ActionStage { ParentQuest = quest };
            node.BuildingName = "House";
            node.ProgressSkin = "HouseBuilt";
            node.Start();
            int endTime = quest.GetEndTime();
            var questSave = new QuestData();
            var buildingSave = new BuildingData();
            questSave.Update();
            // Update copies the current quests and buildings into the two save objects.
            buildingSave.Update();

            // The systems are rebuilt before Apply, so the saves are written onto fresh objects
            // instead of the ones they were taken from.
            QuestSystem.Instance.Initialize();
            GameController.Instance.Locations = new LocationController();
            questSave.Apply();
            buildingSave.Apply();

            Assert.Equal(State.Building, Quest("BuildHouse").Status);
            // An equal end time shows that the absolute end is restored, not a timer restarted
            // from the load.
            Assert.Equal(endTime, Quest("BuildHouse").GetEndTime());
            Assert.Equal(Building.State.Building, House.CurrentState);
        }

        [Fact]
        public void JournalReadsItsPagesAndUnlocksAPhoto()
        {
            Settings();
            var journal = new JournalController();
            // ReadXml returns true when the journal's pages were read.
            Assert.True(journal.ReadXml());
            Assert.Equal(2, journal.GetAllHistoricalPhotos().Single().fragments.Count);
            Assert.False(journal.GetAllStoryPhotos().Single().Unlocked);

            journal.UnlockStoryPhoto("FirstDay");
            journal.UnlockJournalFriend("Lion");
            Assert.True(journal.GetAllStoryPhotos().Single().Unlocked);
            // Unlocking the friend changes its sprite name to "LionFriend".
            Assert.Equal("LionFriend", journal.GetAllJournalFriends().Single().CurrentSpriteName);
        }
    }
}
