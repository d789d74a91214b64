/*
 * Product pack whose products are also kept in a weighted list. On enable, the weighted list is
 * rebuilt from the base pack's products.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Products
{
	[CreateAssetMenu(menuName = "Products/Packs/WeightedPack")]
	public class WeightedProductsPack : BaseGenericProductsPack<WeightedProduct>
	{
		protected WeightedList<WeightedProduct> m_WeightedProducts = new WeightedList<WeightedProduct>();

		/// <summary>
		/// Starts at -1, meaning no product index has been picked yet.
		/// </summary>
		protected int m_RandomIndex = -1;

		public WeightedList<WeightedProduct> WeightedProducts => m_WeightedProducts;

		public virtual int RandomIndex
		{
			get
			{
				return m_RandomIndex;
			}
			set
			{
				m_RandomIndex = value;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// Clearing first stops products from being added twice when the asset is enabled
			// again.
			m_WeightedProducts.Clear();
			m_WeightedProducts.AddRange(m_Products);
		}
	}
}
