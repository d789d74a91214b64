/*
 * Plays a scene sound named by one string argument.
 */
using UnityEngine;

public class AnimationAudioEmitter : MonoBehaviour
{
    public void AnimationSound(string containerAndClip)
    {
        if (!AudioManager.HasInstance) return;
        // Example: "Birds/chirp" gives container "Birds" and clip "chirp".
        var containerAndClipArray = containerAndClip.Split(new[] {' ', ',', '\\', '/'});
        AudioManager.Instance.PlaySceneSound(containerAndClipArray[0], containerAndClipArray[1]);
    }
}
