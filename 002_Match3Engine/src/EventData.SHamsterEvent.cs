/*
 * Serializable hamster event data: SEvent plus a list of parts, each an int paired with a hamster
 * type.
 */
using System;
using System.Collections.Generic;

public partial class EventData
{
	[Serializable]
	public class SHamsterEvent : EventData.SEvent
	{
		[Serializable]
		public struct SHamsterPart
		{
			public int b;

			public HamsterEventItem.HamsterType t;
		}

		public List<EventData.SHamsterEvent.SHamsterPart> ps = new List<EventData.SHamsterEvent.SHamsterPart>();
	}
}
