using Products;
using UnityEngine;

namespace Gifts
{
	/// <summary>
	/// A gift of an amount of one product source.
	/// </summary>
	[CreateAssetMenu(menuName = "Gifts/Nodes/Default node")]
	public class GiftNode : ScriptableObject
	{
		#region VARIABLE
		public ProductSource source;
		public int value;
		public UIBaseGift prefab;
		#endregion

		#region METHOD
		public virtual void ApplyGift()
		{
			source.DoAction(value);
		}

		public UIBaseGift GetPrefab()
		{
			return prefab;
		}
		#endregion

		#region PROPERTY
		public int Value
		{
			get { return value; }
		}
		#endregion
	}
}
