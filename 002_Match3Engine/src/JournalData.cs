/*
 * Save section with no fields whose Update override does nothing.
 */
using System;

[Serializable]
public class JournalData : BaseData
{
    public override void Update()
    {
    }
}
