using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class WindowTests : TestWorld
    {
        private static UISimplePopupWindow AddPopup(Transform root, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(root);
            go.SetActive(false);
            var popup = go.AddComponent<UISimplePopupWindow>();
            popup.nameId = name;
            return popup;
        }

        // The scene's canvas holds its windows before the controller wakes up and finds them.
        private static void MainCanvas(params string[] windows)
        {
            var canvas = new GameObject("Canvas", typeof(Canvas));
            canvas.SetActive(false);
            foreach (var name in windows)
            {
                AddPopup(canvas.transform, name);
            }
            canvas.AddComponent<UIMainController>();
            canvas.SetActive(true);
        }

        [Fact]
        public void AcceptedPopupReportsAcceptedAndCloses()
        {
            MainCanvas("Popup");
            PlayerLoop.RunFrames(2);
            var popup = UIMainController.Instance.GetWindow<UISimplePopupWindow>("Popup");
            PopupCallbackType? result = null;

            popup.OpenPopup(p => result = p.CallbackType);
            PlayerLoop.RunFrames(10);
            Assert.True(popup.IsWindowCompletelyOpen());

            popup.OnAcceptButtonClick();
            PlayerLoop.RunFrames(10);
            Assert.Equal(PopupCallbackType.Accepted, result);
            Assert.True(popup.IsWindowCompletelyClosed());
            Assert.False(popup.gameObject.activeSelf);
        }

        [Fact]
        public void QueuedPopupOpensOnlyAfterThePreviousCloses()
        {
            MainCanvas("First", "Second");
            PlayerLoop.RunFrames(2);
            var first = UIMainController.Instance.GetWindow<UISimplePopupWindow>("First");
            var second = UIMainController.Instance.GetWindow<UISimplePopupWindow>("Second");

            first.OpenPopup(null, true);
            PlayerLoop.RunFrames(10);
            second.OpenPopup(null, true);
            PlayerLoop.RunFrames(10);
            Assert.True(first.IsWindowVisible());
            Assert.False(second.IsWindowVisible());

            first.ClosePopupAccepted();
            PlayerLoop.RunFrames(10);
            Assert.False(first.IsWindowVisible());
            Assert.True(second.IsWindowCompletelyOpen());
        }
    }
}
