/*
 * Stores one booster's settings in two parallel lists, discount and price. The add and remove
 * methods change both lists together, so their counts stay equal and Length, which reads the
 * discount count, also describes price.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BoosterItem
{
	public string prefabReference;

	public BoosterType type;

	public int minMatch3Level;

	public bool autoReward;

	public List<int> discount;

	public List<int> price;

	public int Length => discount.Count;

	public BoosterItem(BoosterType boosterType)
	{
		discount = new List<int>();
		price = new List<int>();
		type = boosterType;
	}

	/// <summary>
	/// An index past the end falls back to the last price. With three prices, index 5 returns
	/// price[2].
	/// </summary>
	public int Price(int index)
	{
		if (index >= price.Count)
		{
			return price[price.Count - 1];
		}
		return price[index];
	}

	public void IncreaseCapacity()
	{
		discount.Add(0);
		price.Add(0);
	}

	public void RemoveAt(int index)
	{
		price.RemoveAt(index);
		discount.RemoveAt(index);
	}

	public void RemoveLast()
	{
		price.RemoveAt(Length - 1);
		discount.RemoveAt(Length - 1);
	}
}
