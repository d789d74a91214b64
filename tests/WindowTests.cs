using System.IO;
using Core.InputModule.InputAdapter;
using Match3Engine;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The window system on the village's main canvas, with popups made from the shipped PopupDatabase.
    public class WindowTests : TestWorld
    {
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

            music.onValueChanged.Invoke(false);
            Program.Tap(settings, "CloseButton");
            PlayerLoop.RunFrames(30);
            Program.Tap(hub, "topElementsAnimation/TargetElement/SettingsButton");
            PlayerLoop.RunFrames(30);

            Assert.False(AudioManager.Instance.IsMusicOn());
            Assert.Equal(1, PlayerPrefs.GetInt("PlayerPrefs.MuteMusic"));
            Assert.True(settings.IsWindowVisible());
            Assert.False(music.isOn);
        }

        [Fact]
        public void TrainingSharePopupWritesItsPictureAndClosesOnFacebooksAnswer()
        {
            StartGame();
            Assets.Scripts.Quests.QuestSystem.Instance.GetQuestByName("PaintHouse").Status = Assets.Scripts.Quests.Quest.State.Complete;
            // The dog's first task: its three levels won from the journal, the village shows the task's share popup.
            for (int level = 1; level <= 3; level++)
            {
                var journal = UIMainController.Instance.GetWindow<UIQuestJournalWindow>("Journal");
                Program.Tap(UIMainController.Instance.GetWindow("GameUI"), "journalButton");
                Assert.True(PlayerLoop.RunUntil(() => journal.IsWindowCompletelyOpen(), 600));
                journal.TrainingButton.onClick.Invoke();
                journal.trainingTypeContainer.animalBtnsParent.GetComponentInChildren<UIAnimalSchoolElement>().btn.onClick.Invoke();
                journal.trainingTypeContainer.taskBtnsParent.GetComponentInChildren<UIAnimalSchoolTaskElement>().btn.onClick.Invoke();
                UIBaseWindow tasks = UIMainController.Instance.GetWindow("TasksForLevel");
                Assert.True(PlayerLoop.RunUntil(() => tasks.IsWindowCompletelyOpen(), 600));
                Program.Tap(tasks, "PlayButton");
                Assert.True(Program.Run("a match-3 level", () => SessionAssistant.HasInstance && SessionAssistant.Instance.isPlaying && !SceneLoader.Instance.SceneLoadingScreenOpened() && FieldCamera.Instance.IsFieldShown));
                ((IGameInput)ControlAssistant.main).OnPointerSwap(FieldAssistant.main.GetSlot(2, 2), Side.Right);
                UIBaseWindow complete = UIMainController.Instance.GetWindow("LevelComplete");
                Assert.True(PlayerLoop.RunUntil(() => complete.IsWindowCompletelyOpen(), 1200));
                Program.Tap(complete, "buttonBlock/continueButton");
                Assert.True(Program.Run("the village", Program.InVillage));
            }
            var popup = Popup<UITrainingSharePopup>("TrainingSharePopup");
            Assert.True(PlayerLoop.RunUntil(() => popup.IsWindowCompletelyOpen(), 600));

            Program.Tap(popup, "SharingNativeButton");
            PlayerLoop.RunFrames(10);
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "share_village.png")));
            Program.Tap(popup, "SharingToFacebookButton");
            PlayerLoop.RunFrames(30);
            Assert.False(popup.IsWindowVisible());
        }
    }
}
