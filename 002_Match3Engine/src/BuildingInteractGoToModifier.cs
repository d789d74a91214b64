/*
 * Interaction modifier that sends a randomly chosen target character to run a randomly chosen
 * weighted stage, using the stagesByWeight array built by the base Init. When pointName is set, it
 * rewrites the destination and facing of the stage's GoToNamedPointNode. It then makes the
 * character the stage owner and queues a duplicate of the stage on that character's AI. Nothing is
 * queued if that stage is already the character's current action.
 */
using Assets.Scripts.Cutscene;
using CharacterSystem;
using System;
using System.Linq;
using UnityEngine;

public class BuildingInteractGoToModifier : BuildingInteractModifier
{
    public string pointName;
    public int directionToLook;
    public string[] targets;

    public override void Action()
    {
        if (targets.Count() > 0)
        {
            var targetChar = MonoSingleton<GameController>.Instance.GetCharacterByName(targets[UnityEngine.Random.Range(0, targets.Length)]);
            if (targetChar)
            {
                // A uniform index into stagesByWeight picks stages in proportion to their weight.
                var randomStage = stagesByWeight[UnityEngine.Random.Range(0, stagesByWeight.Length)];
                if (!string.IsNullOrEmpty(pointName))
                {
                    Assets.Scripts.Cutscene.GoToNamedPointNode goToPointNode = (Assets.Scripts.Cutscene.GoToNamedPointNode)randomStage.ActionQueue.Find(e => e.GetType() == typeof(Assets.Scripts.Cutscene.GoToNamedPointNode));
                    goToPointNode.DirectionToLookAfter = directionToLook;
                    goToPointNode.pointName = pointName;
                }
                randomStage.Owner = ActionStage.StageType.Character;
                randomStage.ActionOwner = targetChar.CharacterAI;
                randomStage.BaseWeight = randomStage.Weight;
                if (targetChar.CharacterAI.currentActionName == randomStage.Name)
                    return;
                targetChar.CharacterAI.AddStageToActionQueue(randomStage.DuplicateWithConditions(), true);
            }
        }
        else
            Debug.LogException(new Exception(transform.name + " BuildingInteractGoToModifier \"Targets\" are empty."));
    }
}
