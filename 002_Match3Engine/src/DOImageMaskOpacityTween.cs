/*
 * Animates the opacity of a UIImageMaskController from startOpacity to endOpacity with DOTween. It
 * runs on Start when autoPlay is set, or whenever Play is called, and raises the inspector events
 * when the tween starts, on each update and when it completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class DOImageMaskOpacityTween : MonoBehaviour
{
    public UIImageMaskController mask;
    public bool autoPlay;

    public float delay;
    public float duration;
    public Ease ease = Ease.Linear;

    public float startOpacity;
    public float endOpacity = 1;

    public UnityEvent onStart;
    public UnityEvent onEnd;
    public UnityEvent onUpdate;

    void Start()
    {
        if (autoPlay) Play();
    }

    public void Play()
    {
        // The start value is sent to the shader once before tweening, because the tween setter
        // below only writes mask.opacity and never calls ApplyParams itself.
        mask.opacity = startOpacity;
        mask.ApplyParams();

        DOTween.To(() => mask.opacity, x => mask.opacity = x, endOpacity, duration)
            .SetDelay(delay)
            .SetEase(ease)
            .OnStart(() => { EventHelper.SafeCall(onStart); })
            .OnUpdate(() => { EventHelper.SafeCall(onUpdate); })
            .OnComplete(() => { EventHelper.SafeCall(onEnd); })
            .Play();
    }
}
