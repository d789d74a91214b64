/*
 * Holds shop packs that can be looked up by key, type or index, plus on/off, FUE-name and
 * unlock-quest settings.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Shop {
	[CreateAssetMenu(menuName = "Shop/Shop packs storage")]
	public class ShopPacksStorage:ScriptableObject{
		[SerializeField]
		private List<ShopPack> packs=new List<ShopPack>();
		public bool isOn;
		public string shopFUEName="open_shop";
        public string questIDToUnlockShop=string.Empty;
        public int Length{
			get { 
				return packs.Count;
			}
		}

		public ShopPack GetShopPack (string key) {
			return packs.Find(x => x.key==key);
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException for any index outside 0 to Length-1.
		/// </summary>
		public ShopPack GetShopPack (int index) {
			return packs[index];		
		}

		public ShopPack GetShopPack(ShopPackType type) {
			return packs.Find(x => x.type==type);
		}

		public List<ShopPack> GetShopPacks(ShopPackType type) {
			return packs.FindAll(x => x.type==type);
		}

		/// <summary>
		/// Returns the stored list itself, so a caller that changes it alters this asset's packs.
		/// </summary>
		public List<ShopPack> GetAllShopPacks () {
			return packs;		
		}
	}
}
