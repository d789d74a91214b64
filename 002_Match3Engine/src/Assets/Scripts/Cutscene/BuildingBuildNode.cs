/*
 * Starts construction of a named building as an instant cutscene step. When the parent quest has
 * no duration, the building is progressed straight to ProgressSkin. Otherwise the quest timer is
 * started with this building recorded as the timed one, the skin is switched and all storage is
 * saved. ForceFinish runs the same build without calling Finish.
 */
using System;
using Assets.Scripts.Quests;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Build building.
    /// </summary>
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingBuildNode : BuildingBaseNode
    {
        #region Variables

        /// <summary>
        /// Progress skin.
        /// </summary>
        public string ProgressSkin;

        #endregion

        #region Methods

        /// <inheritdoc />
        public override void Start()
        {
            base.Start();
            Build();
            Finish();
        }

        /// <inheritdoc />
        public override void Finish()
        {
            base.Finish();
        }

        /// <inheritdoc />
        public override void Update()
        {
        }

        /// <inheritdoc />
        public override void ForceFinish()
        {
            base.ForceFinish();
            Build();
        }

        private void Build()
        {
            Building building = Building;
            if (building != null)
            {
                // A zero duration means no timer, so the location progresses the building at once.
                if (ParentQuest.Duration == 0)
                {
                    GameController.Instance.Locations.ProgressBuilding(BuildingName, ProgressSkin);
                }
                else
                {
                    // The building is recorded on the quest before the timer starts. If the
                    // building is missing, everything is skipped, the timer included.
                    ParentQuest.TimedBuilding = BuildingName;
                    ParentQuest.StartTimer();
                    building.ChangeProgressSkin(ProgressSkin);
                    MonoSingleton<Core.StorageController>.Instance.SaveAll();
                }
            }
        }

        #endregion
    }
}
