/*
 * Walks the player through the shop in three steps. OnJournalAction enables the shop, unlocks its
 * first item and opens the journal. OnShopAction switches to the shop tab. OnShopItemAction buys
 * that item at its first price and marks the shop walkthrough as seen.
 */
using Shop;
using UnityEngine;
using UnityEngine.UI;

public class UIFUEObjectOpenShop : UIFUEObject
{
	private UIQuestJournalWindow _journalWindow;

	private ShopItem item;

	public void OnJournalAction()
	{
		SwitchStage(1);

		ShopController.Instance.isAvailable = true;
		item = ShopController.Instance.shopItems[0];
		ShopController.Instance.UnlockShopItem(item.key);
		
		_journalWindow = UIMainController.Instance.GetWindow<UIQuestJournalWindow>("Journal");
		_journalWindow.PreventWindowEscape(true);
		UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenJournal();
	}

	public void OnShopAction()
	{
		SwitchStage(2);
		_journalWindow.OpenShopTab();
	}

	public void OnShopItemAction()
	{
		_fueWindow.CloseWindow();
		item.Buy(item.prices[0]);
		ShopController.Instance.isShopFUEWatched = true;
	}
}
