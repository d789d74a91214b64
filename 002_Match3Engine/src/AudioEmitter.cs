/*
 * Plays a UI sound chosen in the inspector when PlayUISound is called, and does nothing before
 * AudioManager exists.
 */
using UnityEngine;

public class AudioEmitter : MonoBehaviour
{
    public AudioClipType clipType;
    
    public string customClipContainerName;
    
    public string customClipName;
    
    public void PlayUISound()
    {
        if (!AudioManager.HasInstance) return;
        // Only CustomSound uses the two name fields.
        if (clipType == AudioClipType.CustomSound)
        {
            AudioManager.Instance.PlaySceneSound(customClipContainerName, customClipName);
        }
        else
        {
            AudioManager.Instance.PlayDefaultUISound(clipType);
        }
    }
}
