/*
 * Base for shop purchases: Buy checks that the player can afford the chosen price, stores it and
 * starts the item's cutscene and popup, or opens the bank popup when they cannot. The popup answer
 * routes to Complete or Cancel; Complete deducts the stored price, uses the optional gift pack,
 * records the purchase by key and saves all storage.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Match3Engine;
using Assets.Scripts.Quests;

namespace Shop
{
	public abstract class ShopItem : ScriptableObject
	{
		public string key;

		[Header("Additional rewards")]
		public string giftPackName;

		[Header("Status")]
		public Status serializedStatus;

		[Header("Cutscene")]
		public string cutsceneObjectName;

		/// <summary>
		/// Runtime status, not serialized, kept apart from the inspector's serializedStatus.
		/// </summary>
		[NonSerialized]
		public Status status;

		[Header("Icon")]
		public string iconPrefabPath;
		public string iconPrefabBundleName;

		/// <summary>
		/// Set by Buy and read by Complete, so Complete needs Buy to have run first.
		/// </summary>
		protected Price m_Price;

		[Header("Prices")]
		public List<Price> prices = new List<Price>();

		[HideInInspector]
		public List<Assets.Scripts.Cutscene.ConditionNode> conditions = new List<Assets.Scripts.Cutscene.ConditionNode>();

		public virtual void ShowCutsene()
		{
		}

		public virtual void ShowPopup()
		{
		}

		public virtual void Buy(Price price)
		{
			if (MonoSingleton<GameController>.Instance.HasCurrencyAmount(price.value, price.currencyType))
			{
				m_Price = price;

				ShowCutsene();
				ShowPopup();
			}
			else
			{
				MonoSingleton<UIMainController>.Instance.GetWindow("BankPopup").OpenWindow();
			}
		}

		public virtual void OnChoise(PopupCallbackType type)
		{
			if (type == PopupCallbackType.Accepted)
			{
				Complete();
			}
			else
			{
				Cancel();
			}
		}

		public virtual void Complete()
		{
			// When the deduction fails, no pack is used, no purchase is recorded and nothing is
			// saved.
			if (MonoSingleton<GameController>.Instance.TrySubstractCurrency(m_Price.value, m_Price.currencyType))
			{
				Products.BaseProductsPack _pack = GetPack();

				// Items whose gift pack lookup finds nothing skip this step.
				if (_pack)
				{
					_pack.Use();
				}

				MonoSingleton<ShopController>.Instance.BuyShopItem(key);

				MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SaveAll(false);
			}
		}

		public virtual void Cancel()
		{

		}

		public virtual void BoughtAction()
		{
		}

		public virtual UnityEngine.Object GetIconPrefab()
		{
			return MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAsset<UnityEngine.Object>(iconPrefabBundleName, iconPrefabPath, true);
		}

		public virtual Products.BaseProductsPack GetPack()
		{
			Products.ProductsPackStorage _packStorage = MonoSingleton<GameController>.Instance.ProductsStorage;
			return _packStorage.GetPack(giftPackName);
		}

		public virtual string LocalizedShopItemDescription
		{
			get
			{
				return string.Empty;
			}
		}

		public virtual string LocalizedBoughtText
		{
			get
			{
				return string.Empty;
			}
		}
    }
}
