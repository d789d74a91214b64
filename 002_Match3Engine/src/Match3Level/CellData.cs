/*
 * One board cell's level settings, mapped to XML attributes for XmlSerializer and also
 * serializable by Unity. Several XML attribute names differ from the field names. DefaultValue
 * lets XmlSerializer omit an attribute whose value equals it. It does not set the field, so field
 * initializers supply the value when an attribute is missing.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Serialization;

namespace Match3Level
{
    [Serializable]
    public class CellData
    {
        /// <summary>
        /// Stored under the XML name cell, not exists.
        /// </summary>
        [DefaultValue(false)] [XmlAttribute("cell")]
        public bool exists;

        [XmlAttribute("birth")]
        [DefaultValue(false)]
        public bool birth;

        [DefaultValue(false)] [XmlAttribute("collector")]
        public bool collector;

        [DefaultValue(false)] [XmlAttribute("fruitBox")]
        public bool isFruitBox;

        [DefaultValue(false)] [XmlAttribute("isChipsFountainWell")]
        public bool isChipsFountainWell;

        [DefaultValue(false)] [XmlAttribute("lockJamBorn")]
        public bool lockJamBorn;

        [DefaultValue(false)]
        [XmlAttribute("collectibleBornPoint")]
        public bool collectibleBornPoint;
        
        /// <summary>
        /// The XML attribute rope fills locks.
        /// </summary>
        [DefaultValue(0)] [XmlAttribute("rope")]
        public int locks;

        [DefaultValue(false)] [XmlAttribute("blockFull")]
        public bool blockFull;
        
        /// <summary>
        /// FormerlySerializedAs lets Unity load data saved under the field name blockFull into this
        /// string, while XML uses oldBlockFull. The bool blockFull above is a separate field.
        /// </summary>
        [DefaultValue("")]
        [FormerlySerializedAs("blockFull")]
        [XmlAttribute("oldBlockFull")]
        public string oldBlockFull;

        [DefaultValue(0)] [XmlAttribute("box_level")]
        public int boxLevel;

        [DefaultValue(0)] [XmlAttribute("ice")]
        public int ice;

        /// <summary>
        /// Read from the addMove attribute.
        /// </summary>
        [DefaultValue(0)] [XmlAttribute("addMove")]
        public int countFreeMoves;

        [DefaultValue(false)] [XmlAttribute("borderL")]
        public bool borderLeft;

        [DefaultValue(false)] [XmlAttribute("borderR")]
        public bool borderRight;

        [DefaultValue(false)] [XmlAttribute("borderU")]
        public bool borderUpper;

        [DefaultValue(false)] [XmlAttribute("borderD")]
        public bool borderDown;

        [DefaultValue(0)] [XmlAttribute("streamNum")]
        public int streamNum;

        /// <summary>
        /// The XML name is streamLen; the field name is spelled streamLenght.
        /// </summary>
        [DefaultValue(0)] [XmlAttribute("streamLen")]
        public int streamLenght;

        [DefaultValue(false)] [XmlAttribute("streamCel")]
        public bool streamCel;

        [DefaultValue(0)] [XmlAttribute("rabbitHole")]
        public int rabbitHole;

        [DefaultValue(0)] [XmlAttribute("mud")]
        public int mud;

        [DefaultValue(0)] [XmlAttribute("coins")]
        public int coins;

        /// <summary>
        /// Follows the oldBlockFull pattern: Unity data formerly under mud loads here, separate
        /// from the int mud field.
        /// </summary>
        [DefaultValue("")]
        [FormerlySerializedAs("mud")]
        [XmlAttribute("oldMud")]
        public string oldMud;

        [DefaultValue(false)]
        [XmlAttribute("rock")]
        public bool rock;

        /// <summary>
        /// Unity data formerly under rock loads here; XML uses oldRock.
        /// </summary>
        [DefaultValue("")]
        [FormerlySerializedAs("rock")]
        [XmlAttribute("oldRock")]
        public string oldRock;

        [DefaultValue(0)] [XmlAttribute("leaf")]
        public int leaf;

        [DefaultValue(false)] [XmlAttribute("water")]
        public bool water;

        [DefaultValue(false)]
        [XmlAttribute("whole")]
        public bool whole;

        [DefaultValue(0)] [XmlAttribute("bombPower")]
        public int bombPower;

        [DefaultValue(0)] [XmlAttribute("yogurt")]
        public int yogurt;

        /// <summary>
        /// The initializer and DefaultValue are both -1. A cell without this attribute reads as -1,
        /// and a value of -1 is not written.
        /// </summary>
        [DefaultValue(-1)] [XmlAttribute("fruit")]
        public int fruit = -1;

        /// <summary>
        /// Likewise 1 when the attribute is absent.
        /// </summary>
        [DefaultValue(1)] [XmlAttribute("fruitLevel")]
        public int fruitLevel = 1;

        /// <summary>
        /// collectiblePointId and sharedChipPointId, whose XML name is SharedChipPointId, both
        /// default to -1.
        /// </summary>
        [DefaultValue(-1)] [XmlAttribute("collectiblePointId")]
        public int collectiblePointId  = -1;
        
        [DefaultValue(-1)] [XmlAttribute("SharedChipPointId")]
        public int sharedChipPointId  = -1;

        [DefaultValue(0)]
        [XmlAttribute("ladyBug")]
        public int ladyBug;

        /// <summary>
        /// The XML attribute is block; a missing attribute reads as -1.
        /// </summary>
        [DefaultValue(-1)] [XmlAttribute("block")]
        public int colorBlock = -1;

        /// <summary>
        /// XML name cornCol.
        /// </summary>
        [DefaultValue(0)] [XmlAttribute("cornCol")]
        public int cornColor;

        [DefaultValue(-1)] [XmlAttribute("lawnmowerDirection")]
        public int lawnmowerDirection = -1;

        [DefaultValue(0)] [XmlAttribute("lawnmowerBottleCount")]
        public int lawnmowerBottleCount;

        /// <summary>
        /// Float attribute; 0f matches the default, so zero is omitted on write.
        /// </summary>
        [DefaultValue(0f)] [XmlAttribute("lawnmowerSpeed")]
        public float lawnmowerSpeed;

        [DefaultValue(-1)]
        [XmlAttribute("lawnmowerTargetColor")]
        public int lawnmowerTargetColor = -1;
        
        [DefaultValue(-1)] [XmlAttribute("bottleCapacity")]
        public int bottleCapacity =  -1;
        
        /// <summary>
        /// These strings start as string.Empty rather than null, matching their DefaultValue, so an
        /// unset value is omitted on write.
        /// </summary>
        [DefaultValue("")]
        [XmlAttribute("bottleTargetColors")]
        public string bottleTargetColors =  string.Empty;

        [DefaultValue(0)]
        [XmlAttribute("destroyExplosionRadius")]
        public int destroyExplosionRadius = 0;

        /// <summary>
        /// width and height default to 0 and are omitted when 0.
        /// </summary>
        [DefaultValue(0)] [XmlAttribute("width")]
        public int width;

        [DefaultValue(0)] [XmlAttribute("height")]
        public int height;

        [DefaultValue(0)]
        [XmlAttribute("riddleBoxSpawnMoves")]
        public int riddleBoxSpawnMoves;

        [DefaultValue(0)]
        [XmlAttribute("riddleBoxSpawnCount")]
        public int riddleBoxSpawnCount;

        [DefaultValue(false)]
        [XmlAttribute("PantherTarget")]
        public bool PantherTarget;
        
        /// <summary>
        /// Some attribute names here start with a capital letter and must match saved files
        /// exactly, since XML attribute names are case-sensitive.
        /// </summary>
        [DefaultValue(0)]
        [XmlAttribute("Butterfly")]
        public int Butterfly;

        [DefaultValue(false)]
        [XmlAttribute("CartonBox")]
        public bool CartonBox;

        [DefaultValue(0)]
        [XmlAttribute("ParrotEgg")]
        public int ParrotEgg;

        [DefaultValue(0)]
        [XmlAttribute("Litchi")]
        public int Litchi;

        [DefaultValue(0)]
        [XmlAttribute("IcecreamBox")]
        public int IcecreamBox;

        /// <summary>
        /// -1 when absent, like the other -1 defaults.
        /// </summary>
        [DefaultValue(-1)]
        [XmlAttribute("pumpkinCapacity")]
        public int pumpkinCapacity =  -1;

        [DefaultValue(0)]
        [XmlAttribute("Shell")]
        public int Shell;
        
        [DefaultValue("")]
        [XmlAttribute("coloredItemTargetColors")]
        public string coloredItemTargetColors =  string.Empty;

        [DefaultValue(-1)]
        [XmlAttribute("MoveDirection")]
        public int MoveDirection = -1;

        /// <summary>
        /// -1 when absent.
        /// </summary>
        [DefaultValue(-1)]
        [XmlAttribute("ShellBornPointId")]
        public int ShellBornPointId = -1;
    }
}
