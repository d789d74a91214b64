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
    // The village from the shipped settings: quests.xml (ClearPath opens BuildHouse, which opens PaintHouse)
    // and the House building (ruins, built, a free blue skin and a red one for 100 coins).
    public class QuestTests : TestWorld
    {
        public QuestTests()
        {
            // The host's part: the shipped settings bundle is in the loader's cache, as the boot leaves it
            // (the loader's Init empties the cache, so it comes first).
            _ = AssetBundlesLoader.Instance;
            var cache = (IDictionary)typeof(AssetBundlesLoader).GetField("_bundlesCache", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            byte[] bundle = File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "AssetBundles", "settings"));
            cache["settings"] = new AssetBundlesLoader.AssetBundleCached { Bundle = AssetBundle.LoadFromMemory(bundle) };
            new GameObject("GameServerAPI", typeof(GameServerAPI), typeof(GameServerUpdater));
            GlobalStorageController.Instance.LocalStorage.GetNewLocalSaves();
            StorageController.Instance.ReadAll();
            // Saves wait, as during a reapply: the scene's camera and characters that a full save reads are not built here.
            StorageController.Instance.WaitForReapply = true;
            QuestSystem.Instance.Initialize();
            GameController.Instance.Locations = new LocationController();
        }

        private static Quest Quest(string id) => QuestSystem.Instance.GetQuestByName(id);

        private static Building House => GameController.Instance.Locations.GetBuildingByName("House");

        [Fact]
        public void QuestGoesFromWaitingToCompleteAndOpensTheNext()
        {
            Assert.Equal(State.Available, Quest("ClearPath").Status);
            Assert.Equal(State.Waiting, Quest("BuildHouse").Status);

            QuestSystem.Instance.RunZeroQuests();
            Assert.Equal(State.Building, Quest("ClearPath").Status);
            Quest("ClearPath").Complete();

            Assert.Equal(State.Complete, Quest("ClearPath").Status);
            Assert.Equal(State.Available, Quest("BuildHouse").Status);
            Assert.Equal(State.Waiting, Quest("PaintHouse").Status);
        }

        // BuildHouse's start cutscene builds the House on the quest's 60 s timer.
        private static Quest StartBuildHouse()
        {
            Quest("ClearPath").Start();
            Quest("ClearPath").Complete();
            Quest quest = Quest("BuildHouse");
            quest.Start();
            var node = ScriptableObject.CreateInstance<BuildingBuildNode>();
            node.ParentStage = new ActionStage { ParentQuest = quest };
            node.BuildingName = "House";
            node.ProgressSkin = "HouseBuilt";
            node.Start();
            return quest;
        }

        [Fact]
        public void TimedQuestBuildsTheHouseAndTheSaveKeepsIt()
        {
            Quest quest = StartBuildHouse();
            Assert.Equal(Building.State.Building, House.CurrentState);
            Assert.True(quest.GetRemainingTime() > 0);

            Assert.True(quest.SkipTimer());
            Assert.Equal(Building.State.WaitingForButton, House.CurrentState);
            House.OnBuildingClick();
            Assert.Equal(State.Complete, quest.Status);
            Assert.Equal(State.Available, Quest("PaintHouse").Status);
            Assert.Equal(Building.State.Built, House.CurrentState);

            var saved = new BuildingData();
            saved.Update();
            GameController.Instance.Locations = new LocationController();
            Assert.True(House.IsDefaultState());
            saved.Apply();
            Assert.Equal(Building.State.Built, House.CurrentState);
            Assert.Equal("HouseBuilt", House.CurrentSkin);
        }

        [Fact]
        public void RunningQuestTimerSurvivesSaveAndLoad()
        {
            Quest quest = StartBuildHouse();
            int endTime = quest.GetEndTime();
            var questSave = new QuestData();
            var buildingSave = new BuildingData();
            questSave.Update();
            buildingSave.Update();

            QuestSystem.Instance.Initialize();
            GameController.Instance.Locations = new LocationController();
            questSave.Apply();
            buildingSave.Apply();

            Assert.Equal(State.Building, Quest("BuildHouse").Status);
            Assert.Equal(endTime, Quest("BuildHouse").GetEndTime());
            Assert.Equal(Building.State.Building, House.CurrentState);
        }

        [Fact]
        public void CustomizableHouseSellsItsSkinForCoins()
        {
            GameController.Instance.SetZeroCurrency(SoftCurrencyType.Coins);
            House.MakeCustomizeable();
            BuildingSkinOption red = House.SkinOptions["HouseRed"];
            Assert.True(House.SkinOptions["HouseBlue"].Purchased);
            Assert.False(House.BuyCustomiazation(red));

            GameController.Instance.AddCurrency(150, SoftCurrencyType.Coins);
            Assert.True(House.BuyCustomiazation(red));
            Assert.True(House.TryUpdateCustomization(red));
            Assert.Equal(50, GameController.Instance.GetCoins());
            Assert.Equal("HouseRed", House.CurrentSkin);

            var saved = new BuildingData();
            saved.Update();
            GameController.Instance.Locations = new LocationController();
            saved.Apply();
            Assert.True(House.SkinOptions["HouseRed"].Purchased);
            Assert.Equal("HouseRed", House.CurrentSkin);
        }

        [Fact]
        public void JournalReadsItsPagesAndUnlocksAPhoto()
        {
            var journal = new JournalController();
            Assert.True(journal.ReadXml());
            Assert.Equal(2, journal.GetAllHistoricalPhotos().Single().fragments.Count);
            Assert.False(journal.GetAllStoryPhotos().Single().Unlocked);

            journal.UnlockStoryPhoto("FirstDay");
            journal.UnlockJournalFriend("Lion");
            Assert.True(journal.GetAllStoryPhotos().Single().Unlocked);
            Assert.Equal("LionFriend", journal.GetAllJournalFriends().Single().CurrentSpriteName);
        }
    }
}
