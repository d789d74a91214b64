/*
 * Plays a UI sound when a building transition fires, either a custom clip by name or a clip chosen
 * by enum value; forced playback stays silent.
 */
using UnityEngine;

public class BuildingAudioTransition : BuildingTransitionAnimation
{
    public AudioClipType clipType;
    public string customClipName;

    public override void PlayAnimation()
    {
        // Returns without sound when no audio manager instance exists.
        if (!MonoSingleton<AudioManager>.HasInstance)
        {
            return;
        }

        if (clipType == AudioClipType.Custom)
        {
            MonoSingleton<AudioManager>.Instance.PlayDefaultUISound(customClipName);
        }
        else
        {
            MonoSingleton<AudioManager>.Instance.PlayDefaultUISound(clipType);
        }
    }

    public override void PlayForcedAnimation()
    {
    }
}
