/*
 * Previews a shop skin on a named building and opens the shop customization window, remembering
 * the skin the building had before. When the window reports Denied, or when the node is
 * force-finished, the remembered skin is restored; any other result keeps the new skin. The node
 * finishes only from the window callback.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingCustomizeShopNode : BuildingBaseNode
    {
        #region Variables

       
        public string skinName;
        /// <summary>
        /// Last skin if buy.
        /// </summary>
        private string _m_LastSkin;

        #endregion

        #region Methods

        public override void Start()
        {
            base.Start();
            Customize();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            Cancel();
        }
        private void OnCustomizationWindowClosed(PopupCallbackType type)
        {
            if (type == PopupCallbackType.Denied)
            {
                // Denied rolls back to the skin captured in Customize; every other callback type
                // counts as acceptance.
                Cancel();
            }
            else
            {
                Success();
            }
            Finish();
        }

        private void Cancel()
        {
            Building building = Building;
            if (building != null)
            {
                building.CurrentSkin = _m_LastSkin;
                building.ChangeCustomizeSkin(_m_LastSkin, BuildingTransitionType.None);
            }
        }
        private void Success()
        {

        }

        private void Customize()
        {
            Building building = Building;
            if (building != null)
            {
                // The previous skin is captured before anything changes, so Cancel can put it
                // back.
                _m_LastSkin = building.CurrentSkin;
                building.MakeCustomizeable();
                building.CurrentSkin = skinName;
                building.ChangeCustomizeSkin(skinName, BuildingTransitionType.None);
                MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").
                OpenCustomizeShopBuildingWindow(building, OnCustomizationWindowClosed, true);
            }
        }

        #endregion
    }
}
