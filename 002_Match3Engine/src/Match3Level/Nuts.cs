/*
 * Nut spawn settings read from XML attributes; values equal to their DefaultValue are omitted on
 * save, and levelUpChanse appears as a 0 to 1 slider in the Unity inspector.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using UnityEngine;

namespace Match3Level
{
    [Serializable]
	public class Nuts
	{
		[XmlAttribute("ice")]
		[DefaultValue(false)]
		public bool ice;
		
		[XmlAttribute("chance")]
		[DefaultValue(0)]
		public int chance;
		
		[XmlAttribute("max_on_field")]
		[DefaultValue(0)]
		public int max;
		
		[XmlAttribute("level")]
		[DefaultValue(0)]
		public int level;
		
		[XmlAttribute("ChanseForLevelUp")]
		[Range(0,1f)]
		[DefaultValue(0)]
		public float levelUpChanse;
	}
}
