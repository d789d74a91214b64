/*
 * Applies a fixed shop skin to a named building as an instant step. It records the skin as the
 * building's current skin and also switches the visible customize skin with no transition.
 * ForceFinish applies the same skin without calling Finish.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Progress building with shop skin.
    /// </summary>
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingShopSkinNode : BuildingBaseNode
    {
       	
        public string CurrentSkin;
        #region BaseMethods

        public override void Start()
        {
            base.Start();
            SetCurrentSkin();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            SetCurrentSkin();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void Update()
        {
        }

        private void SetCurrentSkin()
        {
            Building building = Building;
            building.CurrentSkin = CurrentSkin;
            building.ChangeCustomizeSkin(CurrentSkin, BuildingTransitionType.None);
        }

        #endregion
    }
}
