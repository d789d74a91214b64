/*
 * DOTween helpers over AudioSource volume: FadeIn lowers to 0 in one second and stops, and FadeOut
 * starts at 0, plays and rises to 1.
 */
using DG.Tweening;
using UnityEngine;

public static class AudioExtensionMethods
{
    /// <summary>
    /// Holds only the latest fade tween, from whichever source started it.
    /// </summary>
    private static Tween fadeTween;

    public static void FadeIn(this AudioSource source)
    {
        if (source == null)
        {
            return;
        }
        
        fadeTween = source.DOFade(0f, 1f).OnComplete(() =>
        {
            source.Stop();
        });
    }

    
    public static void FadeOut(this AudioSource source)
    {
        if (source == null)
        {
            return;
        }
        source.volume = 0;
        source.Play();
        fadeTween = source.DOFade(1f, 1f);
    }

    public static void KillTweens(this AudioSource source)
    {
        source.DOKill();
        fadeTween.Kill();
    }
}
