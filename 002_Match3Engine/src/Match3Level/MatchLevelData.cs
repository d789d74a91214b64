/*
 * Plain serializable data classes for level settings. CornSettings, Spot, PhotoFragment and
 * RiddleBoxItems map their fields to XML attributes and elements for XmlSerializer. StepBombsData
 * has no XML mapping and relies on Unity serialization, with an inspector range on its chance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;

namespace Match3Level {
    [Serializable]
    public class StepBombsData {
        /// <summary>
        /// Range clamps dropChance to 0 through 100 in the Unity inspector only; values set from
        /// code are not clamped.
        /// </summary>
        [Range(0, 100)]
        public int dropChance;
        public List<StepBombData> items;

        [Serializable]
        public class StepBombData {
            public int colorId;
            public int totalAmound;
            public int maxAmound;
        }
    }

    [Serializable]
    public class CornSettings {
        /// <summary>
        /// With DefaultValue(0), XmlSerializer leaves the attribute out when the field is 0, and a
        /// missing attribute reads back as 0.
        /// </summary>
        [XmlAttribute("chance"), DefaultValue(0)]
        public int chance;

        [XmlAttribute("max_on_field"), DefaultValue(0)]
        public int max;
    }

    [Serializable]
    public class Spot {
        [XmlAttribute("x"), DefaultValue(0)]
        public int x;

        [XmlAttribute("y"), DefaultValue(0)]
        public int y;
    }

    [Serializable]
    public class PhotoFragment {
        [XmlAttribute("x"), DefaultValue(0)]
        public int x;

        [XmlAttribute("y"), DefaultValue(0)]
        public int y;

        [XmlAttribute("type"), DefaultValue(0)]
        public int type;

        /// <summary>
        /// Because XmlElement is on an array, each Spot is written as its own "areal" element
        /// directly inside the fragment, with no wrapper element.
        /// </summary>
        [XmlElement("areal"), DefaultValue(0)]
        public Spot[] spots;
    }

    [Serializable]
    public class RiddleBoxItems {
        [XmlAttribute("itemId"), DefaultValue(0)]
        public int itemId;
        
        [XmlAttribute("weight"), DefaultValue(0.0f)]
        public float weight;
    }
}
