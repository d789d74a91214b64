/*
 * Adds a typed data payload to the base server status fields.
 */
using System;
using UnityEngine;

[Serializable]
public class GameServerResponse<T> : BaseServerResponce
{
	public T data;
}
