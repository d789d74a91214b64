/*
 * Server reply base: a raw status string read as Ok ("ok"), ServerError ("WWWerror") or GameError,
 * plus a code and game error message.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseServerResponce
{
	[SerializeField]
	protected string status;

	public int code;

	public string gameErrorMessage;

	public GameServerResponseStatus Status
	{
		get
		{
			if ("ok".Equals(this.status))
			{
				return GameServerResponseStatus.Ok;
			}
			if ("WWWerror".Equals(this.status))
			{
				return GameServerResponseStatus.ServerError;
			}
			// Any other string, including null, counts as a game error.
			return GameServerResponseStatus.GameError;
		}
	}

	public void SetStatus(string serverStatus)
	{
		this.status = serverStatus;
	}
}
