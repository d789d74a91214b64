/*
 * Snapshot of building progress for saving: Update copies the name, state, current skin and
 * purchased skins of each non-default building from the live location into a serializable list,
 * and Apply pushes that list back onto the matching buildings.
 */
using System.Collections.Generic;

[System.Serializable]
public class BuildingData : BaseData
{
    [System.Serializable]
    public class SBuilding
    {
        public string Name;
        public string CurrentSkin;
        public Building.State State;
        public List<string> Skins;
    }

    public List<SBuilding> buildings = new List<SBuilding>();

    public override void Update()
    {
        base.Update();

        Dictionary<string, Building> dict = MonoSingleton<GameController>.Instance.Locations.GetBuildings();

        // With no buildings loaded, the method returns before Clear, so the previous snapshot is
        // kept rather than emptied.
        if (dict == null)
            return;
        
        if (dict.Count == 0)
            return;
        
        buildings.Clear();

        foreach (var p in dict)
        {
            var building = p.Value;
            // Buildings still in their default state are not stored, so Apply leaves them
            // untouched.
            if (!building.IsDefaultState())
            {
                SBuilding b = new SBuilding();
                b.Name = building.buildingName;
                b.State = building.CurrentState;
                b.CurrentSkin = building.CurrentSkin;
                b.Skins = new List<string>();
                foreach (var item in building.SkinOptions)
                {
                    var skinOption = item.Value;
                    if (skinOption.Purchased)
                        b.Skins.Add(skinOption.Name);
                }
                buildings.Add(b);
            }
        }
    }

    public override void Apply()
    {
        foreach (var building in buildings)
        {
            // Saved names with no matching building in the current location are skipped.
            if (MonoSingleton<GameController>.Instance.Locations.GetBuildings().ContainsKey(building.Name))
            {
                Building b = MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(building.Name);
                foreach (var skinName in building.Skins)
                {
                    // Empty names and skins the building no longer offers are ignored.
                    if (string.IsNullOrEmpty(skinName))
                        continue;
                    if (b.SkinOptions.ContainsKey(skinName))
                    {
                        b.SkinOptions[skinName].status = Shop.Status.unlocked;
                        b.SkinOptions[skinName].Purchased = true;
                    }
                }

                // Skins are unlocked first, then the saved state and current skin are applied
                // through the building's initial setters.
                b.SetInitialState(building.State);
                b.SetInitialSkin(building.CurrentSkin);
            }
        }
    }
}
