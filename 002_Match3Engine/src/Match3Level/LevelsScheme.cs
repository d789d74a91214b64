using System.Xml;
using System.Xml.Serialization;
using System;
using UnityEngine;
using Match3Level;
using Match3Engine;

namespace Match3Level
{
	/// <summary>
	/// Per puzzle type and key, lists the A/B groups and their level mappings.
	/// </summary>
	public class LevelSchemeGroup
	{
		[XmlAttribute("type")]
		public Match3Type type;
		[XmlAttribute("key")]
		public string key;

		/// <summary>
		/// Список групп аб тестов в котором участват текущий уровень (по ключу). Каждой доступной аб-группе учительствующей в уровне назначается свое кол-во текущих cfgLevels.
		/// </summary>
		[XmlArray("ABGroups"),XmlArrayItem("ABGroup")] 
		public ABGroup[] abGroups;
	}

	public class ABGroup
	{
		[XmlAttribute("name")] 
		public string groupId;
		/// <summary>
		/// Соответствие ключей уровней cfgLevels для текущей группы отношений AB теста и ключей уровней баланса.
		/// </summary>
		[XmlArray("Levels"),XmlArrayItem("Level")] 
		public ABLevel[] levels;
	}

	public class ABLevel
	{
		/// <summary>
		/// Ключ для уровня.
		/// </summary>
		[XmlAttribute("key")] 
		public string key;
		/// <summary>
		/// Получаемые значения уровней баланса в зависимости от текущей группы отношения баланса и AbGroup.
		/// </summary>
		[XmlArray("Variants"),XmlArrayItem("Variant")] 
		public ABLevelVariant[] variants;
	}

	/// <summary>
	/// Root of the levels scheme file; shares the "root" element name with LevelsBalance, so the
	/// file type decides which class reads it.
	/// </summary>
	[XmlRoot("root")]
	public class LevelsScheme
	{
		/// <summary>
		/// Группы доступных уровней, списков уровней и категорий уровней для отдельного типа головоломки.
		/// </summary>
		[XmlArray("LevelGroups"),XmlArrayItem("LevelGroup")] public LevelSchemeGroup[] groups;
	}

	[Serializable]
	[XmlRoot("root")]
	public class LevelsBalance
	{
		[XmlArray("LevelGroupData"),XmlArrayItem("LevelGroup")]
		public LevelBalanceGroup[] groups;
	}
}
