/*
 * Shows an advertisement reward popup. Opening picks a weighted random reward product, cached
 * until closing, creates its UI inside the gifts group and schedules the gift to open after a
 * delay. Closing by button or escape grants one standard life, sends an ad analytics event,
 * destroys the shown gift objects and clears the cached reward, so the next opening draws again.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public class UIAdvertisementPopup : UIGiftPopup
{	
	protected Products.Product _reward;
	private UnityAction giftClick;

	public virtual Products.Product Reward
	{
		get
		{
			// The reward is drawn once and kept, so the shown product and the Count sent to
			// analytics come from the same draw.
			if (_reward == null)
			{
				_reward = MonoSingleton<AdvertisementManager>.Instance.rewards.WeightedProducts.GetRandomWeightedItem();
			}
			return _reward;
		}
	}
	
	public override void OpenWindow ()
	{
		InvokeHelper.Invoke(() =>
			{
				OpenGift();
			}, 5f);
		base.OpenWindow();
		var newProduct = this.InstantiateClone<UIBaseProduct>(Reward.Source.GetUI(), giftsGroup ?? transform, Sibling.SetAsLastSibling);
		SetGiftIdle();
	}
	
	protected virtual RequestInfo GetRequest(Products.Product gift)
	{		
		return new RequestInfo(null, RequestInfo.RequestType.Gift, MonoSingleton<AdvertisementManager>.Instance.rewards.Products.IndexOf((Products.WeightedProduct)(object)gift),
			Reward.ParentProductsPack.Key);
	}
	
	public void CloseWindowByButton()
	{
		// A second close call returns here, so the life and the analytics event are granted once
		// per close.
		if (isClosed)
			return;

		CloseWindow();
		MonoSingleton<GameController>.Instance.AddHearts<StandardLives>(1);
		var adParams = new AdParams() {
			target = "lives",
			end = 1,
			rewardType = "lives",
			rewardAmount = Reward.Count,
			sourceTypeId = "journal"
		};
		if (MonoSingleton<AnalyticsController>.HasInstance)
		{
			MonoSingleton<AnalyticsController>.Instance.TrackAd(adParams);
		}
		// Unity defers Destroy until later in the frame, so childCount stays steady while the loop
		// walks the children by index.
		for (int i = 0; i < giftsGroup.childCount; i++)
		{
			Destroy(giftsGroup.GetChild(i).gameObject);
		}
		_reward = null;
		isClosed = true;
	}

	public override void TryCloseWindowByEscapeButton ()
	{
		CloseWindowByButton ();
	}
}
