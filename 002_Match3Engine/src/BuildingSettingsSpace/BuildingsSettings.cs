/*
 * Editor-created asset that holds the list of BuildingData entries and has no logic of its own.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace BuildingSettingsSpace
{
	[CreateAssetMenu(fileName = "BuildingsSettings", menuName = "Settings/Buildings Settings")]
	public class BuildingsSettings : ScriptableObject
	{
		public List<BuildingData> building = new List<BuildingData>();

		public BuildingsSettings(){	}
	}
}
