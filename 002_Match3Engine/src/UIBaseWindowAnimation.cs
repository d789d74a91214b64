using UnityEngine;

/// <summary>
/// Open and close animation of a window; this base plays only the window sounds and finishes at
/// once. The window waits while IsAnimationPlaying is true.
/// </summary>
public class UIBaseWindowAnimation : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip openClip;
    public AudioClip closeClip;

    public virtual bool IsAnimationPlaying()
    {
        return false;
    }

    public virtual void PlayOpenAnimation()
    {
        PlayOpenAudio();
    }

    public virtual void PlayCloseAnimation()
    {
        PlayCloseAudio();
    }

    public virtual void UpdateAnimation()
    {
    }

    public virtual void HideImmediately()
    {
    }

    public virtual void ShowImmediately()
    {
    }

    public virtual void StopAnimation()
    {
    }

    public virtual void SetDelay(float delay)
    {
    }

    protected void PlayOpenAudio()
    {
        PlayAudio(openClip);
    }

    protected void PlayCloseAudio()
    {
        PlayAudio(closeClip);
    }

    private void PlayAudio(AudioClip clip)
    {
        if (audioSource != null && clip != null)
        {
            audioSource.PlayOneShot(clip);
        }
    }
}
