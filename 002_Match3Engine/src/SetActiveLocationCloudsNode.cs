/*
 * Turns the clouds of the location at locationIndex on or off, as activate says, and finishes at
 * once.
 */
using System;
using Assets.Scripts.Cutscene;
using UnityEngine;

[Serializable]
[NodeGroup("Other")]
public class SetActiveLocationCloudsNode : ActionNode
{
    public bool activate;
    public int locationIndex = 1;

    public override void Start()
    {
        base.Start();
        SetActiveLocationClouds();
        Finish();
    }

    void SetActiveLocationClouds()
    {
        MonoSingleton<GameController>.Instance.Locations.ChangeLocationClouds(locationIndex, activate);
    }
}
