/*
 * Loads the story chapters and event packs from the quests XML asset and keeps flat lookups of
 * every quest and quest group across them. Initialize must run first, since it creates the lookups
 * that ReadXml fills. ReadXml then parses the XML, makes the first chapter current, collects
 * quests and groups, and marks as Available each quest that no other quest lists. Update and
 * RunZeroQuests forward to the current chapter, and NextChapter, reached from Chapter.NextDay,
 * moves on by chapter number.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Quests;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

namespace Assets.Scripts.Quests
{
    public class QuestSystem : MonoSingleton<QuestSystem>
    {
        public Dictionary<string, Chapter> Chapters = new Dictionary<string, Chapter>();
        public Dictionary<string, EventPack> EventPacks = new Dictionary<string, EventPack>();
        public Dictionary<string, Quest> AllQuests;
        public Dictionary<string, QuestGroup> AllQuestGroups;
        
        public string CurrentChaperId;

        [HideInInspector]
        public EventPackSettings eventSettings;

        /// <summary>
        /// Does nothing; setup happens in Initialize.
        /// </summary>
        protected override void Init()
        {
        }

        public void Initialize()
        {
            // Fresh dictionaries on each call, so calling Initialize again reloads everything
            // instead of adding duplicates.
            Chapters = new Dictionary<string, Chapter>();
            EventPacks = new Dictionary<string, EventPack>();
            AllQuests = new Dictionary<string, Quest>();
            AllQuestGroups = new Dictionary<string, QuestGroup>();

            ReadXml();
        }

        public bool ReadXml()
        {
            // Loaded before parsing because each event pack registers its condition with it.
            eventSettings = MonoSingleton<AssetBundlesLoader>.Instance.GetEventPackSettingsAsset(null, "EventPackSettings");
            
            var xml = MonoSingleton<AssetBundlesLoader>.Instance.GetSettingsXMLAsset(null, "quests");
            if (!xml)
            {
                Debug.Log("Problem loading XML");
                return false;
            }

            // Numbers chapters, not days: the nth chapter element gets No = n, which NextChapter
            // uses to find the following chapter.
            int dayCount = 1;

            var stream = new MemoryStream(xml.bytes);
            XmlReader reader = XmlReader.Create(stream);

            reader.MoveToContent();

            // Only elements named mainstory or events are handled; anything else is skipped.
            while (reader.Read())
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                string name = reader.Name;

                switch(name)
                {
                    case "mainstory":
                    {
                        XmlReader mainStoryReader = reader.ReadSubtree();

                        while(mainStoryReader.ReadToFollowing("chapter"))
                        {
                            if (mainStoryReader.NodeType == XmlNodeType.Element && mainStoryReader.Name == "chapter")
                            {
                                Chapter newChapter = Chapter.ReadXml(mainStoryReader.ReadSubtree());
                                newChapter.No = dayCount;
                                // Keyed by the chapter's id attribute; a repeated id makes
                                // Dictionary.Add throw.
                                Chapters.Add(newChapter.Id, newChapter);

                                dayCount++;
                            }
                        }

                        break;
                    }

                    case "events":
                    {
                        XmlReader eventsReader = reader.ReadSubtree();

                        while(eventsReader.ReadToFollowing("eventpack"))
                        {
                            if (eventsReader.NodeType == XmlNodeType.Element && eventsReader.Name == "eventpack")
                            {
                                EventPack newEventPack = BaseQuestPack.Create<EventPack>(eventsReader.ReadSubtree());
                                // Packs that Create rejects are skipped and register no condition.
                                if(newEventPack != null)
                                {
                                    EventPacks.Add(newEventPack.Id, newEventPack);
                                    eventSettings.SetCondition(newEventPack);
                                }
                            }
                        }

                        break;
                    }
                }
            }

            if (Chapters.Count > 0)
            {
                // The first entry the dictionary enumerates becomes current, and NextChapter walks
                // forward by No from it.
                CurrentChaperId = System.Linq.Enumerable.First(Chapters).Key;

                CollectAllQuests();
                CollectAllQuestGroups();
                UpdateQuestsRelations();
                return true;
            }

            // With no chapters, quests and groups are never collected and the method reports
            // failure.
            return false;
        }

        public void SaveProgress()
        {
            StorageController.Instance.SaveAll(false);
        }

        public List<EventPack> GetCurrentEventPacks()
        {
            List<EventPack> result = new List<EventPack>();

            // Builds a new list on each call, so callers may change it without touching
            // EventPacks.
            foreach(KeyValuePair<string, EventPack> pair in EventPacks)
            {
                result.Add(pair.Value);
            }

            return result;
        }

        public Chapter GetCurrentChapter()
        {
            if (Chapters.ContainsKey(CurrentChaperId))
            {
                return Chapters[CurrentChaperId];
            }

            return null;
        }

        public bool NextChapter()
        {
            // Returns false and keeps the current chapter when the current id is unknown or no
            // chapter has the next No, as after the last chapter.
            int currentDayIndex = 0;

            if (Chapters.ContainsKey(CurrentChaperId))
            {
                currentDayIndex = Chapters[CurrentChaperId].No;

                foreach (KeyValuePair<string, Chapter> day in Chapters)
                {
                    if (day.Value.No == currentDayIndex + 1)
                    {
                        CurrentChaperId = day.Key;
                        // The new chapter's zero quests run before the game controller is told
                        // about the switch.
                        RunZeroQuests();

                        GameController.Instance.OnChapterSwitch();

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Flattens quests from every day of every chapter, then from every event pack, under the
        /// keys of their source dictionaries. A key that appears twice makes Dictionary.Add throw,
        /// so quest keys must be unique across the whole XML.
        /// </summary>
        public void CollectAllQuests()
        {
            foreach (KeyValuePair<string, Chapter> chapter in Chapters)
            {
                foreach (KeyValuePair<int, Day> day in chapter.Value.Days)
                {
                    foreach (KeyValuePair<string, Quest> quest in day.Value.Quests)
                    {
                        AllQuests.Add(quest.Key, quest.Value);
                    }
                }
            }

            foreach(KeyValuePair<string, EventPack> eventPack in EventPacks)
            {
                foreach(KeyValuePair<string, Quest> quest in eventPack.Value.Quests)
                {
                    AllQuests.Add(quest.Key, quest.Value);
                }
            }
        }

        /// <summary>
        /// Same flattening for quest groups, with the same need for unique keys.
        /// </summary>
        public void CollectAllQuestGroups()
        {
            foreach (KeyValuePair<string, Chapter> chapter in Chapters)
            {
                foreach (KeyValuePair<int, Day> day in chapter.Value.Days)
                {
                    foreach (KeyValuePair<string, QuestGroup> group in day.Value.QuestGroups)
                    {
                        AllQuestGroups.Add(group.Key, group.Value);
                    }
                }
            }

            foreach (KeyValuePair<string, EventPack> eventPack in EventPacks)
            {
                foreach (KeyValuePair<string, QuestGroup> group in eventPack.Value.QuestGroups)
                {
                    AllQuestGroups.Add(group.Key, group.Value);
                }
            }
        }
        
        public Quest GetQuestByName(string name)
        {
            // Returns null for an unknown name.
            if (AllQuests.ContainsKey(name))
            {
                return AllQuests[name];
            }

            return null;
        }

        public void UpdateFromLoadScene()
        {
            foreach (KeyValuePair<string, EventPack> eventPack in EventPacks)
            {
                eventPack.Value.TryRunEventPack();
            }
        }

        public void RunZeroQuests()
        {
            GetCurrentChapter().RunZeroQuests();
        }

        public void Update()
        {
            Chapter chapter = GetCurrentChapter();

            if (chapter != null)
            {
                chapter.Update();
            }
        }

        /// <summary>
        /// Counts how many QuestsOnStart and QuestsOnFinish lists name each quest. Ids not in
        /// AllQuests are ignored, and a repeated id counts each time. Quests with a count of zero
        /// are set Available; the others keep their status. Example: if A lists B in QuestsOnFinish
        /// and C lists B in QuestsOnStart, B ends with 2 and is not made Available, while A and C,
        /// named by nobody, become Available.
        /// </summary>
        public void UpdateQuestsRelations()
        {
            foreach(KeyValuePair<string, Quest> quest in AllQuests)
            {
                // Cleared first so a second call does not add to old counts.
                quest.Value.RequiredQuests = 0;
            }

            foreach(KeyValuePair<string, Quest> kv in AllQuests)
            {
                var quest = kv.Value;

                if(quest.QuestsOnStart.Count > 0)
                {
                    foreach(string requiredQuest in quest.QuestsOnStart)
                    {
                        if(AllQuests.ContainsKey(requiredQuest))
                        {
                            AllQuests[requiredQuest].RequiredQuests++;
                        }
                    }
                }

                if(quest.QuestsOnFinish.Count > 0)
                {
                    foreach(string requiredQuest in quest.QuestsOnFinish)
                    {
                        if(AllQuests.ContainsKey(requiredQuest))
                        {
                            AllQuests[requiredQuest].RequiredQuests++;
                        }
                    }
                }
            }

            foreach(KeyValuePair<string, Quest> kv in AllQuests)
            {
                if(kv.Value.RequiredQuests == 0)
                {
                    kv.Value.Status = Quest.State.Available;
                }
            }
        }
    }
}
