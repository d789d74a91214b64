/*
 * Holds one part of a special event: a balance checked against goal thresholds, saved into and
 * loaded from a shared event save record where parts are told apart by type.
 */
using System;
using Match3Engine;
using Products;
using SimpleJSON;
using UnityEngine;

public class HamsterPart : EventPart
{
    public Assets.Scripts.Cutscene.QuestObject startCutScene;
    public Assets.Scripts.Cutscene.QuestObject finishCutScene;
    public ProductsPack rewards;
    public int m_Multipler;
    public int[] goals;
    public HamsterEventItem.HamsterType type;
    [NonSerialized]
    private int balance;
    public HamsterEventItem hamsterItem;

    /// <summary>
    /// The returned balance is capped at the last goal; with goals {10, 20, 50}, a stored 70 reads
    /// as 50 while the raw value is kept.
    /// </summary>
    public int Balance
    {
        get
        {
            if (balance > MaxBalance)
                return MaxBalance;
            return balance;
        }
    }

    public int MaxBalance
    {
        get { return this.goals[this.goals.Length - 1]; }
    }

    /// <summary>
    /// Gives the highest index whose goal the raw balance reaches; with goals {10, 20, 50} and
    /// balance 25 this is 1, and a balance under 10 also gives 0.
    /// </summary>
    public int Place
    {
        get
        {
            for (int i = this.goals.Length - 1; i >= 0; i--)
            {
                if (balance >= this.goals[i])
                    return i;
            }
            return 0;
        }
    }

    public override void OnInit()
    {
        hamsterItem = this.EventItem as HamsterEventItem;
    }

    public override void Save(EventData.SEvent sEvent)
    {
        base.Save(sEvent);
        var save = sEvent as EventData.SHamsterEvent;

        EventData.SHamsterEvent.SHamsterPart part;
        part = new EventData.SHamsterEvent.SHamsterPart
        {
            b = balance,
            t = type
        };
        // Each part adds its own entry to the shared list, and Load finds it again by type.
        save.ps.Add(part);
    }

    public override void Load(EventData.SEvent sEvent)
    {
        base.Load(sEvent);
        var save = sEvent as EventData.SHamsterEvent;
        var part = save.ps.Find(x => x.t == this.type);
        balance = part.b;
        type = part.t;
    }
}
