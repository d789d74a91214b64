/*
 * Serializable reply shape carrying a single session string.
 */
using System;

[Serializable]
public class TrackOfflineEventResponseDTO
{
	public string session;
}
