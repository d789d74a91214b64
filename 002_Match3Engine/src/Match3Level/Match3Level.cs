/*
 * XML mappings for level goals: each of the three numbered goals reads a color id from the fruit
 * attribute and a target count from sum, with 0 as the default for both.
 */
using System.ComponentModel;
using System.Xml.Serialization;


namespace Match3Level
{
	[System.Serializable]
	public class Goal1{
		[XmlAttribute("fruit")]
		[DefaultValue(0)]
		public int colorId;
		[XmlAttribute("sum")]
		[DefaultValue(0)]
		public int count;
	}
	
	[System.Serializable]
	public class Goal2{
		[XmlAttribute("fruit")]
		[DefaultValue(0)]
		public int colorId;
		[XmlAttribute("sum")]
		[DefaultValue(0)]
		public int count;
	}
	
	[System.Serializable]
	public class Goal3{
		[XmlAttribute("fruit")]
		[DefaultValue(0)]
		public int colorId;
		[XmlAttribute("sum")]
		[DefaultValue(0)]
		public int count;
	}
	[System.Serializable]
	public class GoalYogurt{
		/// <summary>
		/// XmlIgnore keeps count out of the XML, so it stays 0 after loading.
		/// </summary>
		[XmlIgnore]
		public int count;
	}
}
