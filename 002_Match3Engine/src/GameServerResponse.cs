/*
 * Server response whose data payload is a plain string.
 */
using System;
using UnityEngine;

[Serializable]
public class GameServerResponse : GameServerResponse<string>
{
}
