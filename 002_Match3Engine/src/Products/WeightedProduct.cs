/*
 * A product with a serialized weight, exposed read-only for weighted random picks.
 */
using System;
using UnityEngine;

namespace Products
{
	[Serializable]
	public class WeightedProduct : Product, IWeightObject
	{
		[SerializeField]
		protected float m_Weight;

		public float Weight
		{
			get
			{
				return m_Weight;
			}
		}
	}
}
