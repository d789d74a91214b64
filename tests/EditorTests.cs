using Match3Engine.Creator;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The level editor's scene as the start builds it: a level made with its tools is saved to the streaming assets and
    // loaded back as it was.
    public class EditorTests : TestWorld
    {
        [Fact]
        public void ALevelMadeInTheEditorLoadsBackAsSaved()
        {
            string folder = Editor.OpenStreamingAssets();
            try
            {
                Editor.BuildScene();
                PlayerLoop.RunFrame();
                Editor.Pick("Cap");
                Editor.Tap(0, 8);
                Editor.Pick("Moves");
                Editor.Tap(0, 8);
                Editor.Tap(0, 8);
                Editor.Pick("Grass");
                Editor.Tap(10, 0);
                string made = Editor.Describe();
                CreatorFieldAssistant.main.SaveLevel();
                CreatorFieldAssistant.main.ClearLevel();
                Assert.Equal("nothing on it", Editor.Describe());
                CreatorFieldAssistant.main.LoadLevel();
                Assert.Equal("0x8: a cap with 2 moves; 10x0: grass 1", Editor.Describe());
                Assert.Equal(made, Editor.Describe());
            }
            finally
            {
                Editor.CloseStreamingAssets(folder);
            }
        }
    }
}
