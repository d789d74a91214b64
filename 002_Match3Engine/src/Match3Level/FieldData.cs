/*
 * Holds a level layout read by XmlSerializer: rows of cells, chip weights, and optional goal and
 * mechanic sections. Width is the cell count of the first row and height the number of rows, so
 * both need at least one row. Cells are looked up by x within row y.
 */
using System.Xml.Serialization;

namespace Match3Level
{
    [System.Serializable]
    public class FieldData
    {
        public string LevelId;

        public bool fixedTasks;

        [XmlElement("Row")]
        public LineData[] lines;

        [XmlArray("Fruits")]
        [XmlArrayItem("fruit")]
        public Fruit[] fruits;

        [XmlElement("Jam")]
        public Jam jam;

        [XmlElement("Nuts")]
        public Nuts nuts;

        [XmlElement("StepBombs")]
        public StepBombsData stepBomb;

        [XmlElement("Goal1")]
        public Goal1 goal1;

        [XmlElement("Goal2")]
        public Goal2 goal2;

        [XmlElement("Goal3")]
        public Goal3 goal3;

        [XmlElement("GoalYogurt")]
        public GoalYogurt yogurt;

        [XmlElement("CornSettings")]
        public CornSettings cornSettings;

        [XmlArray("PhotoFragments")]
        [XmlArrayItem("photo")]
        public PhotoFragment[] photoFragments;

        public int width => lines[0].Count;
        public int height => lines.Length;
        public int chipCount => fruits.Length;

        /// <summary>
        /// Same lookup as GetCell. An x beyond a row's cells or a y beyond the rows throws.
        /// </summary>
        public CellData this[int x, int y] => lines[y].cells[x];

        public CellData GetCell(int x, int y) => lines[y].cells[x];
    }
}
