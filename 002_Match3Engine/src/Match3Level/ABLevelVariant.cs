/*
 * XML element that names one alternative level file through its filename attribute.
 */
using System.Xml.Serialization;


namespace Match3Level
{
	public class ABLevelVariant{
		[XmlAttribute("filename")]
		public string filename;
	}
}
