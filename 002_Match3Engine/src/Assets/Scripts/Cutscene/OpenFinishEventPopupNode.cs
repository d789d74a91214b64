/*
 * Opens the finish popup of an event, which comes from SetEvent or is looked up by eventId when
 * the node starts. With DoNotWaitForFinish set, the node ends right after opening; otherwise it
 * ends when the window's close action fires. If the event has no finish popup, the node finishes
 * at once.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("UI")]
    public class OpenFinishEventPopupNode : ActionNode, ISpecialEventNode
    {
        public string eventId;
        
        private EventItem _eventItem;
        private UIBaseWindow _window;

        public void SetEvent(EventItem eventItem)
        {
            _eventItem = eventItem;
        }

        public override void Start()
        {
            base.Start();       
            // An event given through SetEvent takes precedence, and eventId is read only when none
            // was set.
            if(_eventItem == null)
            {
                _eventItem = MonoSingleton<GameController>.Instance.EventController.GetByKey(eventId);
            }

            ShowPopup();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            ShowPopup();
        }

        protected virtual void ShowPopup()
        {
            _window = _eventItem.GetFinishPopup<UIBaseWindow>();

            if (_window == null)
            {
                Finish();
                return;
            }

            _window.OpenWindow();
            _window.OnCloseWindowAction += OnClosePopupWindow;

            if (DoNotWaitForFinish)
            {
                Finish();
            }
        }

        protected virtual void OnClosePopupWindow()
        {
            // Unsubscribing stops a later close of the same window from calling back into this
            // node.
            _window.OnCloseWindowAction -= OnClosePopupWindow;

            if (!DoNotWaitForFinish)
            {
                Finish();
            }
        }
    }
}
