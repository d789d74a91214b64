/*
 * Walks every level of every level group in an XML list and saves a screenshot of each one. SetBot
 * counts the level elements in each group and stores a counter per group, starting at level 1,
 * with an exclusive upper bound. GetScreens then runs MakeScreenShot for each level in turn. That
 * coroutine records the level in saved progress, loads it, waits a set delay and captures the
 * screen to a path built from the settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;


public class ScreenshotBot : MonoBehaviour
{
	private ScreenshotBotSettings settings;
	
	/// <summary>
	/// The value is one past the last level, so a group with 3 level elements maps to 4 and yields
	/// screenshots for levels 1, 2 and 3.
	/// </summary>
	Dictionary<AdditionalMatch3Data, int> match3Levels = new Dictionary<AdditionalMatch3Data, int> ();

	public void SetBot (ScreenshotBotSettings settings) {
		match3Levels.Clear ();

		this.settings = settings;
		
		TextAsset levelsData = settings.match3LevelsXml;
		MemoryStream xmlStream = new MemoryStream(levelsData.bytes);
		using(XmlReader reader = XmlReader.Create(xmlStream))
		{
			reader.MoveToContent();
			// Each LevelGroup needs type and key attributes; Enum.Parse below throws when type is
			// not the name of a Match3Type.
			while (reader.ReadToFollowing("LevelGroup"))
			{
				string match3Type = reader.GetAttribute("type");
				string match3Key = reader.GetAttribute("key");
				int maxLevel = 0;
				XmlReader listReader = reader.ReadSubtree();
				// Counts level elements inside every LevelData block of this group only, since the
				// subtree reader stops at the group's end.
				while (listReader.ReadToFollowing("LevelData"))
				{
					XmlReader lvlReader = listReader.ReadSubtree();
					while (lvlReader.ReadToFollowing("level"))
					{
						maxLevel++;
					}
				}
				
				AdditionalMatch3Data data = new AdditionalMatch3Data ();
				data.key = match3Key;
				data.type = (Match3Engine.Match3Type)Enum.Parse (typeof(Match3Engine.Match3Type), match3Type);
				data.level = 1;
				match3Levels.Add (data, maxLevel + 1);
			}
		}

		foreach (KeyValuePair<AdditionalMatch3Data, int> m in match3Levels) {
			Debug.Log ("maxLevel: " + m.Value + " data: " + m.Key.type + " key: " + m.Key.key);
		}
		StartCoroutine (GetScreens ());
	}
	
	private IEnumerator GetScreens ()
	{

		foreach (KeyValuePair <AdditionalMatch3Data, int> match3Data in match3Levels)
		{
			// The key's level field doubles as the loop counter, so after a run each key holds its
			// group's end value.
			while (match3Data.Key.level < match3Data.Value)
			{
				yield return StartCoroutine (MakeScreenShot (match3Data.Value, match3Data.Key.level, match3Data.Key.type, match3Data.Key.key));
				match3Data.Key.level++;
			}
		}
	}
    private IEnumerator MakeScreenShot (int maxLevel, int level, Match3Engine.Match3Type match3Type, string match3Key)
    {
		// Reseeding before each level makes random content repeat between runs; a seed of -1 or
		// below leaves the generator alone.
		if (settings.randomSeed > -1)
		{
			UnityEngine.Random.InitState(settings.randomSeed);
		}

		yield return new WaitUntil(() => MonoSingleton<Match3Engine.FieldCamera>.Instance.IsFieldShown);

        // Any failure while loading is swallowed, so the screenshot is still taken of whatever is
        // on screen.
        try
        {
            if (level < maxLevel)
            {
                Match3Engine.LevelLoadController.SetLevelKeys(match3Type, match3Key, level);
                // Updates the saved entry for this type and key, or adds one, so progress shows
                // the level being captured.
                AdditionalMatch3Data findedLevel = MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.additionalMatch3Levels.Find(x => x.type == match3Type && x.key == match3Key);
                if (findedLevel != null)
                {
                    findedLevel.level = level;
                }
                else
                {
                    MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.Progress.additionalMatch3Levels.Add(new AdditionalMatch3Data()
                    {
                        type = match3Type,
                        key = match3Key,
                        level = level,
                    });
                }

                Match3Engine.LevelLoadController.SetCurrentLevelNum(level);
                Match3Engine.LevelLoadController.LoadLevel(level);
            }
        }
        catch(Exception)
        { }

        yield return new WaitForSeconds (settings.delayBetweenScreens);
        var fileName = Match3Engine.LevelLoadController.GetFileName(level, match3Key);
        // The path setting is a format string: {0} is the file name, {1} the type, {2} the key and
        // {3} the level.
        Debug.Log (string.Format (settings.path, fileName, match3Type, match3Key, level));
        ScreenCapture.CaptureScreenshot (string.Format (settings.path, fileName, match3Type, match3Key, level));
    }
}
