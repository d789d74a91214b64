/*
 * Wraps one FieldData in a ScriptableObject that XmlSerializer maps to a root element named root,
 * with the data under a Level element, and exposes string constants built from BOX, GROUND and
 * STONE prefixes.
 */
using System.Xml.Serialization;
using UnityEngine;

namespace Match3Level
{
    /// <summary>
    /// Level data for match3
    /// </summary>
    [CreateAssetMenu(menuName = "Match3/LevelData", order = -1000)]
    [System.Serializable]
    [XmlRoot("root")]
    public class LevelData : ScriptableObject
    {
        /// <summary>
        /// Any level configurations of
        /// particular match 3 levels
        /// </summary>
        [XmlElement("Level")]
        public FieldData levelData;

        /// <summary>
        /// Each value equals its own identifier, so a string read from data compares equal to the
        /// constant of the same name.
        /// </summary>
        public const string BOX_EMPTY = "BOX_EMPTY";
        public const string GROUND_EMPTY = "GROUND_EMPTY";
        public const string GROUND_WITH_BOMB = "GROUND_WITH_BOMB";
        public const string GROUND_WITH_DIAMONDS = "GROUND_WITH_DIAMONDS";
        public const string GROUND_WITH_DOUBLE_DIAMONDS = "GROUND_WITH_DOUBLE_DIAMONDS";
        public const string GROUND_WITH_STONES = "GROUND_WITH_STONES";
        public const string GROUND_WITH_DOUBLE_STONES = "GROUND_WITH_DOUBLE_STONES";
        public const string GROUND_WITH_STONES_AND_DIAMONDS = "GROUND_WITH_STONES_AND_DIAMONDS";
        public const string GROUND_WITH_DOUBLE_STONES_AND_DIAMONDS = "GROUND_WITH_DOUBLE_STONES_AND_DIAMONDS";
        public const string GROUND_WITH_STONES_AND_DOUBLE_DIAMONDS = "GROUND_WITH_STONES_AND_DOUBLE_DIAMONDS";
        public const string GROUND_WITH_DOUBLE_STONES_AND_DOUBLE_DIAMONDS = "GROUND_WITH_DOUBLE_STONES_AND_DOUBLE_DIAMONDS";
        public const string STONE_EMPTY = "STONE_EMPTY";

    }
}
