/*
 * Abstract gift pack asset: a name, gifts fetched by index, and apply-all.
 */
using UnityEngine;

namespace Gifts
{
	public abstract class BasePack : ScriptableObject
	{
		#region VARIABLE
		public string giftsName;
		#endregion

		#region METHOD
		public abstract GiftNode GetGift(int index);

		public abstract void ApplyAllGifts();
		#endregion
	}
}
