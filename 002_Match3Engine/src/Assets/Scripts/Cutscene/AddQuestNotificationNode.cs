/*
 * Looks up a quest by name and shows the game window's slide-in quest notification for that quest,
 * from the side set by animationType. The node finishes as soon as the notification starts and
 * does not wait for the animation.
 */
using System;
using Assets.Scripts.Quests;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    public class AddQuestNotificationNode : ActionNode
    {
        public float duration;
        public AnimationType animationType;
        public string newQuestName = string.Empty;
        
        private UIQuestNotification _questNotification;

        public override void Start()
        {
            base.Start();

            ShowNotification();
            
            Finish();
        }

        public override void Finish()
        {
            base.Finish();

        }

        public override void ForceFinish()
        {
            // ForceFinish resets the camera target and then reruns Start, which shows the
            // notification and finishes. base.ForceFinish is never called here.
            var cameraController = CameraController.Instance;
            cameraController.ResetTargetTransform();
            
            Start();
        }

        void ShowNotification()
        {
            var quest = QuestSystem.Instance.GetQuestByName(newQuestName);
            
            // An unknown quest name shows nothing, and Start still finishes the node.
            if(quest == null)
            {
                return;
            }
            
            var canvas = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI");

            _questNotification = canvas.questNotification;
            // Right passes true and Left passes false, which picks the corner and the slide
            // positions in UIQuestNotification.
            _questNotification.ShowNotification(quest, duration, animationType == AnimationType.Right);
        }

        public enum AnimationType
        {
            Left,
            Right
        }
    }
}
