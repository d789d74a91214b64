using System.Collections.Generic;
using Match3Engine;
using static Match3Engine.Constants;
using UnityEngine;

/// <summary>
/// Holds data for match-3 reskin part situation.
/// </summary>
public class Match3ReskinPart : EventPart
{
    // Designer
    [SerializeField]
    private List<ChipType> reskinTargets;

    // Runtime data
    [SerializeField]
    private List<Match3EventData> match3Data = new List<Match3EventData>();

    /// <summary>
    /// This returns the designer list itself, so changes made through it change this part.
    /// </summary>
    public List<ChipType> ReskinTargets
    {
        get { return reskinTargets; }
    }

    public override void OnInit()
    {

    }

    /// <summary>
    /// Checks if story is available on specific level
    /// </summary>
    /// <param name="requestedType">Type which was requested</param>
    /// <param name="requestedKey">Name of the key that was requested</param>
    public bool IsAvailableOnLevel(Match3Type requestedType, string requestedKey)
    {
        // True if any entry matches both the type and the key, using an ordinal string compare. An
        // empty list gives false.
        for(var i = 0; i < match3Data.Count; ++i)
        {
            var match3Part = match3Data[i];

            if (match3Part.type.Equals(requestedType))
            {
                bool result = string.Equals(match3Data[i].key, requestedKey);
                if (result == true)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
