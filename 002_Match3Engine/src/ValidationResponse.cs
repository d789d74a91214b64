/*
 * Validation reply whose data carries an id and a test flag.
 */
using System;
using UnityEngine;

public class ValidationResponse : BaseServerResponce
{
	[Serializable]
	public class ValidationData
	{
		public string id;

		public bool test;
	}

	public ValidationResponse.ValidationData data;
}
