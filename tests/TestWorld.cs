using System;
using System.IO;
using UnityEngine;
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
            PlayerLoop.Reset();
        }
    }
}
