/*
 * Exercises the village's popup windows end to end: each test boots the game with StartGame,
 * fetches windows from UIMainController by name, drives them by direct calls or taps, then
 * advances the player loop a fixed number of frames so opening and closing settle before
 * asserting.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The window system on the village's main canvas, with popups made from the shipped PopupDatabase.
    public class WindowTests : TestWorld
    {
        /// <summary>
        /// Looks the window up by both name and type, so it only works after StartGame has built
        /// the village's canvas.
        /// </summary>
        private static T Popup<T>(string name) where T : UIPopupWindow
        {
            return UIMainController.Instance.GetWindow<T>(name);
        }

        [Fact]
        public void AcceptedPopupReportsAcceptedAndCloses()
        {
            StartGame();
            var popup = Popup<UIBoosterUnlockedWindow>("BoosterUnlocked");
            PopupCallbackType? result = null;

            // The callback stores the popup's callback type, so result stays null until the popup
            // reports how it closed.
            popup.OpenPopup(p => result = p.CallbackType);
            PlayerLoop.RunFrames(10);
            Assert.True(popup.IsWindowCompletelyOpen());

            popup.ClosePopupAccepted();
            PlayerLoop.RunFrames(10);
            Assert.Equal(PopupCallbackType.Accepted, result);
            Assert.True(popup.IsWindowCompletelyClosed());
            Assert.False(popup.gameObject.activeSelf);
        }

        [Fact]
        public void QueuedPopupOpensOnlyAfterThePreviousCloses()
        {
            StartGame();
            var first = Popup<UIBoosterUnlockedWindow>("BoosterUnlocked");
            var second = Popup<UIBuyBoosterWindow>("BuyBooster");

            // Both popups are opened with true, and the test expects the second to stay hidden
            // while the first is still visible.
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

        [Fact]
        public void HubSettingsButtonOpensSettingsWhoseMusicToggleIsKept()
        {
            StartGame();
            UIBaseWindow hub = UIMainController.Instance.GetWindow("GameUI");
            Program.Tap(hub, "topElementsAnimation/TargetElement/SettingsButton");
            PlayerLoop.RunFrames(30);
            UIBaseWindow settings = UIMainController.Instance.GetWindow("Settings");
            Assert.True(settings.IsWindowVisible());
            var music = settings.transform.Find("MusicToggle").GetComponent<UnityEngine.UI.Toggle>();

            // Invoking onValueChanged runs the toggle's listeners without changing isOn, so the
            // false isOn checked after reopening must come from the window reading the saved music
            // state.
            music.onValueChanged.Invoke(false);
            // Sound switched off and on again lets the scene's sounds play.
            var sound = settings.transform.Find("SoundToggle").GetComponent<UnityEngine.UI.Toggle>();
            sound.onValueChanged.Invoke(false);
            sound.onValueChanged.Invoke(true);
            Assert.True(AudioManager.Instance.sceneAudioSource.enabled);
            Program.Tap(settings, "CloseButton");
            PlayerLoop.RunFrames(30);
            Program.Tap(hub, "topElementsAnimation/TargetElement/SettingsButton");
            PlayerLoop.RunFrames(30);

            Assert.False(AudioManager.Instance.IsMusicOn());
            // The muted music is expected in PlayerPrefs as 1, which the reopened window reads
            // back.
            Assert.Equal(1, PlayerPrefs.GetInt("PlayerPrefs.MuteMusic"));
            Assert.True(settings.IsWindowVisible());
            Assert.False(music.isOn);
        }
    }
}
