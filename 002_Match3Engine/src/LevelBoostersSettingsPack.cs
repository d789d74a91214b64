/*
 * Per-key lists of level booster settings, where each entry gives one level's booster type,
 * booster count and two parallel stage arrays. Lookups go first by list key, then by level.
 * GetElement can redirect an entry marked byDefault to the first entry of the first list.
 * LevelBoosterSettings grows and shrinks boosterStage and failsCount together, so the two arrays
 * keep the same length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "Settings/LevelBoostersSettingsPack")]
public class LevelBoostersSettingsPack : ScriptableObject
{
	public List<LevelBoosterSettingsList> levelBoosterSettingsList;

	public LevelBoostersSettingsPack () {
		levelBoosterSettingsList = new List<LevelBoosterSettingsList>();
	}

	[Serializable]
	public class LevelBoosterSettings
	{
		[NonSerialized]
		private static BoosterType[] randomBoosterTypes = new BoosterType[] 
		{
			BoosterType.TwoBombs,
			BoosterType.Lightning,
			BoosterType.DynamiteAndLightning			
		};
		public bool byDefault;
		public string key;
		public int level;
		public BoosterType boosterType;
		public bool randomBooster;
		public int boosterCount;
		
		/// <summary>
		/// Index i of boosterStage belongs with index i of failsCount, and Length reads only
		/// boosterStage.
		/// </summary>
		public int[] boosterStage;
		public int[] failsCount;
		
		public LevelBoosterSettings(string key, int level, int boosterCount, bool randomBooster, BoosterType boosterType = BoosterType.TwoBombs) {
			this.key = key;
			this.level = level;
			this.boosterCount = boosterCount;
			this.randomBooster = randomBooster;
			this.boosterType = boosterType;
			boosterStage = new int[1];
			failsCount = new int[1];
			// A new entry starts with one stage whose fail count is 4.
			failsCount[0] = 4;
		}
		
		public int Length
		{
			get { return boosterStage.Length; }
		}
		
		public BoosterType GetBoosterType() {
			if (randomBooster) {
				// The upper bound of Range with int arguments is exclusive, so each of the three
				// types has an equal chance.
				var index = UnityEngine.Random.Range(0, randomBoosterTypes.Length);
				return randomBoosterTypes[index];
			} else {
				return boosterType;
			}
		}
		
		public void IncreaseCapacity() {
			// Appends one zeroed slot to both arrays and keeps the existing values.
			var newBoosterStage = new int[Length + 1];
			var newFailsCount = new int[Length + 1];
			boosterStage.CopyTo(newBoosterStage, 0);
			failsCount.CopyTo(newFailsCount, 0);
			boosterStage = newBoosterStage;
			failsCount = newFailsCount;
		}
		
		public void RemoveAt(int index) {
			// Out-of-range indexes do nothing, including the -1 that RemoveLast passes on an empty
			// entry. Removing index 1 from [a, b, c] leaves [a, c].
			if ((index < 0) || (index >= Length)) {
				return;
			}
			var newBoosterStage = new int[Length - 1];
			var newFailsCount = new int[Length - 1];
			for (var i = 0; i < index; i++) {
				newBoosterStage[i] = boosterStage[i];
				newFailsCount[i] = failsCount[i];
			}
			for (var i = index; i < Length - 1; i++) {
				newBoosterStage[i] = boosterStage[i + 1];
				newFailsCount[i] = failsCount[i + 1];
			}
			boosterStage = newBoosterStage;
			failsCount = newFailsCount;
		}
		
		public void RemoveLast() {
			RemoveAt(Length - 1);
		}
	}

	[Serializable]
	public class LevelBoosterSettingsList
	{
		public string key;
		public List<LevelBoosterSettings> value;
		
		public LevelBoosterSettingsList(string key, List<LevelBoosterSettings> value) {
			this.key = key;
			this.value = value;
		}
	}

	public LevelBoosterSettings GetElement(string key, int level) {
		// Throws NullReferenceException when the key or the level is absent, because Find then
		// returns null.
		var item = levelBoosterSettingsList.Find(x=>x.key == key).value.Find(x=>x.level == level);
		if(item.byDefault) {
			return levelBoosterSettingsList[0].value[0];
		}

		return item;
	}

	/// <summary>
	/// Same lookup as GetElement but without the byDefault redirect, so it returns the stored entry
	/// itself.
	/// </summary>
	public LevelBoosterSettings SelectElement(string key, int level) {
		return levelBoosterSettingsList.Find(x=>x.key == key).value.Find(x=>x.level == level);
	}

	public int GetLevelsCount(string key) {
		return levelBoosterSettingsList.Find(x=>x.key == key).value.Count;
	}

	public List<LevelBoosterSettings> GetLevels(string key) {
		return levelBoosterSettingsList.Find(x=>x.key == key).value;
	}

	[SerializeField]
	[HideInInspector]
	private string xmlChanginTime;
}
