/*
 * Pairs a chip id with its spawn weight, read from the color and chance attributes.
 */
using System.Xml.Serialization;

namespace Match3Level
{
    [System.Serializable]
    public class Fruit
    {
        [XmlAttribute("color")]
        public int num;

        [XmlAttribute("chance")]
        public int probability;
    }
}
