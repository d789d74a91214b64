/*
 * Holds the quests of one pack, keyed by quest id and grouped by group id. Subclasses parse the
 * XML through ReadXml and ReadQuests, and Create<T> builds a pack and reads it in one call.
 * AddQuest keeps the two dictionaries in step. The queries treat a quest as available when it is
 * Available or Building, and they treat a group as completed when it has no available quest.
 * RunZeroQuests starts autostart quests, and Update ticks only quests that are Building.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System;

namespace Assets.Scripts.Quests
{
    public abstract class BaseQuestPack
    {
        public string Id;
        public string Title;

        public Dictionary<string, Quest> Quests = new Dictionary<string, Quest>();
        public Dictionary<string, QuestGroup> QuestGroups = new Dictionary<string, QuestGroup>();

        /// <summary>
        /// The new() constraint lets the factory build any concrete pack type. The pack is fully
        /// read before it is returned.
        /// </summary>
        public static T Create<T>(XmlReader reader) where T : BaseQuestPack, new()
        {
            var obj = new T();
            obj.ReadXml(reader);
            return obj;
        }

        public abstract void ReadXml(XmlReader reader);
        public abstract void ReadQuests(XmlReader reader);

        public virtual string GetTextId()
        {
            return Id;
        }

        protected void AddQuest(Quest quest)
        {
            // Dictionary.Add throws on a duplicate quest id before any group is touched, so a
            // duplicate never reaches a group.
            Quests.Add(quest.Id, quest);

            var groupId = quest.GroupId;

            // Groups are created the first time a quest names them, so no empty group is ever
            // stored.
            if (!QuestGroups.ContainsKey(groupId))
            {
                QuestGroups.Add(groupId, new QuestGroup(groupId));
            }

            QuestGroups[groupId].AddQuest(quest);
        }

        public List<Quest> GetAvailableQuests()
        {
            List<Quest> ret = new List<Quest>();

            foreach (var q in Quests.Values)
            {
                // Building quests are included along with Available ones. The two counting methods
                // below use the same test, so their results agree with this list.
                if (q.Status == Quest.State.Available || q.Status == Quest.State.Building)
                {
                    ret.Add(q);
                }
            }

            return ret;
        }

        public int GetAvailableQuestsCount()
        {
            int ret = 0;

            foreach (var q in Quests.Values)
            {
                if (q.Status == Quest.State.Available || q.Status == Quest.State.Building)
                {
                    ret++;
                }
            }

            return ret;
        }

        /// <summary>
        /// This stops at the first match and uses the same test, so it is true exactly when
        /// GetAvailableQuestsCount is above 0.
        /// </summary>
        public bool AnyAvailableQuest()
        {
            return Quests.Values.Any(q => q.Status == Quest.State.Available || q.Status == Quest.State.Building);
        }

        public virtual List<QuestGroup> GetAvailableQuestGroups()
        {
            var ret = new List<QuestGroup>();

            foreach (var qg in QuestGroups.Values)
            {
                // A group is included when its own lookup returns a non-null quest.
                if (qg.GetAvalailableQuest() != null)
                {
                    ret.Add(qg);
                }
            }

            return ret;
        }

        public List<Quest> GetCompletedQuests()
        {
            List<Quest> ret = new List<Quest>();

            foreach (var q in Quests.Values)
            {
                if (q.Status == Quest.State.Complete)
                {
                    ret.Add(q);
                }
            }

            return ret;
        }

        public List<QuestGroup> GetCompletedQuestGroups()
        {
            var ret = new List<QuestGroup>();

            foreach (var qg in QuestGroups.Values)
            {
                // This uses the same test as GetAvailableQuestGroups with the opposite result, so
                // the two methods split QuestGroups between them.
                if (qg.GetAvalailableQuest() == null)//no available quests = completed group
                {
                    ret.Add(qg);
                }
            }

            return ret;
        }

        public void RunZeroQuests()
        {
            foreach (var q in Quests.Values)
            {
                // A quest starts only when it is both Available and Autostart. Building or
                // completed quests are left alone.
                if (q.Status == Quest.State.Available && q.Autostart)
                {
                    q.Start();
                }
            }
        }

        public void Update()
        {
            foreach (var q in Quests)
            {
                // Only Building quests are ticked each call.
                if (q.Value.Status == Quest.State.Building)
                {
                    q.Value.Update();
                }
            }
        }

        public int GetTotalQuestsCount()
        {
            return Quests.Count;
        }

        public int GetCompletedQuestsCount()
        {
            // This counts only Complete quests. Available and Building quests are not included.
            return Quests.Count(x => x.Value.Status == Quest.State.Complete);
        }
    }
}
