/*
 * Save reply whose data holds a SaveUserData state, date and ts strings, and debug and qa flags.
 */
using System;
using UnityEngine;

[Serializable]
public class SaveResponce : BaseServerResponce
{
	[Serializable]
	public class SaveResponceData
	{
		public SaveUserData state;

		public string date;

		public string ts;

		public bool debug;

		public bool qa;
	}

	public SaveResponce.SaveResponceData data;
}
