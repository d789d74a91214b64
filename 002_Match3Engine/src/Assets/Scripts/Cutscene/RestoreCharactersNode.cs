/*
 * Calls the game controller's RestoreCharacters through RemoveCharacters and finishes at once.
 * ForceFinish makes the same call before the base skip logic.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class RestoreCharactersNode : ActionNode
    {
        public override void Start()
        {
            base.Start();
            RemoveCharacters();
            Finish();
        }

        public override void ForceFinish()
        {
            RemoveCharacters();
            base.ForceFinish();
        }

        void RemoveCharacters()
        {
            MonoSingleton<GameController>.Instance.RestoreCharacters();
        }
    }
}
