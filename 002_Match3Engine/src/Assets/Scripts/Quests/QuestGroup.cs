/*
 * Keeps one group's quests in the order they were added and answers queries over them. It can
 * return the first quest that is Available or Building, with a stricter filter for event quests,
 * give total and completed counts, and report whether every quest is Complete.
 */
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Quests
{
	public class QuestGroup
	{
		public string GroupId { get; private set; }

		public List<Quest> _quests = new List<Quest>();

		public QuestGroup(string groupId)
		{
			GroupId = groupId;
		}

		public bool IsSingleQuestGroup()
		{
			return _quests.Count == 1;
		}

		public void AddQuest(Quest quest)
		{
			_quests.Add(quest);
		}

		/// <summary>
		/// Scans in insertion order, so an earlier Building quest is returned before a later
		/// Available one. Returns null when nothing matches.
		/// </summary>
		public Quest GetAvalailableQuest()
		{
			for (int i = 0; i < _quests.Count; i++)
			{
				if (_quests[i].Status == Quest.State.Available || _quests[i].Status == Quest.State.Building)
				{
					return _quests[i];
				}
			}
			return null;
		}

		public Quest GetAvalailableEventsQuest()
		{
			for (int i = 0; i < _quests.Count; i++)
			{
				// Also requires EventsQuest set and Autostart cleared, so a quest that starts by
				// itself is never offered here.
				if (_quests[i].EventsQuest && !_quests[i].Autostart && (_quests[i].Status == Quest.State.Available || _quests[i].Status == Quest.State.Building))
				{
					return _quests[i];
				}
			}
			return null;
		}

		public int GetGuestsCount()
		{
			return _quests.Count;
		}

		public int GetCompletedGuestsCount()
		{
			return _quests.Count((Quest q) => q.Status == Quest.State.Complete);
		}

		public bool GroupIsCompleted()
		{
			// An empty group counts as completed, because zero quests equals zero completed
			// quests.
			return _quests.Count == _quests.Count((Quest q) => q.Status == Quest.State.Complete);
		}
	}
}
