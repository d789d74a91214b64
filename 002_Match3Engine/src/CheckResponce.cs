using System;
using UnityEngine;

/// <summary>
/// Reply to the periodic state check: pending friend requests and gifts, and the server time in
/// milliseconds.
/// </summary>
[Serializable]
public class CheckResponce : BaseServerResponce
{
	[Serializable]
	public class CheckData
	{
		public int requests;

		public int gifts;

		public long ts;
	}

	[Serializable]
	public class PaymentsData
	{
		public string id;
	}

	public CheckResponce.CheckData data;
}
