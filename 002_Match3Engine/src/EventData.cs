/*
 * Holds save records for special events: a base SEvent plus subclasses for each event kind, and a
 * shared EventPrefs string store. Update asks each live event for a new record with GetSaveData,
 * lets the event fill it with Save, and collects the results. The events list holds subclass
 * instances and is not serialized directly. Unity's serialization callbacks convert it to and from
 * a list of JSON elements through SerializationHelper. Apply is empty, and GetEventSave finds a
 * saved record by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public partial class EventData : BaseData, ISerializationCallbackReceiver
{
	[Serializable]
	public class SEvent
	{
		[NonSerialized]
		public EventPrefs Prefs;

		public string id;

		public SoftCurrencyType currencyType;

		public bool started;

		public int progress;

		public int startDate;

		public int endDate;

		public List<int> rewards = new List<int>();

		public List<int> cutscenes = new List<int>();

		public bool viewedStartCutscene;

		public bool viewedFinishCutscene;
	}

	[Serializable]
	public class STournamentEvent : EventData.SEvent
	{
		[Serializable]
		public struct STournamentPart
		{
			public string id;

			public TournamentEventItem.TournamentType t;

			public TournamentEventItem.TournamentStatus st;

			public int et;

			public int pos;

			public int s;

			public int prevScores;

			public int league;

			public int personalProgress;
		}

		public bool viewedTournamentStartCutscene;

		public int j;

		public List<EventData.STournamentEvent.STournamentPart> ps = new List<EventData.STournamentEvent.STournamentPart>();

		public List<TournamentPart.TournamentProcessData> tpd = new List<TournamentPart.TournamentProcessData>();
	}

	[Serializable]
	public class SInfinityEvent : EventData.SEvent
	{
		public int InfinityLevelsLimit;

		public List<int> UsedInfinityLevels = new List<int>();

		public List<LevelBlock> levelBlocks = new List<LevelBlock>();
	}

	[Serializable]
	public class SPiggyBankEvent : EventData.SEvent
	{
		public int balance;
	}

	[Serializable]
	public class STripleHamsterEvent : EventData.SEvent
	{
		public int balance;

		public int stage;
	}

	[Serializable]
	public class SFairyTaleEvent : EventData.SEvent
	{
		public int lives;

		public int page;

		public int level;

		public int serverTime;

		public int lastFailTime;
	}

	/// <summary>
	/// The list holds subclass records, so it is marked NonSerialized and OnBeforeSerialize stores
	/// it in items.
	/// </summary>
	[NonSerialized]
	public List<EventData.SEvent> events = new List<EventData.SEvent>();

	[SerializeField]
	protected List<SerializationHelper.JSONSerializedElement> items = new List<SerializationHelper.JSONSerializedElement>();

	[SerializeField]
	protected EventPrefs m_Prefs = new EventPrefs();

	public override void Apply()
	{
	}

	public override void Update()
	{
		EventController eventController = MonoSingleton<GameController>.Instance.EventController;
		if (eventController == null)
		{
			return;
		}
		if (eventController.Events == null)
		{
			return;
		}
		// The list is cleared only after both null checks pass, so a missing controller leaves the
		// previous snapshot in place.
		this.events.Clear();
		using (Dictionary<string, EventItem>.Enumerator enumerator = eventController.Events.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, EventItem> current = enumerator.Current;
				EventData.SEvent saveData = current.Value.GetSaveData();
				current.Value.Save(saveData);
				this.events.Add(saveData);
			}
		}
	}

	public EventPrefs GetPrefs()
	{
		return this.m_Prefs;
	}

	public EventData.SEvent GetEventSave(string id)
	{
		// Returns the first record whose id matches, or null if no record matches.
		return this.events.Find((EventData.SEvent x) => x.id == id);
	}

	/// <summary>
	/// Unity calls this before writing, and items is refilled from events so the stored JSON
	/// matches the latest snapshot.
	/// </summary>
	public void OnBeforeSerialize()
	{
		SerializationHelper.SerializeNoAlloc<EventData.SEvent>(this.events, ref this.items);
	}

	/// <summary>
	/// Unity calls this after reading, and events is rebuilt from the stored JSON elements.
	/// </summary>
	public void OnAfterDeserialize()
	{
		SerializationHelper.DeserializeNoAlloc<EventData.SEvent>(this.items, ref this.events, new object[0]);
	}
}
