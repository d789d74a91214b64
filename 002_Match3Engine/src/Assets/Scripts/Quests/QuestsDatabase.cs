/*
 * Stores, as an editor asset, which buildings each quest changes and which characters quests place
 * or remove. It also brings saved building state in line with quests that are already complete.
 * RepairSave walks every quest known to QuestSystem and pairs it by id with an entry in quests.
 * For each completed quest it compares the listed buildings with the saved records from
 * StorageController, then rebuilds or makes customizable any building the save does not reflect.
 * CharacterQuest instances are built from cutscene nodes, and each constructor copies only the
 * fields its node type carries.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Cutscene;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Quests
{
    [CreateAssetMenu(menuName = "Quests/QuestsDatabase")]
    public class QuestsDatabase : ScriptableObject
    {
        [Header("Buildings")]
        public List<QuestInfo> quests = new List<QuestInfo>();

        [Header("Characters")]
        public List<string> needCharacters = new List<string>();

        public List<CharacterQuest> characterQuests = new List<CharacterQuest>();

        [Serializable]
        public class CharacterQuest
        {
            public string characterName;
            public string prefabName;
            public Vector3 position;
            public bool applyStartDirection;
            public int direction;
            public string questKey;

            public CharacterQuest()
            {
            }

            /// <summary>
            /// Node coordinates map positionx to X, positionUp to Y and positiony to Z, so
            /// positionx 2, positionUp 0.5 and positiony 7 give (2, 0.5, 7).
            /// </summary>
            public CharacterQuest(AddCharacterNode node, string questID)
            {
                characterName = node.characterName;
                prefabName = node.characterPrefabName;
                questKey = questID;
                applyStartDirection = node.applyStartDirection;
                direction = node.startDirection;

                position = new Vector3(node.positionx, node.positionUp, node.positiony);
            }

            /// <summary>
            /// Uses the same coordinate mapping, but applyStartDirection and direction keep their
            /// defaults (false and 0).
            /// </summary>
            public CharacterQuest(AddCharacterWithBoxNode node, string questID)
            {
                characterName = node.characterName;
                prefabName = node.characterPrefabName;
                questKey = questID;

                position = new Vector3(node.positionx, node.positionUp, node.positiony);
            }

            /// <summary>
            /// Copies only the name and quest key, so prefabName stays null and position stays at
            /// zero.
            /// </summary>
            public CharacterQuest(RemoveCharacterNode node, string questID)
            {
                characterName = node.characterName;
                questKey = questID;
            }

            public CharacterQuest(GoToAndDeleteNode node, string questID)
            {
                characterName = node.CharacterName;
                questKey = questID;
            }
        }

        [Serializable]
        public class QuestInfo
        {
            public string id;
            public List<QuestBuilding> buildings = new List<QuestBuilding>();
        }

        [Serializable]
        public class QuestBuilding
        {
            public string name;
            /// <summary>
            /// An empty or null value sends RepairSave down the customizable path instead of
            /// applying a fixed skin.
            /// </summary>
            public string progressSkin;
        }

        public void RepairSave()
        {
            var buildings = StorageController.Instance.data.buildingData.buildings;
            foreach (var pair in QuestSystem.Instance.AllQuests)
            {
                foreach (var q in quests)
                {
                    // Runs once for each matching pair, so a duplicated id in quests repeats the
                    // repair for that quest.
                    if (q.id == pair.Key && pair.Value.Status == Quest.State.Complete)
                    {
                        foreach (var building in q.buildings)
                        {
                            if (!string.IsNullOrEmpty(building.progressSkin))
                            {
                                // Rebuilds when the save has no record of this building or holds
                                // any record with a different skin. CurrentSkin is set before
                                // Build so the building is built with progressSkin.
                                if (buildings.FindAll(x => x.Name == building.name).Count == 0 || buildings.FindAll(x => x.Name == building.name && x.CurrentSkin != building.progressSkin).Count > 0)
                                {
                                    var b = GameController.Instance.Locations.GetBuildingByName(building.name);
                                    b.CurrentSkin = building.progressSkin;
                                    b.Build();
                                }
                            }
                            else
                            {
                                // Without a fixed skin, only a building that is absent from the
                                // save is touched, and existing records are left as saved.
                                if (buildings.FindAll(x => x.Name == building.name).Count == 0)
                                {
                                    var b = GameController.Instance.Locations.GetBuildingByName(building.name);
                                    b.MakeCustomizeable();
                                    b.ChangeCustomizeSkin(b.GetDefaultCustomizeSkin().Name, BuildingTransitionType.MakeCustomizable);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
