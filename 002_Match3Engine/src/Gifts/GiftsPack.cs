/*
 * A pack asset holding an ordered list of gift nodes that are read by index through GetGift.
 * ApplyAllGifts walks the whole list and applies each gift in order, and SendRequestAllGifts
 * queues one gift request per index under the pack's giftsName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gifts
{
	[CreateAssetMenu(menuName = "Gifts/Packs/Default pack")]
	public class GiftsPack : BasePack
	{
		#region VARIABLE
		public List<GiftNode> giftList = new List<GiftNode>();
		#endregion

		#region METHOD
		public override GiftNode GetGift(int index)
		{
			// An index past the end logs an exception-level warning and returns null instead of
			// throwing.
			if(giftList.Count > index)
			{
				return giftList[index];
			}
			
			Debug.LogException(
				new Exception(string.Format("[Warning] There is no index [{0}] in [{1}] gift.",
				index, giftsName)));
			return null;
		}
		
		[ContextMenu("ApplyAllGifts")]
		public override void ApplyAllGifts()
		{
			for(int i = 0, count = giftList.Count; i < count; i++)
			{
				// Every i here is below the list count, so GetGift returns a node rather than
				// null.
				GetGift(i).ApplyGift();
			}
		}

		[ContextMenu("SendRequestAllGifts")]
		public void SendRequestAllGifts()
		{
			for(int i = 0, count = giftList.Count; i < count; i++)
			{
				var info = new RequestInfo(null, RequestInfo.RequestType.Gift, i, giftsName);
				RequestsManager.Instance.AddRequest(info);
			}
		}
		#endregion
		
		#region PROPERTY
		public List<GiftNode> Gifts
		{
			get
			{
				// A null list is replaced with an empty one, so callers always get a usable list.
				if(giftList == null)
				{
					giftList = new List<GiftNode>();
				}
				return giftList;
			}
		}
		#endregion
	}
}
