/*
 * Makes a named building customizable with its default customize skin, saves, and opens the
 * customize window; the node stays running until that window closes. The close callback starts the
 * quest timer when the quest is not complete and has a positive duration, and then finishes the
 * node. ForceFinish repeats the customization, which opens the window again.
 */
using System;
using Assets.Scripts.Quests;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingCustomizeNode : BuildingBaseNode
    {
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

        public override void Update()
        {
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            Customize();
        }

        private void OnCustomizationWindowClosed(PopupCallbackParameters obj)
        {
            StartQuestTimer();
            Finish();
        }

        private void Customize()
        {
            Building building = Building;
            if (building != null)
            {
                building.MakeCustomizeable();
                // The building switches to the Name of its default skin option, using the
                // MakeCustomizable transition.
                building.ChangeCustomizeSkin(GetDefaultCustomizeSkin().Name, BuildingTransitionType.MakeCustomizable);
                MonoSingleton<UIMainController>.Instance.GetWindow<UIGameWindow>("GameUI").
                OpenCustomizeBuildingWindow(building, OnCustomizationWindowClosed, true);
                MonoSingleton<Core.StorageController>.Instance.SaveAll();
            }
        }

        private void StartQuestTimer()
        {
            // A quest that is already complete keeps its timer untouched, so closing the window
            // only finishes the node.
            if (ParentQuest.Status == Quest.State.Complete)
                return;

            Building building = Building;
            if (building != null && ParentQuest.Duration > 0)
            {
                ParentQuest.TimedBuilding = BuildingName;
                ParentQuest.StartTimer();
                building.UpdateGameObjectCurrentSkin(BuildingTransitionType.Progress);
                MonoSingleton<Core.StorageController>.Instance.SaveAll();
            }
        }

        private BuildingSkinOption GetDefaultCustomizeSkin()
        {
            return Building.GetDefaultCustomizeSkin();
        }

        #endregion
    }
}
