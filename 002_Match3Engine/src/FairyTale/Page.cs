/*
 * Turns one storybook page's asset and text fields into a check of whether the page's match-3
 * stage is finished. The stage is found through the key and type in match3Data. Settings and saved
 * progress are fetched on first use and then kept in fields. IsMatch3Completed compares the
 * current saved level against the settings' maximum. Localize resolves a key within a sheet to
 * text.
 */
using System;
using UnityEngine;

namespace FairyTale
{
	[Serializable]
	public class Page
	{
		public AssetBundleSprite leftPageSprite;
		public Localize titleText;
		public Localize mainText;
		[Header("Additional page text")]
		public Localize pageNotPassedText;
		public Localize pagePassedText;
		public Localize pagePassedNextPageNotAvailableText;
		public Localize bookPassedText;

		public Match3EventData match3Data;

		private GameSettings gameSettings;
		private AdditionalMatch3Data match3DataSettings;

		private GameSettings GameSettings
		{
			get
			{
				if (gameSettings != null)
				{
					return gameSettings;
				}

				gameSettings = ResourceManager.GetGameSettings();
				return gameSettings;
			}
		}

		public AdditionalMatch3Data Match3DataSettings
		{
			get
			{
				if (match3DataSettings != null)
				{
					return match3DataSettings;
				}

				// The progress lookup runs only on the first read; every later read returns the
				// same object without querying storage again.
				match3DataSettings = GlobalStorageController.Instance.LocalStorage.CachedUserProgress.progressData.GetMatch3Data(match3Data.key, match3Data.type);
				return match3DataSettings;
			}
		}

		public int MaxMatch3Level => GameSettings.GetMaxMatch3Level(match3Data.type, match3Data.key);

		/// <summary>
		/// The stage counts as done once the saved level reaches the maximum, e.g. max 10 and level
		/// 10 gives true, while level 9 gives false.
		/// </summary>
		public bool IsMatch3Completed()
		{
			var maxLevel = MaxMatch3Level;
			var currentLevel = Match3DataSettings.level;

			if (maxLevel <= currentLevel)
			{
				return true;
			}

			return false;
		}
	}
}

[Serializable]
public class Localize
{
	public string id;
	public string key;
	public string sheet;

	/// <summary>
	/// Only key and sheet take part in the lookup; id is not read here.
	/// </summary>
	public string GetText() => Language.Get(key, sheet);
}
