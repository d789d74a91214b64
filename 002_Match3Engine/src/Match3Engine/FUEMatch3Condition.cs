/*
 * Serializable tutorial configuration: a named list of conditions, each keyed by level, match-3
 * type and key, with the step field names to use. GetMatch3FUE returns the first condition that
 * matches all three, or null when none does.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    [Serializable]
    public class FUEMatch3Data
    {
        public string name;
        public List<FUEMatch3Condition> conditions = new List<FUEMatch3Condition>();

        public virtual FUEMatch3Condition GetMatch3FUE(int level, Match3Type match3Type, string match3Key = "")
        {
            // The key is compared exactly, so the default empty key matches only conditions whose
            // key is also empty.
            var match3FUE = conditions.Find(x => x.level == level && x.match3Type == match3Type && x.match3Key == match3Key);
            
            return match3FUE;
        }
    }
    
    [Serializable]
    public class FUEMatch3Condition
    {
        public Match3Type match3Type;
        public int level;

        [Tooltip("Match3Type.Default, field is empty")]
        public string match3Key = String.Empty;

        public List<String> stepFieldNames = new List<string>();
    }
}
