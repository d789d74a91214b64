/*
 * Plays a scene sound by container and clip name when an AudioManager instance exists, and
 * finishes immediately either way.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    [Serializable]
    [NodeGroup("Other")]
    public class AudioClipNode : ActionNode
    {
        public string containerName;
        public string clipName;
        
        public override void Start()
        {
            base.Start();

            if (MonoSingleton<AudioManager>.HasInstance)
            {
                MonoSingleton<AudioManager>.Instance.PlaySceneSound(containerName, clipName);
            }

            Finish();
        }
    }
}
