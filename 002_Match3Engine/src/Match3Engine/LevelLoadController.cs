/*
 * Loads match-3 levels and keeps the current level type, key and number in static state that every
 * caller shares. For play, level XML and the balance table come through the asset bundle loader.
 * For the level creator, they come from the streaming assets folder, and the creator can also
 * write them back there. GetFieldData turns the type, key and number into a folder and an "stNNN"
 * file name, may swap that name for a randomly picked A/B test variant, and caches the results in
 * currFieldData and currLevelBalance. LoadLevel then fills the chip pool from the field's fruits,
 * builds the field and starts a session. The balance table is loaded once and reused by later
 * lookups and saves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Match3Engine.Creator;
using UnityEngine;
using System.Linq;
using Assets.Scripts.Core;

namespace Match3Engine
{
    public class LevelLoadController : MonoSingleton<LevelLoadController>
    {
        #region Classes

        /// <summary>
        /// Result of an A/B test pick. id is the index chosen from the scheme's variant list and is
        /// written to the stored A/B data. filename replaces the default "stNNN" level file name.
        /// </summary>
        public class ABTestVariant
        {
            public int id;
            public string filename;
        }

        #endregion

        public static event Action OnMatch3TypeChanged;
        public static event Action OnMatch3KeyChenged;

        /// <summary>
        /// Starts empty. GetFieldData builds a per-key sub-folder only when the key differs from
        /// the empty string.
        /// </summary>
        private static string m_LevelKey = string.Empty;
        public static int CurrentLevel { get; protected set; }
        private static int m_CurrentOverrideLevel;

        public static int CurrentOverrideLevel
        {
            get { return m_CurrentOverrideLevel; }
            set { m_CurrentOverrideLevel = value; }
        }

        /// <summary>
        /// Контроллер теста должен определить группу же, т.к. определить её в любом другом месте невозможно (без пересчета параметров теста, что совсем непонятно где делать)
        /// </summary>
        public static string CurrentABGroupId { get; protected set; }

        public static ABTestVariant CurrentABVariant { get; protected set; }

        /// <summary>
        /// Set back to false by each LoadLevel call that receives non-null field data.
        /// </summary>
        public static bool Completed { get; set; }

        public static Match3Type Match3Type { get; set; }

        public static string LevelKey
        {
            get { return m_LevelKey; }
            set { m_LevelKey = value; }
        }

        /// <summary>
        /// Field data last returned by GetFieldData or GetCreatorFieldData. GetFieldData hands it
        /// back unchanged when asked for a cached result whose LevelId equals the resolved file
        /// name.
        /// </summary>
        public static Match3Level.FieldData currFieldData;

        /// <summary>
        /// Balance entry found for the last loaded level, or null when no group of the current type
        /// and key lists that file name.
        /// </summary>
        public static Match3Level.LevelBalance currLevelBalance;

        /// <summary>
        /// Filled on first need and then shared by every method here. Whichever loader fills it
        /// first (asset bundle text data, settings XML asset or the streaming assets file) decides
        /// the data all later lookups and saves see.
        /// </summary>
        static Match3Level.LevelsBalance _levelsBalance;
        /// <summary>
        /// A/B test scheme, loaded on the first GetABTestVariant call. While the asset is missing
        /// it stays null, and loading is retried on each call.
        /// </summary>
        static Match3Level.LevelsScheme _scheme;

        public static Match3Level.LevelBalanceGroup CurrLevelBalanceGroup
        {
            // Needs _levelsBalance to be loaded already. Returns the first group whose type and
            // key both equal the current ones, or null.
            get
            {
                var groups = _levelsBalance.groups;
                return groups.FirstOrDefault(x => x.type == Match3Type && x.key == LevelKey);
            }
        }

        /// <summary>
        /// Уровень, который был загружен.
        /// Это нужно для разарботки, при загрузке уровня из дебажного меню 
        /// datacontroller хранит при этом прогресс игроку
        /// </summary>
        public static int loadedLevelNum { get; private set; }

        #region Unity callbacks

        public bool AutoLoad = false;

        /// <summary>
        /// With AutoLoad on, the level number comes from GameController, or is 1 when no
        /// GameController exists. A creator level set on CreatorFieldAssistant (any value other
        /// than -1) overrides it, and that level is read from streaming assets instead of the asset
        /// bundles.
        /// </summary>
        private void Start()
        {
            if (AutoLoad)
            {
                int level = 0;
                if (MonoSingleton<GameController>.HasInstance) level = MonoSingleton<GameController>.Instance.GetMatch3Level();
                else level = 1;

                if (CreatorFieldAssistant.currentLevel != -1)
                {
                    level = CreatorFieldAssistant.currentLevel;
                    loadedLevelNum = level;
                    LoadLevel(GetCreatorFieldData(level));
                    MonoSingleton<HUDController>.Instance.ShowTaskPanel(level);
                    return;
                }

                LoadLevel(level);
                MonoSingleton<HUDController>.Instance.ShowTaskPanel(level);
            }
        }

        #endregion

        [ContextMenu("Ovveride Reload Level")]
        public void EditorReloadVerrideScene()
        {
        }


        /// <summary>
        /// Assigns type, key and number together. Unlike SetMatch3Type and SetKey, it raises
        /// neither OnMatch3TypeChanged nor OnMatch3KeyChenged.
        /// </summary>
        public static void SetLevelKeys(Match3Type type, string key, int level)
        {
            if (ResourceManager.GetGameSettings().IsTest)
            {
                Debug.LogFormat("------------ SetLevelKeys {0} {1} ", key, level);
            }

            Match3Type = type;
            LevelKey = key;
            CurrentLevel = level;
        }

        #region Build and Testing

        /// <summary>
        /// Reloads the number stored in loadedLevelNum, which is 0 before any load. It always goes
        /// through GetFieldData, even when that number came from the creator branch of Start.
        /// </summary>
        public static void LoadCurrLevel()
        {
            LoadLevel(loadedLevelNum);
        }

        public static void LoadLevel(int levelNum)
        {
            loadedLevelNum = levelNum;
            LoadLevel(GetFieldData(levelNum));
        }

        /// <summary>
        /// Only advances the counter and asks SceneLoader to start match-3; no level data is read
        /// here. GetFieldData uses CurrentLevel directly only for Event levels.
        /// </summary>
        public static void LoadNextLevel()
        {
            CurrentLevel++;
            MonoSingleton<SceneLoader>.Instance.TryStartMatch3(true);
        }

        /// <summary>
        /// Null field data returns before anything changes, so the previous chip pool and Completed
        /// flag stay as they were. The pool is cleared before adding chips, so fruits from an
        /// earlier level do not carry over. Fruits with a probability of 0 or less are skipped.
        /// </summary>
        public static void LoadLevel(Match3Level.FieldData fieldData)
        {
            if (fieldData == null) return;

            Field field = new Field(fieldData.width, fieldData.height);
            ChipSet.Clear();

            if (fieldData.fruits != null) //если в уровне есть фрукты, то заполняем пул фруктами
            {
                foreach (Match3Level.Fruit fruit in fieldData.fruits)
                {
                    if (fruit.probability > 0)
                    {
                        ChipSet.AddChip(fruit.num, fruit.probability);
                    }
                }
            }

            FieldAssistant.main.CreateField(field, fieldData);
            MonoSingleton<SessionAssistant>.Instance.StartSession();

            Completed = false;
        }


        #endregion

        #region Match3Level

        /// <summary>
        /// Builds the goal list for a level. Each key is a pluralized localized text, and each
        /// value pairs a goal id with its required count. In creator mode (currentLevel other than
        /// -1) the level comes from streaming assets. Dictionary.Add throws if two goals produce
        /// the same text.
        /// </summary>
        public static Dictionary<string, KeyValuePair<int, int>> GetLevelTasks(int levelNum)
        {
            Match3Level.FieldData fieldData;
            if (CreatorFieldAssistant.currentLevel == -1)
            {
                fieldData = LevelLoadController.GetFieldData(levelNum);
            }
            else
            {
                fieldData = LevelLoadController.GetCreatorFieldData(levelNum);
            }

            var tasks = new Dictionary<string, KeyValuePair<int, int>>();

            if (fieldData.jam != null && fieldData.jam.total > 0)
            {
                // Only jam ids 7 and 1003 add a task; a positive total under any other id is
                // ignored. Id 7 is reported under id 8.
                if (fieldData.jam.jamId == 7)
                {
                    tasks.Add(LocalizationUtils.GetPluralized("CollectJam", "Match3", fieldData.jam.total),
                        new KeyValuePair<int, int>(8, fieldData.jam.total));
                }
                else if (fieldData.jam.jamId == 1003)
                {
                    tasks.Add(
                        LocalizationUtils.GetPluralized("CollectIceMushroom", "Match3", fieldData.jam.total),
                        new KeyValuePair<int, int>(1003, fieldData.jam.total));
                }
            }

            if (fieldData.goal1 != null && fieldData.goal1.count > 0)
            {
                tasks.Add(
                    LocalizationUtils.GetPluralized(Constants.GetLocalizationString(fieldData.goal1.colorId), "Match3", fieldData.goal1.count),
                    new KeyValuePair<int, int>(fieldData.goal1.colorId, fieldData.goal1.count));
            }

            if (fieldData.goal2 != null && fieldData.goal2.count > 0)
            {
                tasks.Add(
                    LocalizationUtils.GetPluralized(Constants.GetLocalizationString(fieldData.goal2.colorId), "Match3", fieldData.goal2.count),
                    new KeyValuePair<int, int>(fieldData.goal2.colorId, fieldData.goal2.count));
            }

            if (fieldData.goal3 != null && fieldData.goal3.count > 0)
            {
                tasks.Add(
                    LocalizationUtils.GetPluralized(Constants.GetLocalizationString(fieldData.goal3.colorId), "Match3", fieldData.goal3.count),
                    new KeyValuePair<int, int>(fieldData.goal3.colorId, fieldData.goal3.count));
            }

            if (fieldData.yogurt != null && fieldData.yogurt.count > 0)
            {
                tasks.Add(LocalizationUtils.GetPluralized("ClearHoney", "Match3", fieldData.yogurt.count),
                    new KeyValuePair<int, int>(16, fieldData.yogurt.count));
            }

            // Counts collectable diamonds over every cell. oldMud containing "DOUBLE_DIAMONDS"
            // adds 2 and is tested first, because that text also contains "DIAMONDS", which adds
            // 1. Coins add their count, so a cell with "DOUBLE_DIAMONDS" and 3 coins adds 5.
            int diamondInMud = 0;
            foreach (Match3Level.LineData lineData in fieldData.lines)
            {
                foreach (Match3Level.CellData cellData in lineData.cells)
                {
                    if (!String.IsNullOrEmpty(cellData.oldMud) || cellData.coins > 0)
                    {
                        if (!String.IsNullOrEmpty(cellData.oldMud))
                        {
                            if (cellData.oldMud.IndexOf("DOUBLE_DIAMONDS") != -1)
                                diamondInMud += 2;
                            else if (cellData.oldMud.IndexOf("DIAMONDS") != -1)
                                diamondInMud++;
                        }
                        if (cellData.coins > 0)
                            diamondInMud += cellData.coins;
                    }
                }
            }

            if (diamondInMud > 0)
            {
                tasks.Add(
                    LocalizationUtils.GetPluralized(Constants.GetLocalizationString(12), "Match3", diamondInMud),
                    new KeyValuePair<int, int>(12, diamondInMud));
            }

            // Callers get null rather than an empty dictionary when the level has no goals.
            return tasks.Count > 0 ? tasks : null;
        }

        /// <summary>
        /// The value is assigned before the event fires, so handlers read the new type.
        /// </summary>
        public static void SetMatch3Type(Match3Type type)
        {
            Match3Type = type;
            EventHelper.SafeCall(OnMatch3TypeChanged);
        }

        public static void SetKey(string key)
        {
            LevelKey = key;
            EventHelper.SafeCall(OnMatch3KeyChenged);
        }

        #endregion

        /// <summary>
        /// With a GameController present, every type, Area and unlisted values included, returns
        /// GetMatch3Level(). The argument is returned only when no GameController exists.
        /// </summary>
        public static int GetCurrentLevelNum(int level)
        {
            if (!MonoSingleton<GameController>.HasInstance) return level;

            switch (Match3Type)
            {
                case Match3Type.Default:
                case Match3Type.Additional:
                case Match3Type.Event:
                case Match3Type.Training:
                case Match3Type.Business:
                case Match3Type.Puzzle:
                    return MonoSingleton<GameController>.Instance.GetMatch3Level();
                case Match3Type.Area:
                default:
                    return MonoSingleton<GameController>.Instance.GetMatch3Level();
            }
        }

        public static int GetCurrentLevelNum()
        {
            return CurrentLevel;
        }

        public static void SetCurrentLevelNum(int level)
        {
            CurrentLevel = level;
        }

        public static void SetCurrentLevelNum()
        {
            // Without a GameController the level is set to 0 and the switch below is skipped.
            if (!MonoSingleton<GameController>.HasInstance)
            {
                CurrentLevel = 0;
                return;
            }

            // Area and any type without a case leave CurrentLevel unchanged. Keyed types read the
            // level stored for LevelKey, and Default reads the main level.
            switch (Match3Type)
            {
                case Match3Type.Additional:
                case Match3Type.Event:
                case Match3Type.Training:
                case Match3Type.Business:
                case Match3Type.Puzzle:
                    CurrentLevel = MonoSingleton<GameController>.Instance.GetMatch3Level(LevelKey, Match3Type);
                    break;
                case Match3Type.Default:
                    CurrentLevel = MonoSingleton<GameController>.Instance.GetMatch3Level();
                    break;
            }
        }

        #region AB Test Support

        /// <summary>
        /// Walks from the scheme to the group with this type and key, then to the A/B group with
        /// this id, then to the entry named by the default "stNNN" file, and picks one of its
        /// variants at random. Returns null if any step finds nothing. SingleOrDefault throws if a
        /// step matches more than one entry.
        /// </summary>
        private static ABTestVariant GetABTestVariant(Match3Type groupType, string groupKey, string abTestGroupId, string levelKey)
        {
            if (_scheme == null)
            {
                var data = MonoSingleton<AssetBundlesLoader>.Instance.GetMatch3TextData(null, "Levels/ABTestScheme");
                if (data)
                {
                    var loader = new LevelLoaderXML(new MemoryStream(data.bytes));
                    _scheme = loader.Load<Match3Level.LevelsScheme>();
                }
            }

            if (_scheme != null)
            {
                var levelGroupType = _scheme.groups.SingleOrDefault(x => x.type == groupType && x.key == groupKey);
                if (levelGroupType != null && levelGroupType.abGroups != null)
                {
                    var group = levelGroupType.abGroups.SingleOrDefault(x => x.groupId == abTestGroupId);
                    if (group != null && group.levels != null)
                    {
                        var levelKeyVariant = group.levels.SingleOrDefault(x => x.key == levelKey);
                        if (levelKeyVariant != null)
                        {
                            var variant = new ABTestVariant();
                            // Random.Range with int bounds excludes the upper bound, so with 3
                            // variants the id is 0, 1 or 2.
                            variant.id = UnityEngine.Random.Range(0, levelKeyVariant.variants.Length);
                            variant.filename = levelKeyVariant.variants[variant.id].filename;
                            return variant;
                        }
                    }
                }
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Loads the table from the settings XML asset only if nothing has filled the shared cache
        /// yet. Returns null while the asset is missing.
        /// </summary>
        public static Match3Level.LevelsBalance GetLevelsBalance()
        {
            if (_levelsBalance == null)
            {
                var data = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsXMLAsset(null, "Levels/Match3Levels");
                if (data)
                {
                    var loader = new LevelLoaderXML(new MemoryStream(data.bytes));
                    _levelsBalance = loader.Load<Match3Level.LevelsBalance>();
                }
            }
            return _levelsBalance;
        }

        /// <summary>
        /// levelNum is 1-based, so level 1 maps to levels[0]. The group is matched by key only,
        /// taking the first of any type. An unknown key or an out-of-range number logs an error and
        /// returns null.
        /// </summary>
        public static string GetFileName(int levelNum, string levelKey)
        {
            var lvl = GetLevelsBalance();
            var group = lvl.groups.FirstOrDefault(x => x.key == levelKey);
            if (group != null && levelNum > 0 && levelNum <= group.levels.Length)
            {
                return group.levels[levelNum-1].levelId;
            }
            Debug.LogError("Not found level " + levelKey + " " + levelNum);
            return null;
        }

        /// <summary>
        /// Main lookup for play. It resolves folder, number and file name from the current type and
        /// key, applies any A/B variant, loads the level through the asset bundle loader and finds
        /// its balance entry. With cashed set, the previous result is reused when its LevelId
        /// matches.
        /// </summary>
        public static Match3Level.FieldData GetFieldData(int levelNum, bool cashed = false)
        {
            string matchFolder = "Levels/";
            string abTestGroupId = !MonoSingleton<GameController>.HasInstance ? String.Empty : MonoSingleton<GameController>.Instance.GetABTestGroupId();

            if (_levelsBalance == null)
            {
                var data = MonoSingleton<AssetBundlesLoader>.Instance.GetMatch3TextData(null, matchFolder + "Match3Levels");
                if (data)
                {
                    var loader = new LevelLoaderXML(new MemoryStream(data.bytes));
                    _levelsBalance = loader.Load<Match3Level.LevelsBalance>();
                }
            }

            var levelSubMatch3 = string.Empty;
            // Keyed types replace the caller's number: Event takes CurrentLevel, while Training,
            // Business, Puzzle and Additional take the level GameController stores for the key.
            // Additional uses "Levels/<key>/", and the others use "Levels/<type>/<key>/". Both are
            // lowercased, so Event with key "Winter" gives "levels/event/winter/". Default, Area
            // and an empty key keep "Levels/" and the argument.
            switch (Match3Type)
            {
                case Match3Type.Event:
                    {
                        if (LevelKey != string.Empty)
                        {
                            levelSubMatch3 = LevelKey;
                            matchFolder = matchFolder + Match3Type + "/" + LevelKey + "/";
                            matchFolder = matchFolder.ToLower();
                            levelNum = CurrentLevel;
                        }
                    }
                    break;
                case Match3Type.Training:
                case Match3Type.Business:
                case Match3Type.Puzzle:
                    {
                        if (LevelKey != string.Empty)
                        {
                            var m3Data = MonoSingleton<GameController>.Instance.GetMatch3Data(LevelKey, Match3Type);
                            levelSubMatch3 = LevelKey;
                            matchFolder = matchFolder + Match3Type + "/" + LevelKey + "/";
                            matchFolder = matchFolder.ToLower();

                            levelNum = m3Data.level;
                        }
                    }
                    break;
                case Match3Type.Additional:
                    {
                        if (LevelKey != string.Empty)
                        {
                            var data = MonoSingleton<GameController>.Instance.GetMatch3Data(LevelKey, Match3Type);
                            levelSubMatch3 = LevelKey;
                            matchFolder = matchFolder + LevelKey + "/";
                            matchFolder = matchFolder.ToLower();
                            levelNum = data.level;
                        }
                    }
                    break;
            }

            ABTestData abStorage = MonoSingleton<StorageController>.Instance.data.abData;
            // by default
            string levelsFileName = "st" + levelNum.ToString("D3");

            // A/B state is reset before each lookup, so a level outside any test reports no
            // variant. The stored level and variant stay 0 unless a variant is found.
            // CurrentABGroupId changes only when one is found.
            CurrentABVariant = null;
            if (!string.IsNullOrEmpty(abTestGroupId))
            {
                abStorage.level = 0;
                abStorage.variant = 0;

                CurrentABVariant = GetABTestVariant(Match3Type, levelSubMatch3, abTestGroupId, levelsFileName);
                if (CurrentABVariant != null)
                {
                    levelsFileName = CurrentABVariant.filename;

                    CurrentABGroupId = abTestGroupId;
                    abStorage.level = levelNum;
                    abStorage.variant = CurrentABVariant.id;
                }
                else
                {
                    abStorage.level = 0;
                    abStorage.variant = 0;
                }
            }
            else
            {
                abStorage.level = 0;
                abStorage.variant = 0;
            }

            if (ResourceManager.GetGeneralSettings().DebugMode) Debug.Log(String.Format("Level: {0}", levelsFileName));

            // This check comes after A/B resolution, so it compares against the variant's file
            // name. The stored A/B data has already been updated even when the cached data is
            // returned.
            if (cashed && currFieldData != null && currFieldData.LevelId == levelsFileName)
            {
                return currFieldData;
            }

            string levelPath = matchFolder + levelsFileName;

            var levelData = MonoSingleton<AssetBundlesLoader>.Instance.GetMatch3LevelData(null, levelPath);

            // LevelId is set to the resolved file name so that a later cached call for the same
            // file can match it.
            currFieldData = levelData.levelData;
            currFieldData.LevelId = levelsFileName;

            currLevelBalance = null;

            // The break leaves only the inner loop. A later group with the same type and key that
            // also lists this file replaces the earlier match.
            foreach (Match3Level.LevelBalanceGroup groupBalance in _levelsBalance.groups)
            {
                if (groupBalance.type != Match3Type) continue;
                if (groupBalance.key != levelSubMatch3) continue;

                foreach (Match3Level.LevelBalance balance in groupBalance.levels)
                {
                    if (balance.levelId == levelsFileName)
                    {
                        currLevelBalance = balance;
                        break;
                    }
                }
            }

            // LevelKey ends up as the key used for the lookup. It is emptied for Default and Area
            // levels and stays empty whenever it started empty.
            LevelKey = levelSubMatch3;
            return currFieldData;
        }

        /// <summary>
        /// Creator path. If the balance table is not loaded, it reads Match3Levels.xml from
        /// streaming assets, searches only the group with an empty key, and reads stNNN.xml from
        /// the same folder. LevelId becomes the bare number, for example "7", so it never equals
        /// the "st007" name that GetFieldData's cache compares against.
        /// </summary>
        public static Match3Level.FieldData GetCreatorFieldData(int levelNum)
        {
            string levelsFileName = "st" + levelNum.ToString("D3");

            if (_levelsBalance == null)
            {
                string matchBalancePath = String.Empty;
                matchBalancePath = Application.streamingAssetsPath + "/Match3Levels.xml";
                var loader = new LevelLoaderXML(matchBalancePath);
                _levelsBalance = loader.Load<Match3Level.LevelsBalance>();
            }

            var levelSubMatch3 = String.Empty;

            currLevelBalance = null;
            foreach (Match3Level.LevelBalanceGroup groupBalance in _levelsBalance.groups)
            {
                if (groupBalance.type != Match3Type) continue;
                if (groupBalance.key != levelSubMatch3) continue;

                foreach (Match3Level.LevelBalance balance in groupBalance.levels)
                {
                    if (balance.levelId == levelsFileName)
                    {
                        currLevelBalance = balance;
                        Debug.Log(currLevelBalance);
                        break;
                    }
                }
            }

            string matchPath = String.Empty;

            matchPath = Application.streamingAssetsPath + "/" + levelsFileName + ".xml";

            var loaderLevel = new LevelLoaderXML(matchPath);
            var levelData = loaderLevel.Load<Match3Level.LevelData>();

            currFieldData = levelData.levelData;
            currFieldData.LevelId = levelNum.ToString();
            return currFieldData;
        }

        /// <summary>
        /// Saves the balance table first, then writes the level XML to streamingAssets as stNNN.xml
        /// for this number, replacing the level file of that name.
        /// </summary>
        public static void SaveFieldData(Match3Level.FieldData fieldData, int levelNumber)
        {
            string levelsFileName = "st" + levelNumber.ToString("D3");

            string matchPath = String.Empty;
            matchPath = Application.streamingAssetsPath + "/" + levelsFileName + ".xml";

            var loaderLevel = new LevelLoaderXML(new MemoryStream());
            var levelData = new Match3Level.LevelData();

            levelData.levelData = fieldData;

            SaveLevelBalanceData(levelNumber);

            loaderLevel.Save<Match3Level.LevelData>(levelData, matchPath, "UTF-8");
        }

        /// <summary>
        /// Writes currLevelBalance over the entry with this file name in groups of the current type
        /// with an empty key, then saves the whole table to Match3Levels.xml. With currLevelBalance
        /// null, or no entry of that name, the table is written unchanged.
        /// </summary>
        public static void SaveLevelBalanceData(int levelNumber)
        {
            string levelsFileName = "st" + levelNumber.ToString("D3");

            string matchBalancePath = String.Empty;
            matchBalancePath = Application.streamingAssetsPath + "/Match3Levels.xml";
            var loader = new LevelLoaderXML(matchBalancePath);

            if (_levelsBalance == null)
            {
                _levelsBalance = loader.Load<Match3Level.LevelsBalance>();
            }

            var levelSubMatch3 = String.Empty;

            if (currLevelBalance != null)
            {
                for (int i = 0; i < _levelsBalance.groups.Length; i++)
                {
                    if (_levelsBalance.groups[i].type != Match3Type) continue;
                    if (_levelsBalance.groups[i].key != levelSubMatch3) continue;

                    for (int j = 0; j < _levelsBalance.groups[i].levels.Length; j++)
                    {
                        if (_levelsBalance.groups[i].levels[j].levelId == levelsFileName)
                        {
                            _levelsBalance.groups[i].levels[j] = currLevelBalance;
                            break;
                        }
                    }
                }
            }

            if (_levelsBalance != null)
            {
                loader.Save<Match3Level.LevelsBalance>(_levelsBalance, matchBalancePath, "UTF-8");
            }
        }

        /// <summary>
        /// True once the next level reaches the maximum: CurrentLevel 9 with a maximum of 10 gives
        /// next 10 and returns true, while CurrentLevel 8 returns false. Unlike the other members,
        /// this is an instance method, and it reads GameController without checking HasInstance.
        /// </summary>
        public bool CheckMaxLevel()
        {
            int nextLevel = CurrentLevel + 1;
            int maxLevel = MonoSingleton<GameController>.Instance.GameSettings.GetMaxMatch3Level(Match3Type, LevelKey);
            return maxLevel <= nextLevel;
        }
    }
}
