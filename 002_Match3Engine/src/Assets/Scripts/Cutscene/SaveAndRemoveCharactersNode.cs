/*
 * Calls the game controller's SaveCharacters and finishes in the same call. ForceFinish makes that
 * call too, so skipping the node does not bypass it.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Character")]
    public class SaveAndRemoveCharactersNode : ActionNode
    {
        public override void Start()
        {
            base.Start();
            SaveCharacters();
            Finish();
        }

        public override void ForceFinish()
        {
            SaveCharacters();
            base.ForceFinish();
        }

        void SaveCharacters()
        {
            MonoSingleton<GameController>.Instance.SaveCharacters();
        }
    }
}
