/*
 * Login reply whose data carries an id, token, session, reason and an ab string array.
 */
using System;
using UnityEngine;

[Serializable]
public class LoginResponse : BaseServerResponce
{
	[Serializable]
	public class LoginData
	{
		public string id;

		public string token;

		public string session;

		public string reason;

		public string[] ab;
	}

	public LoginResponse.LoginData data;
}
