using System;
using System.IO;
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
            LocalGameServer.Start(18080);
            // A new run of the game: its server client (a plain static) logs in to this server afresh.
            typeof(GameServer).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Program.AcceptNativeDialogs();
            Scenes.Register();
            SceneManager.LoadScene("GameStart");
            Assert.True(Program.Run("the village", Program.InVillage));
        }
    }
}
