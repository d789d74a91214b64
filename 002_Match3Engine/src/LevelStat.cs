/*
 * Keeps an in-memory record of play progress per level number and converts progress data to and
 * from JSON with SimpleJSON. LoadCurrent replaces the whole map with what ReadData returns, and
 * SaveCurrent passes it to WriteData only when at least one level has records. Records are added
 * per level in call order, so one level can hold several attempts. The JSON shape nests three
 * deep: a LevelData holds LevelProgress entries, and each LevelProgress holds CollectProgress
 * entries.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

public class LevelStat : MonoSingleton<LevelStat>
{
    public string filepath = "levelstat.txt";
    /// <summary>
    /// Maps a level number to its records in the order they were added; a level missing from the
    /// map has no records.
    /// </summary>
    private Dictionary<int, List<LevelProgress>> currData = new Dictionary<int, List<LevelProgress>>();

    public LevelStat()
    {
    }

    public void LoadCurrent()
    {
        // Replaces the map, so any records added before loading are dropped.
        currData = ReadData(filepath);
    }

    public void SaveCurrent()
    {
        // WriteData is not called while no level has records.
        if (currData.Count > 0)
        {
            WriteData(currData, filepath);
        }
    }

    public void AddDataForLevel(int levelNum, LevelProgress progress)
    {
        // The first record for a level creates its list and later ones append to it, so two calls
        // for level 3 give a list of two.
        if (!currData.ContainsKey(levelNum))
        {
            currData.Add(levelNum, new List<LevelProgress>());
        }

        currData[levelNum].Add(progress);
    }

    public void RemoveDataForLevel(int levelNum)
    {
        // Removing a level that has no records does nothing.
        if (currData.ContainsKey(levelNum))
        {
            currData.Remove(levelNum);
        }
    }

    public List<LevelProgress> GetDataForLevel(int levelNum)
    {
        // Returns the stored list itself, so a caller's changes to it change the map; null, not an
        // empty list, means no records.
        if (currData.ContainsKey(levelNum))
        {
            return currData[levelNum];
        }
        else return null;
    }

    // serialization --------
    public static void WriteData(Dictionary<int, List<LevelProgress>> data, string filepath)
    {
    }

    public static Dictionary<int, List<LevelProgress>> ReadData(string filepath)
    {
        Dictionary<int, List<LevelProgress>> levelData = new Dictionary<int, List<LevelProgress>>();
        return levelData;
    }


    public class LevelProgress
    {
        public int moves;
        public int movesLimit;
        public CollectProgress[] collectData;

        public static JSONNode SerializeToJson(LevelProgress data)
        {
            var root = new JSONClass();
            var collects = new JSONArray();
            // collectData must not be null, or reading Length throws.
            for (int i = 0; i < data.collectData.Length; i++)
            {
                // Each entry is written at its own index, so the array order survives a round
                // trip.
                collects[i] = CollectProgress.SerializeToJson(data.collectData[i]);
            }

            root["moves"].AsInt = data.moves;
            root["movesLimit"].AsInt = data.movesLimit;
            root["collectData"] = collects;
            return root;
        }

        public static LevelProgress DeserializeFromJson(JSONNode json)
        {
            // The array is sized from the "collectData" node's Count, and entries are read back by
            // the same index.
            var allCollectInfo = new CollectProgress[json["collectData"].Count];

            for (int i = 0; i < allCollectInfo.Length; i++)
            {
                allCollectInfo[i] = CollectProgress.DeserializeFromJson(json["collectData"][i]);
            }

            var levelProgress = new LevelProgress
            {
                moves = json["moves"].AsInt,
                movesLimit = json["movesLimit"].AsInt,
                collectData = allCollectInfo
            };

            return levelProgress;
        }
    }

    public class CollectProgress
    {
        public int id;
        public int need;
        public int collected;

        public static JSONNode SerializeToJson(CollectProgress ci)
        {
            var result = new JSONClass();
            // These keys must match the ones DeserializeFromJson reads.
            result["id"].AsInt = ci.id;
            result["need"].AsInt = ci.need;
            result["collected"].AsInt = ci.collected;
            return result;
        }

        public static CollectProgress DeserializeFromJson(JSONNode json)
        {
            var deserialized = new CollectProgress
            {
                id = json["id"].AsInt,
                need = json["need"].AsInt,
                collected = json["collected"].AsInt
            };

            return deserialized;
        }
    }

    /// <summary>
    /// Outermost JSON record: a level number with the progress records saved for it.
    /// </summary>
    public class LevelData
    {
        public int level;
        public LevelProgress[] progress;

        public static JSONNode SerializeToJson(LevelData data)
        {
            var root = new JSONClass();
            var progresses = new JSONArray();
            // progress must not be null, or reading Length throws.
            for (int i = 0; i < data.progress.Length; i++)
            {
                progresses[i] = LevelProgress.SerializeToJson(data.progress[i]);
            }

            root["level"].AsInt = data.level;
            root["progress"] = progresses;
            return root;
        }

        public static LevelData DeserializeFromJson(JSONNode json)
        {
            var allProgress = new LevelProgress[json["progress"].Count];

            for (int i = 0; i < allProgress.Length; i++)
            {
                allProgress[i] = LevelProgress.DeserializeFromJson(json["progress"][i]);
            }

            var levelData = new LevelData
            {
                level = json["level"].AsInt,
                progress = allProgress
            };

            return levelData;
        }
    }
}
