/*
 * Small JSON and persistence helpers: JSONObject extensions that skip default values, per-level
 * ids kept in PlayerPrefs, and a base class whose ToString returns JsonUtility JSON, which is the
 * body GameServerAPI sends for such postData.
 */
using System;
using UnityEngine;

public static class JSONExtensions {
	public static void AddFieldEscaped(this JSONObject json, string name, string value) {
		json.AddField (name, value == null ? value : SimpleJSON.JSONNode.Escape (value));
	}

	public static void AddFieldIfNotZero(this JSONObject json, string name, int value) {
		if (value != 0) {
			json.AddField (name, value);
		}
	}

	public static void AddFieldIfNotZero(this JSONObject json, string name, float value) {
		if (value != 0) {
			json.AddField (name, value);
		}
	}

	public static void AddFieldIfTrue(this JSONObject json, string name, bool value) {
		if (value) {
			json.AddField (name, value);
		}
	}

	public static void AddFieldIfNotNullAndNotEmpty(this JSONObject json, string name, string value) {
		if (value != null && value != string.Empty) {
			json.AddField (name, value);
		}
	}
}

public class Match3Internal {
	public const string MATCH3_PREFIX = "match3.";

	/// <summary>
	/// The enum is formatted by name, so levelKey "a" and level 3 give "&lt;type name&gt;.a.3",
	/// which is stored under "match3.&lt;type name&gt;.a.3".
	/// </summary>
	private string GetLevelInfo(Match3Engine.Match3Type levelType, string levelKey, int level) {
		return string.Format ("{0}.{1}.{2}", levelType, levelKey, level);
	}

	private string GenerateActualId(Match3Engine.Match3Type levelType, string levelKey, int level) {
		string levelInfo = GetLevelInfo (levelType, levelKey, level);
		string id = Guid.NewGuid ().ToString ();
		PlayerPrefs.SetString (MATCH3_PREFIX + levelInfo, id);
		PlayerPrefs.Save ();
		return id;
	}

	/// <summary>
	/// A missing or empty stored value creates and saves a new GUID, so the same level keeps one id
	/// until ClearId is called.
	/// </summary>
	public string GetInternalId(Match3Engine.Match3Type levelType, string levelKey, int level) {
		string id = PlayerPrefs.GetString (MATCH3_PREFIX + GetLevelInfo (levelType, levelKey, level));
		if (string.IsNullOrEmpty (id)) {
			id = GenerateActualId (levelType, levelKey, level);
		}
		return id;
	}

	public void ClearId(Match3Engine.Match3Type levelType, string levelKey, int level) {
		string levelInfo = GetLevelInfo (levelType, levelKey, level);
		string id = PlayerPrefs.GetString (MATCH3_PREFIX + levelInfo);
		if (!string.IsNullOrEmpty (id)) {
			// Writing an empty string instead of deleting the key is enough, since GetInternalId
			// treats an empty value as missing and issues a fresh id.
			PlayerPrefs.SetString (MATCH3_PREFIX + levelInfo, string.Empty);
			PlayerPrefs.Save ();
		}
	}
}

[Serializable]
public class JSONUtilityData {
	public override string ToString() {
		return JsonUtility.ToJson (this);
	}
}
