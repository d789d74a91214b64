/*
 * Shop item that sells a building skin: buying plays a shop cutscene and opens the
 * customize-building window, with this item's choice handler attached until the answer arrives. On
 * acceptance the base purchase runs, the spend is tracked for analytics when the skin exists, and
 * the skin is marked unlocked and purchased.
 */
using UnityEngine;
using Assets.Scripts.Quests;

namespace Shop
{
    [CreateAssetMenu(menuName = "Shop/BuildingShopItem")]
    public class BuildingShopItem : ShopItem
    {
        public string buildingName;
        public string skinName;

        public override void ShowCutsene()
        {
            // The cutscene is read from the Shop/Cutscenes set by cutsceneObjectName, with a new
            // empty Quest as its owner.
            MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.ReadFromScriptableObject("Shop/Cutscenes", cutsceneObjectName, new Quest(), true);
            MonoSingleton<Assets.Scripts.Cutscene.ActionManager>.Instance.Start();
        }

        public override void ShowPopup()
        {
            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UICustomizeBuildingShopWindow>("CustomizeBuildingShop");
            // Paired with the unsubscribe in OnChoise, so each answer from the popup reaches this
            // item once.
            window.OnChoise += OnChoise;
        }

        public override void OnChoise(PopupCallbackType type)
        {
            base.OnChoise(type);

            var window = MonoSingleton<UIMainController>.Instance.GetWindow<UICustomizeBuildingShopWindow>("CustomizeBuildingShop");
            window.OnChoise -= OnChoise;
        }

        public override void Complete()
        {
            base.Complete();

            Building building = MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(buildingName);

            if (building.SkinOptions.ContainsKey(skinName))
            {
                var skinOption = building.SkinOptions[skinName];
                // Analytics uses m_Price stored by Buy and an item id of building name, a dot,
                // then skin name: building "Mill" with skin "Red" gives "Mill.Red".
                TrackCoinsData trackdata = new TrackCoinsData(buildingName + "." + skinOption.Name, "shop", "none");
                MonoSingleton<AnalyticsController>.Instance.TrackCoinsSpent(m_Price.value, trackdata);
            }

            UnlockSkin();
        }

        private void UnlockSkin()
        {
            Building building = MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(buildingName);

            if (building.SkinOptions.ContainsKey(skinName))
            {
                var skinOption = building.SkinOptions[skinName];
                skinOption.status = Status.unlocked;
                skinOption.Purchased = true;
            }
        }

        public override string LocalizedBoughtText
        {
            get
            {
                return Language.Get("Buildings.Bought", "Shop");
            }
        }

        public override string LocalizedShopItemDescription
        {
            get
            {
                // Description text comes from the Shop localization table under key plus
                // ".Description".
                return Language.Get(key + ".Description", "Shop");
            }
        }
    }
}
