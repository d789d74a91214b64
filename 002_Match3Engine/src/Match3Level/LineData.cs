/*
 * XML-serialized level data: LineData wraps the cells of one row, and Jam holds spawn settings
 * read from XML attributes.
 */
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System;

namespace Match3Level
{
    [Serializable]
    public class LineData
    {
        #region Частичная замена взаимодействия с последовательностью CellData. cells:
        /// <summary>
        /// Cells are written as repeated Clmn elements directly inside the line. The empty default
        /// makes Count 0 on a new line instead of failing.
        /// </summary>
        [XmlElement("Clmn")]
        public CellData[] cells = new CellData[0];
        
        /// <summary>Получение CellData по идентификатору</summary>
        /// <param name="index">Идентификатор</param>
        /// <returns>CellData c запрошенным идентификатором</returns>
        public CellData this[int index] { 
            get{ 
                return cells[index]; 
            } 
            set{ 
                cells[index] = value; 
            }}
        
        /// <summary>Получение количества CellData</summary>
        public int Count{
            get{
                return cells.Length;
            }}
        #endregion
    }
    
    [Serializable]
    public class Jam
	{
		#region Поля
		[XmlAttribute("chance")]
		[DefaultValue(0)]
		public int chance;

		[XmlAttribute("max_on_field")]
		[DefaultValue(0)]
		public int max;

		[XmlAttribute("goal")]
		[DefaultValue(0)]
		public int total;

		/// <summary>
		/// The initializer and DefaultValue agree, so a missing attribute reads as 7 and a value of
		/// 7 is not written.
		/// </summary>
		[XmlAttribute("jamId")]
		[DefaultValue(7)]
		public int jamId = 7;
		#endregion
    }
}
