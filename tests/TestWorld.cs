using System;
using System.IO;
using System.Reflection;
using Core.InputModule.InputAdapter;
using Match3Engine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Each test starts from an empty scene and a fresh save folder.
    public abstract class TestWorld : IDisposable
    {
        protected TestWorld()
        {
            PlayerLoop.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        }

        public void Dispose()
        {
            LocalGameServer.Stop();
            PlayerLoop.Reset();
        }

        // As the start does: the stand-in server, the scenes, the boot from GameStart to the village with its hub.
        protected static void StartGame()
        {
            // A new player in a new process: the save an earlier test's game left in the storage's cache is dropped, and
            // the chapter switch forgets the loaders of earlier tests' games, the texts are in the first language.
            GlobalStorageController.Instance.LocalStorage.ClearSave();
            Language.SwitchLanguage(LanguageCode.EN);
            typeof(GameController).GetField("OnChapterSwitchEvent", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // So do the windows' listeners (earlier games' event parts add their windows to each new window) and the
            // journal's tab commands.
            typeof(UIMainController).GetField("OnWindowAdded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            UIQuestJournalWindow.TabsCommandList = null;
            // The level loader's mode and level too: an earlier test may have played an event's or training's level.
            Match3Engine.LevelLoadController.SetMatch3Type(Match3Engine.Match3Type.Default);
            Match3Engine.LevelLoadController.SetKey(string.Empty);
            Match3Engine.LevelLoadController.SetCurrentLevelNum(0);
            // The server client too: the one left would poll through an earlier game's destroyed updater, stay offline
            // and keep the boot logging in again.
            typeof(GameServer).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The store too: initialized by an earlier game, it would have the offers' reply look up products this game's
            // IapController has not read yet (StoreSpecialOffer.IsAvailableOnLocation).
            typeof(MobileStorePaymentSystem).GetField("_mStoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The tournaments' ended rounds too: one an earlier game left unfinished would be finished by this player's.
            typeof(TournamentEventItem).GetField("m_ProcessedParts", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Collections.Generic.List<TournamentPart>());
            LocalGameServer.Start(18080);
            Program.AcceptNativeDialogs();
            Scenes.Register();
            SceneManager.LoadScene("GameStart");
            Assert.True(Program.Run("the village", Program.InVillage));
        }

        // The player plays the first level from the hub and wins it: the swap of (2,2) to the right lines up the three
        // cherries it asks for.
        protected static void WinFirstLevel()
        {
            SceneLoader.Instance.TryStartMatch3();
            WinLevel();
        }

        // The level started wins by the first level's swap (the event and training levels are its copies).
        protected static void WinLevel()
        {
            Assert.True(Program.Run("a match-3 level", () => SessionAssistant.HasInstance && SessionAssistant.Instance.isPlaying && !SceneLoader.Instance.SceneLoadingScreenOpened() && FieldCamera.Instance.IsFieldShown));
            ((IGameInput)ControlAssistant.main).OnPointerSwap(FieldAssistant.main.GetSlot(2, 2), Side.Right);
            Assert.True(PlayerLoop.RunUntil(() => LevelLoadController.Completed, 1200));
        }
    }
}
