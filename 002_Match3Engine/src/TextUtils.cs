/*
 * Static text helpers that format a duration with localized timer formats and replace %key%
 * placeholders in dialogue with values the player entered.
 */
using System;
using System.Text.RegularExpressions;

public static class TextUtils
{
    /// <summary>
    /// Uses the largest unit that is at least one, plus the next smaller unit. For example, 3725
    /// seconds is 1 h 2 min 5 s, so the hours format gets 1 and 2; 90061 seconds gives the days
    /// format with 1 and 1.
    /// </summary>
    public static string SecondsToText(int seconds)
    {
        var timeSpan = new TimeSpan(0, 0, seconds);
        if (timeSpan.TotalDays >= 1)
        {
            return string.Format(Language.Get("TimerFormat.Days", "Common"), (int)timeSpan.Days, (int)timeSpan.Hours);
        }

        if (timeSpan.TotalHours >= 1)
        {
            return string.Format(Language.Get("TimerFormat.Hours", "Common"), (int)timeSpan.Hours, (int)timeSpan.Minutes);
        }

        if (timeSpan.Minutes >= 1)
        {
            return string.Format(Language.Get("TimerFormat.Minutes", "Common"), (int)timeSpan.Minutes, (int)timeSpan.Seconds);
        }

        return string.Format(Language.Get("TimerFormat.Seconds", "Common"), (int) timeSpan.Seconds);
    }
	
	private static readonly Regex _dialogueRegex = new Regex(@"%(\w+)%");

	public static string ReplaceDialogueTextByUserInput(string dialogue)
	{
		return _dialogueRegex.Replace(dialogue, EvaluateUserInput);
	}

	private static string EvaluateUserInput(Match match)
	{
		var key = match.Groups[1].Value;
		var userInput = MonoSingleton<GameController>.Instance.GetUserInput(key);
		// A key with no stored value is returned bare, so "%name%" with nothing stored becomes
		// "name".
		return string.IsNullOrEmpty(userInput) ? key : userInput;
	}
}
