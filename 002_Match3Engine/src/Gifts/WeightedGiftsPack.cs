/*
 * A pack of weighted gift nodes where applying or requesting picks one gift at random by weight
 * instead of taking all of them. The Gifts property builds a WeightedCollection from giftList on
 * first use and keeps it. Later changes to giftList do not reach that cached collection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gifts
{
	[CreateAssetMenu(menuName = "Gifts/Packs/Weighted pack")]
	public class WeightedGiftsPack : BasePack
	{
		#region VARIABLE
		public List<WeightedGiftNode> giftList = new List<WeightedGiftNode>();

		private WeightedCollection<WeightedGiftNode> gifts;
		#endregion
		
		#region METHOD
		public override GiftNode GetGift(int index)
		{
			if(giftList.Count > index)
			{
				return giftList[index];
			}
			
			// With an out-of-range index and a non-empty list, a warning is logged and a weighted
			// random gift is returned instead of null.
			if(giftList.Count > 0)
			{
				Debug.LogException(
					new Exception(string.Format("[Warning] There is no index [{0}] in [{1}] gift.",
						index, giftsName)));
				
				return Gifts.GetRandomWeightedItem();
			}
			
			Debug.LogException(
				new Exception(string.Format("[Warning] Empty gift list in [{0}].", giftsName)));
			return null;
		}
		
		public override void ApplyAllGifts()
		{
			Gifts.GetRandomWeightedItem().ApplyGift();
		}

		[ContextMenu("SendRequestAllGifts")]
		public void SendRequestAllGifts()
		{
			int index;
			// index receives the picked node's position. It is sent with that node's own giftName
			// rather than the pack's giftsName.
			var node = Gifts.GetRandomWeightedItem(out index);

			var info = new RequestInfo(null, RequestInfo.RequestType.Gift, index, node.giftName);
			RequestsManager.Instance.AddRequest(info);
		}
		#endregion
		
		#region PROPERTY
		public WeightedCollection<WeightedGiftNode> Gifts
		{
			get
			{
				// The collection is built once and copies the list contents at that moment.
				if (gifts == null)
				{
					gifts = new WeightedCollection<WeightedGiftNode>();
					gifts.Collection.AddRange(giftList);
				}
				return gifts;
			}
		}
		#endregion
	}
}
