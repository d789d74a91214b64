/*
 * Keeps the business items loaded from the BusinessSettings asset and links built items to the
 * building objects placed in the scene, matching item name to buildingName. LoadItemsList, run
 * from OnInit, fills the items that LoadBuildings and the name lookups search. ForceBuild links an
 * item to its scene building and then builds through ConfirmBuild, which relies on the shared
 * businessBuilding field that ForceBuild sets just before the call. It can also show a zones-full
 * popup that leads to the quest journal.
 */
using System;
using System.Collections.Generic;
using Shop;
using Match3Engine;

using UnityEngine;

namespace Business
{
    /// <summary>
    /// Manager of the building process. Implements storing building items,
    /// builds buildings, controls all types of building items.
    /// </summary>
    public class BuildManager : MonoSingleton<BuildManager>
    {
        /// <summary>
        /// Filled by LoadItemsList and searched by name in GetItemWithName.
        /// </summary>
        public List<BusinessItem> items = new List<BusinessItem>();

        /// <summary>
        /// Buildings instantiated on scene.
        /// </summary>
        public BusinessBuilding businessBuilding;

        public BusinessItem currentBusinessItem;

        /// <summary>
        /// Buildings placed in the scene; GetBusinessBuildingByName searches this list by
        /// buildingName.
        /// </summary>
        [SerializeField]
        private List<BusinessBuilding> sceneBusinessBuildings = new List<BusinessBuilding>();

        /// <summary>
        /// Asset loaded from the asset bundles that supplies the items list.
        /// </summary>
        public BusinessSettings settings;

        protected override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Called when app starts.
        /// </summary>
        public void OnInit()
        {
            LoadItemsList();
        }

        public void LoadItemsList()
        {
            // Clearing empties the old list object before the reference is replaced with the list
            // from settings.
            items.Clear();
            // The asset named BusinessSettings is fetched from the business pack, and its
            // GetBusinessItems result becomes the new items list.
            settings = MonoSingleton<AssetBundlesLoader>.Instance.GetBusinessPackSettingsAsset(null, "BusinessSettings");
            items = settings.GetBusinessItems();
        }

        /// <summary>
        /// Called when app starts.
        /// Attaches building items and buildings.
        /// </summary>
        public void LoadBuildings()
        {
            if (items != null && sceneBusinessBuildings != null)
            {
                foreach (BusinessItem item in items)
                {
                    // Only built items are linked here; the others stay unlinked until ForceBuild.
                    if (item.state == BusinessItem.State.Built)
                    {
                        // The shared businessBuilding field is overwritten on each built item, so
                        // after the loop it holds the lookup result for the last built item, which
                        // may be null.
                        businessBuilding = GetBusinessBuildingByName(item.name);
                        if (businessBuilding == null)
                        {
                            continue; //   Asset have no attached buildings
                        }

                        // The link goes both ways, so the item and its building can each reach the
                        // other.
                        item.businessBuilding = businessBuilding;
                        businessBuilding.item = item;
                    }
                }
            }
        }

        /// <summary>
        /// Returns businessItem with same name if exists.
        /// Else returns null.
        /// </summary>
        public BusinessItem GetItemWithName(string name)
        {
            if (items != null)
            {
                foreach (BusinessItem item in items)
                {
                    // Exact, case-sensitive comparison; if names repeat, the first match wins.
                    if (item.name == name)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Inits new building building process.
        /// </summary>
        public void ForceBuild(BusinessItem item)
        {
            // An unlinked item has its scene building found by name, linked both ways and disabled
            // before the build is confirmed.
            if (item.businessBuilding == null)
            {
                businessBuilding = GetBusinessBuildingByName(item.name);
                if (businessBuilding != null)
                {
                    item.businessBuilding = businessBuilding;
                    businessBuilding.item = item;
                    businessBuilding.Disable();
                }
                else
                {
                    item.Build();
                    return;
                }
            }
            else
            {
                // An already linked item reuses its building, so ConfirmBuild acts on it.
                businessBuilding = item.businessBuilding;
            }

            // If no scene building was found and the item had none linked, the item is built
            // directly above and ConfirmBuild is not reached.
            ConfirmBuild();
        }

        public void ForceBuild(string itemName)
        {
            BusinessItem item = GetItemWithName(itemName);
            if (item != null)
            {
                ForceBuild(item);
            }
            else
            {
                // A missing name is logged as an exception rather than thrown, so the caller
                // carries on.
                Debug.LogException(new Exception(string.Format("[WARNING] Can't find \"{0}\" BusinessItem", itemName)));
            }
        }

        public void ConfirmBuild()
        {
            // Builds the item linked to the shared businessBuilding field, so that field must
            // already point at the intended building, as ForceBuild arranges just before calling
            // this.
            businessBuilding.item.Build();
        }

        public void TryIncreaseCurrentBusinessItemProgress()
        {
            var matchType = LevelLoadController.Match3Type;
            var levelKey = LevelLoadController.LevelKey;
        }
        /// <summary>
        /// Localisation keys looked up in the Business table for the zones-full popup.
        /// </summary>
        const string ZONES_FULL_TITLE = "ZonesFull.Title";
        const string ZONES_FULL_BUTTON = "ZonesFull.Button";

        private UIQuestJournalWindow m_journalWindow;
        /// <summary>
        /// Fetched from the UI controller on first use and then cached; Unity's object check also
        /// fetches it again if the cached window was destroyed.
        /// </summary>
        UIQuestJournalWindow JournalWindow
        {
            get
            {
                if (!m_journalWindow)
                {
                    m_journalWindow = MonoSingleton<UIMainController>.Instance.GetWindow<UIQuestJournalWindow>("Journal");
                }
                return m_journalWindow;
            }
        }

        private UIServicePopup m_servicePopup;
        /// <summary>
        /// Cached the same way as JournalWindow.
        /// </summary>
        UIServicePopup ServicePopup
        {
            get
            {
                if (!m_servicePopup)
                {
                    m_servicePopup = MonoSingleton<UIMainController>.Instance.GetWindow<UIServicePopup>("ServicePopup");
                }
                return m_servicePopup;
            }
        }

        public void ShowZonesFullPopup()
        {
            // The callback opens the quest journal whatever result the popup reports; no denied
            // text is passed, so only the accept button is shown.
            ServicePopup.OpenPopup((X) =>
            {
                JournalWindow.OpenWindow();
            }, Language.Get(ZONES_FULL_TITLE, "Business"), Language.Get(ZONES_FULL_BUTTON, "Business"));
        }

        private BusinessBuilding GetBusinessBuildingByName(string buildingName)
        {
            // Returns the first scene building whose buildingName equals the given name, or null
            // when none does.
            return sceneBusinessBuildings.Find(x => x.buildingName.Equals(buildingName));
        }
    }
}
