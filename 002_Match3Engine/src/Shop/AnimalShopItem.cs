/*
 * Shop item for animals. Buying is left to ShopItem. The cutscene is read from the named asset
 * into ActionManager with a new Quest and started. Localized texts are fetched through
 * Language.Get with "Shop" as the second argument.
 */
using Assets.Scripts.Quests;
using Assets.Scripts.Cutscene;

namespace Shop
{
    [UnityEngine.CreateAssetMenu(menuName = "Shop/AnimalShopItem")]
    public class AnimalShopItem : ShopItem
    {
		public override void Buy(Price price)
		{
			base.Buy(price);
		}

		public override void ShowCutsene()
        {
            ActionManager.Instance.ReadFromScriptableObject(cutsceneObjectName, new Quest(), true);
			ActionManager.Instance.Start();
		}

        public override string LocalizedBoughtText
        {
            // Every animal shares one bought text, while the description key is built per item;
            // for example, key "X" reads "X.Description".
            get { return Language.Get("Animals.Bought", "Shop"); }
        }
        
        public override string LocalizedShopItemDescription
        {
            get { return Language.Get(key + ".Description", "Shop"); }
        }
    }
}
