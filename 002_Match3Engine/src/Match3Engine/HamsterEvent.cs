/*
 * Defines the hamster event item with its part type enum, plus a goods type that carries a count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Match3Engine;

[CreateAssetMenu(menuName = "SpecialEvent/HamsterItem")]
public class HamsterEventItem : SpecialEventItem
{
    [NonSerialized]
    protected int m_Balance;
    [NonSerialized]
    protected List<HamsterPart> m_ProcessedParts = new List<HamsterPart>();

    public enum HamsterType
    {
        king,

    }

    /// <summary>
    /// Gives the base class a hamster-specific save record, whose part list HamsterPart fills.
    /// </summary>
    protected override EventData.SEvent CreateNewSaveData() => new EventData.SHamsterEvent();
}

namespace Match3Engine
{
    public class ReturnLizards : Goods
    {
        public int Count;
    }
}
