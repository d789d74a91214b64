/*
 * Defines tutorial attribute name constants and a serializable pairing of a mechanic with a level
 * condition. LevelCondition tests a given match-3 type, key and level against its stored values.
 * Every comparer needs the type and the key to match exactly; only the level comparison differs
 * between them.
 */
using System;

using UnityEngine;

namespace Match3Engine.FUE
{
	public class FUEAttribute
	{
		public const string CONDITION = "Condition";
		public const string ACTION = "Action";
	}

	[Serializable]
	public class FUELevel
	{
		public FUEMechanic mechanic = null;
		public LevelCondition condition = null;
	}
}

[Serializable]
public class LevelCondition
{
	public Match3Engine.Match3Type match3Type;
	/// <summary>
	/// The key is compared with ==, so a null key matches only null.
	/// </summary>
	public string match3TypeKey;
	public int match3Level;

	public enum ComparerType { Equal, GreaterEqual, LessEqual, Greater, Less }

	/// <summary>
	/// Dispatches to one comparer; a value outside the five enum members returns false.
	/// </summary>
	public bool IsReady(ComparerType comparerType, Match3Engine.Match3Type match3Type, string match3TypeKey, int match3Level)
	{
		switch (comparerType)
		{
			case ComparerType.Equal:
				return IsEqual(match3Type, match3TypeKey, match3Level);
			case ComparerType.GreaterEqual:
				return IsGreaterEqual(match3Type, match3TypeKey, match3Level);
			case ComparerType.LessEqual:
				return IsLessEqual(match3Type, match3TypeKey, match3Level);
			case ComparerType.Greater:
				return IsGreater(match3Type, match3TypeKey, match3Level);
			case ComparerType.Less:
				return IsLess(match3Type, match3TypeKey, match3Level);
			default:
				return false;
		}
	}
	public bool IsEqual(Match3Engine.Match3Type match3Type, string match3TypeKey, int match3Level)
	{
		return this.match3Type == match3Type && this.match3TypeKey == match3TypeKey && this.match3Level == match3Level;
	}
	/// <summary>
	/// The argument is compared against the stored level. With match3Level 5, a given 7 passes
	/// GreaterEqual and Greater, a given 5 passes GreaterEqual and LessEqual, and a given 3 passes
	/// only LessEqual and Less.
	/// </summary>
	public bool IsGreaterEqual(Match3Engine.Match3Type match3Type, string match3TypeKey, int match3Level)
	{
		return this.match3Type == match3Type && this.match3TypeKey == match3TypeKey && this.match3Level <= match3Level;
	}
	public bool IsLessEqual(Match3Engine.Match3Type match3Type, string match3TypeKey, int match3Level)
	{
		return this.match3Type == match3Type && this.match3TypeKey == match3TypeKey && this.match3Level >= match3Level;
	}
	public bool IsGreater(Match3Engine.Match3Type match3Type, string match3TypeKey, int match3Level)
	{
		return this.match3Type == match3Type && this.match3TypeKey == match3TypeKey && this.match3Level < match3Level;
	}
	public bool IsLess(Match3Engine.Match3Type match3Type, string match3TypeKey, int match3Level)
	{
		return this.match3Type == match3Type && this.match3TypeKey == match3TypeKey && this.match3Level > match3Level;
	}
}
