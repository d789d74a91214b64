/*
 * Condition that is true when the named building exists and its CurrentSkin exactly equals
 * buildingCurrentSkin. If the building can't be found, the condition becomes false.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Building")]
    public class BuildingCurrentSkinNode : ConditionNode
    {
        public string buildingName;
        public string buildingCurrentSkin;

        public override void Update()
        {
            Building buildingByName = MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(this.buildingName);
            if (buildingByName == null)
            {
                this._state = false;
            }
            else
            {
                this._state = buildingByName.CurrentSkin == this.buildingCurrentSkin;
            }
        }
    }
}
