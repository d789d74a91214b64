/*
 * Groups the balance entries for one match-3 type and key, read from LevelData with one level
 * element per LevelBalance.
 */
using Match3Engine;
using System.Xml.Serialization;

namespace Match3Level
{
    [System.Serializable]
    public class LevelBalanceGroup
    {
        [XmlAttribute("type")]
        public Match3Type type;

        [XmlAttribute("key")]
        public string key;

        [XmlAttribute("typeId")]
        public int typeId;

        [XmlArray("LevelData")]
        [XmlArrayItem("level")]
        public LevelBalance[] levels;
    }
}
