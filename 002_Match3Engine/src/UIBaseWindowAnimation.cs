using UnityEngine;

/// <summary>
/// Open and close animation of a window; this base plays only the window sounds and finishes at
/// once. The window waits while IsAnimationPlaying is true.
/// </summary>
public class UIBaseWindowAnimation : MonoBehaviour
{
    public AudioClipType openAudio = AudioClipType.DefaultWindowOpen;
    public AudioClipType closeAudio = AudioClipType.DefaultWindowClose;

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
        PlayAudio(openAudio);
    }

    protected void PlayCloseAudio()
    {
        PlayAudio(closeAudio);
    }

    private void PlayAudio(AudioClipType clipType)
    {
        if (MonoSingleton<AudioManager>.HasInstance)
        {
            MonoSingleton<AudioManager>.Instance.PlayDefaultUISound(clipType);
        }
    }
}
