/*
 * Cutscene action that opens the training share popup and finishes when the popup's callback
 * fires. It does not override ForceFinish, so that path runs only ActionNode's behavior.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{

    [System.Serializable, NodeGroup("UI")]
    public class ShowTrainingSharePopupNode : ActionNode
    {
        private UITrainingSharePopup _trainingSharePopup;
        
        public override void Start()
        {
            base.Start();

            ShowWindow();
        }
        
        private void ShowWindow()
        {            
            _trainingSharePopup = MonoSingleton<UIMainController>.Instance.
                GetWindow<UITrainingSharePopup>("TrainingSharePopup");

            // If no window is registered under that name, nothing opens.
            if (_trainingSharePopup == null)
                return;

            _trainingSharePopup.OpenPopup(Callback);
        }
        
        private void Callback(PopupCallbackParameters popupCallbackParameters)
        {
            Finish();
        }
    }
}
