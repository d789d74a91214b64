/*
 * Serializable record of a level block's type, key, stage and level range, plus the levels
 * generated for it so far.
 */
using Match3Engine;
using Spine.Unity;
using System.Collections.Generic;

[System.Serializable]
public class LevelBlock
{
    public Match3Engine.Match3Type blockType;
    public string blockKey;
    public int stage;
    public int currentLevel;
    public int minLevel;
    public int maxLevel;
    public List<int> randomGeneratedLevels = new List<int>();

    public int GetLastLevel()
    {
        // Returns the most recently added generated level, or 0 when the list is empty.
        if(randomGeneratedLevels.Count>0)
            return randomGeneratedLevels[randomGeneratedLevels.Count - 1];

        return 0;
    }

    public int GetGeneratedLevelsCount()
    {
        return randomGeneratedLevels.Count;
    }
}
