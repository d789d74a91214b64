/*
 * Saved list of completed match3 FUE names; SaveFue adds a name only once, IsFueCompleted checks
 * membership, and the reset methods remove one name or all of them.
 */
using System.Collections.Generic;

[System.Serializable]
public class FUEData : BaseData
{
    public List<string> match3FUEs = new List<string>();

    public override void Apply()
    {
        base.Apply();
    }

    public override void Update()
    {
        base.Update();
    }

    public void SaveFue(string fue)
    {
        if (!match3FUEs.Contains(fue))
        {
            match3FUEs.Add(fue);
        }
    }

    public bool IsFueCompleted(string name)
    {
        return match3FUEs.Contains(name);
    }

    public void ResetFue(string name)
    {
        match3FUEs.Remove(name);
    }

    public void ResetAllFue()
    {
        match3FUEs.Clear();
    }
}
