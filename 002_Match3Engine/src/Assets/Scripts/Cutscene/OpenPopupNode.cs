/*
 * Opens a popup window looked up by NameId. The node finishes at once when DoNotWaitForFinish is
 * set, and otherwise when the popup's close callback runs. Subclasses override ShowPopup and
 * OnClosePopupWindow to change which window opens and when the node ends.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("UI")]
    public class OpenPopupNode : ActionNode
    {
        public string NameId;

        /// <summary>
        /// Kept after ShowPopup so that subclasses can work on the opened window once Start has
        /// run.
        /// </summary>
        protected UIPopupWindow popup;

        public override void Start()
        {
            base.Start();
            ShowPopup();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            ShowPopup();
        }

        public void SetWindowId(string windowId)
        {
            NameId = windowId;
        }

        protected virtual void ShowPopup()
        {
            popup = MonoSingleton<UIMainController>.Instance.GetWindow<UIPopupWindow>(NameId);

            if (popup != null)
            {
                popup.OpenPopup(OnClosePopupWindow);
            }

            if (DoNotWaitForFinish)
            {
                Finish();
            }
        }

        protected virtual void OnClosePopupWindow(PopupCallbackParameters obj)
        {
            if (!DoNotWaitForFinish)
            {
                Finish();
            }
        }
    }
}
