/*
 * Cutscene asset that stores its stages as ActionStageNode entries and builds fresh ActionStage
 * objects from them when asked. It can be loaded as XML with the root element "cutscene", and its
 * name and hideFlags are marked XmlIgnore so the XML serializer leaves them out. Disabled nodes
 * are skipped when all stages are built, but a lookup by name still finds them.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[XmlRoot("cutscene")]
	[CreateAssetMenu(menuName = "QuestObject")]
	public class QuestObject : ScriptableObject, IStagesContainer
	{
		[XmlIgnore]
		public new string name
		{
			get
			{
				return base.name;
			}
			set
			{
				base.name = value;
			}
		}

		[XmlIgnore]
		public new HideFlags hideFlags
		{
			get
			{
				return base.hideFlags;
			}
			set
			{
				base.hideFlags = value;
			}
		}

		/// <summary>
		/// Appends to the caller's list without clearing it, one new stage for each enabled node
		/// and in list order. These stages get no Name.
		/// </summary>
		public void GetActionStages(ref List<ActionStage> stages)
		{
			for (int i = 0; i < stage.Count; i++)
			{
				if (!stage[i].enable)
				{
					continue;
				}

				var actionStage = new ActionStage();
				stage[i].SetActions(actionStage);
				stages.Add(actionStage);
			}
		}

		public ActionStage GetStageByName(string stageName)
		{
			// Takes the first node whose stageName matches, whether or not it is enabled.
			var stageNode = stage.Find(s => s.stageName == stageName);
			// A missing node is logged and gives null, so callers must check the result.
			if (!stageNode)
			{
				Debug.LogError(string.Format("Stage with name: '{0}' not found.", stageName));
				return null;
			}

			var actionStage = new ActionStage();
			stageNode.SetActions(actionStage);
			actionStage.Name = stageNode.stageName;
			return actionStage;
		}

		[XmlAttribute("name")]
		public string cutSceneName = "cutscene1";

		/// <summary>
		/// The list items are written directly under the root, without a wrapping element.
		/// </summary>
		[XmlElement("")]
		public List<ActionStageNode> stage = new List<ActionStageNode>();
	}
}
