/*
 * Condition that is true when the named building is built, with customizable buildings also
 * counting as built; set isBuilded to false to test the opposite. If the building can't be found,
 * the previous state is kept.
 */
using System;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup(nameof(Building))]
    public class BuildingCompliteNode : ConditionNode
    {
        public string buildingName;
        public bool isBuilded = true;

        public override void Update()
        {
            Building buildingByName = MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(this.buildingName);
            if (buildingByName != null)
                this._state = (buildingByName.IsCustomizable() || buildingByName.IsBuilded()) == this.isBuilded;
        }
    }
}
