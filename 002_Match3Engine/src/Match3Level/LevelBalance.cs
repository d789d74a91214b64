/*
 * Holds per-level balance settings read from XML attributes: file id, coins, steps, time, rewards
 * and similar values. DefaultValue only tells XmlSerializer which value to omit when writing. A
 * missing attribute on read leaves the field at its type default.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Match3Level
{
    [System.Serializable]
    public class LevelBalance
    {
        [XmlAttribute("capacity")]
        public int capacity;

        [XmlAttribute("file")]
        public string levelId;

        [XmlAttribute("coins")]
        public int coins;

        [XmlAttribute("steps")]
        public int steps;

        [XmlAttribute("time")]
        public int time;

        [DefaultValue(false)]
        [XmlAttribute("withoutReward")]
        public bool withoutReward;

        [XmlArray("levelRewards")]
        [XmlArrayItem("reward")]
        public List<LevelReward> levelRewards;

        [XmlAttribute("boosterStep")]
        public int boosterStep;

        [XmlAttribute("share")]
        [DefaultValue(false)]
        public bool share;

        [XmlAttribute("levels_version")]
        [DefaultValue(0)]
        public int levelVersion;

        [DefaultValue(0)]
        [XmlAttribute("levelDate")]
        public int levelDate;

        /// <summary>
        /// Read from attribute d. AnalyticsLevelComplexity turns it into a losing-streak threshold,
        /// where 0 needs a streak of 10000.
        /// </summary>
        [DefaultValue(0)]
        [XmlAttribute("d")]
        public int complexity;
    }
}
