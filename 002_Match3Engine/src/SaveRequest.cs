/*
 * Serializable save payload carrying user state, a lang string and a previous value.
 */
using System;

[Serializable]
public class SaveRequest : JSONUtilityData
{
	public SaveUserData state;

	public string lang;

	public long previous;
}
