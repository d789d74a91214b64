/*
 * Base component for building interactions. StartInteract loads an IdleObject asset by objectName
 * and collects its action stages. Only if that succeeds does it call the overridable Action. Init
 * builds stagesByWeight, in which each stage appears once per unit of weight, so a uniform random
 * index picks stages in proportion to weight.
 */
using Assets.Scripts.Cutscene;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(BuildingInteract))]
public class BuildingInteractModifier : MonoBehaviour
{
    public string objectName;
    IdleObject idleObject;
    [HideInInspector]
    public List<ActionStage> stages;
    [HideInInspector]
    public ActionStage[] stagesByWeight;

    public virtual void StartInteract()
    {
        if (Init())
        {
            Action();
        }
    }

    public bool Init()
    {
        stages = new List<ActionStage>();
        idleObject = MonoSingleton<AssetBundlesLoader>.Instance.GetActionAsset("BuildingInteractScriptableObjects", objectName) as IdleObject;
        if (idleObject)
        {
            idleObject.GetActionStages(ref stages);
            if (stages.Count > 1)
            {
                var weightSum = stages.Select(s => s.Weight).Sum();
                // A zero sum would give an empty lookup, so Init fails instead.
                if (weightSum == 0)
                {
                    Debug.LogException(new Exception("{0} sum of weights is 0" + idleObject.name));
                    return false;
                }
                // Example: weights 2 and 1 give a length-3 array [A, A, B].
                stagesByWeight = new ActionStage[weightSum];

                int nextIndex = 0;
                for (int i = 0; i < stages.Count; i++)
                {
                    for (int j = 0; j < stages[i].Weight; j++)
                    {
                        stagesByWeight[nextIndex] = stages[i];
                        nextIndex++;
                    }
                }
            }
            else if (stages.Count > 0)
            {
                stagesByWeight = stages.ToArray();
            }
            return true;
        }
        Debug.LogException(new MissingReferenceException("BuildingInteractScriptableObjects/" + objectName + " Transform:" + transform.name));
        return false;
    }

    public virtual void Action()
    {
    }
}
