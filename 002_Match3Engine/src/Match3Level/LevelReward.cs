/*
 * XML-serializable level reward: a soft currency type and amount, read from the "type" and "value"
 * attributes.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Match3Level
{
    [System.Serializable]
    public class LevelReward
    {
        [XmlAttribute("type")]
        public SoftCurrencyType type;
        [XmlAttribute("value")]
        public int count;
    }
}
