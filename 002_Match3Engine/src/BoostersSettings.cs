/*
 * Holds price, unlock level and auto-reward data for each booster type. Every lookup scans
 * boosterItems in order, so the first entry of a type wins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu(menuName = "Settings/BoosterSettings")]
public class BoostersSettings : ScriptableObject
{
	public List<BoosterItem> boosterItems;

	/// <summary>
	/// A freshly created asset starts with one BoosterItem for each BoosterType value.
	/// </summary>
	public BoostersSettings() {		
		boosterItems = new List<BoosterItem>();
		foreach(BoosterType boosterType in Enum.GetValues(typeof(BoosterType))) {
			boosterItems.Add(new BoosterItem(boosterType));
		}
	}

	public BoosterItem GetBoosterItem(BoosterType boosterType) {
		return boosterItems.Find(x=>x.type == boosterType);
	}

	public int GetBoosterPrice(BoosterType type) {
		for(int i = 0; i < boosterItems.Count; i++) {
			if(boosterItems[i].type == type) {
				return boosterItems[i].price[0];
			}
		}

		return 9999;
	}

	public float GetSingleBoosterPrice(BoosterType type, int boosterCount = 3)
	{
		if(boosterCount == 0)
		{
			return 9999f;
		}

		// The division is done on integers before the float conversion, so a price of 10 over 3
		// boosters gives 3, not 3.33. A count of 0 returns the 9999 fallback instead.
		return GetBoosterPrice(type) / boosterCount;
	}

	public int GetBoosterMinMatch3Level(BoosterType type) {
		for(int i = 0; i < boosterItems.Count; i++) {
			if(boosterItems[i].type == type) {
				return boosterItems[i].minMatch3Level;
			}
		}
		
		return 0;
	}

	/// <summary>
	/// Reports the first auto-reward booster whose unlock level equals currentLevel exactly. When
	/// it returns false, type is set to Lightning.
	/// </summary>
	public bool IsNewBoosterUnlocked(int currentLevel, out BoosterType type) {
		for(int i = 0; i < boosterItems.Count; i++)	{
			if(boosterItems[i].autoReward && boosterItems[i].minMatch3Level == currentLevel) {
				type = boosterItems[i].type;
				return true;
			}
		}
		type = BoosterType.Lightning;
		return false;
	}
}
