/*
 * Removes a named character from the scene and finishes in the same call. When the node is
 * skipped, the removal is deferred to the end of the frame.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class RemoveCharacterNode : ActionNode
    {
        public string characterName;

        public override void Start()
        {
            base.Start();
            RemoveCharacter();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            InvokeHelper.Invoke(RemoveCharacter, new WaitForEndOfFrame());
        }

        void RemoveCharacter()
        {
            if (ParentStage != null && ParentStage.ActionOwner != null)
            {
                // An empty name lets the stage's owner fill it in through the ref argument. The
                // new name stays in the field for later calls.
                if (characterName == null || characterName == string.Empty)
                {
                    ParentStage.ActionOwner.TryRenameCharacterName(ref characterName);
                }
            }
            MonoSingleton<GameController>.Instance.RemoveCharacterFromScene(characterName);
        }
    }
}
