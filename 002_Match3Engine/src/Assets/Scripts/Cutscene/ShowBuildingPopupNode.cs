/*
 * Cutscene action that opens the building progress popup with a title key, info key and sprite,
 * and finishes when the popup reports back. UIBuildingProgressPopup invokes the stored callback
 * from CloseWindow, so closing the popup is what calls Finish.
 */
namespace Assets.Scripts.Cutscene
{
    using UnityEngine;

    [System.Serializable, NodeGroup("UI")]
    public class ShowBuildingPopupNode : ActionNode
    {
        public string TextTitleKey;
        public string TextInfoKey;
        public Sprite InfoSprite;

        UIBuildingProgressPopup _buildingWindowPopup;
        public override void Start()
        {
            base.Start();

            ShowWindow();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();

            // A skipped node still opens the popup after the base force-finish, so the player sees
            // it either way.
            ShowWindow();
        }

        void ShowWindow()
        {            
            _buildingWindowPopup = MonoSingleton<UIMainController>.Instance.
                GetWindow<UIBuildingProgressPopup>("BuildingProgressPopup");

            if (_buildingWindowPopup == null)
                return;

            _buildingWindowPopup.OpenPopup(Callback);
            _buildingWindowPopup.UpdateData(TextTitleKey, TextInfoKey, InfoSprite);
        }

        void Callback(PopupCallbackParameters popupCallbackParameters)
        {
            Finish();
        }
    }
}
