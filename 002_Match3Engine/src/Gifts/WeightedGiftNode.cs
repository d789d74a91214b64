/*
 * Gift node asset, creatable from the Gifts menu, with a name and a weight read through Weight.
 */
using UnityEngine;

namespace Gifts
{
	[CreateAssetMenu(menuName = "Gifts/Nodes/Weighted node")]
	public class WeightedGiftNode : GiftNode, IWeightObject
	{
		#region VARIABLE
		public string giftName;
		public float weight;
		#endregion

		#region PROPERTY
		public float Weight
		{
			get { return weight; }
		}
		#endregion
	}
}
