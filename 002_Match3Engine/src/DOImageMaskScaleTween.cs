/*
 * Tweens the scale of a UIImageMaskController between two inspector vectors, after converting them
 * and the mask's slice into screen-pixel units. In Start, each vector is multiplied by a
 * coefficient taken from the main canvas, the start scale is sent to the shader, and Play runs if
 * autoPlay is set. Play only drives the scale field, so the shader sees the change only when
 * ApplyParams is called elsewhere. If Play is called before Start, it tweens toward the
 * unconverted endScale.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DOImageMaskScaleTween : MonoBehaviour
{
    public UIImageMaskController mask;
    public bool autoPlay;

    public float delay;
    public float duration;
    public Ease ease = Ease.Linear;

    private float scaleCoeficient;

    [SerializeField]
    Vector2 startScale = Vector2.zero;

    [SerializeField]
    Vector2 endScale = Vector2.zero;

    public UnityEvent onStart;
    public UnityEvent onEnd;
    public UnityEvent onUpdate;

    /// <summary>
    /// Shared by all instances; the getter fetches the component again whenever the cached one is
    /// missing or destroyed.
    /// </summary>
    private static CanvasScaler scaler;

    public static CanvasScaler Scaler {
        get
        {
            if (!scaler) scaler = MonoSingleton<UIMainController>.Instance.GetComponent<CanvasScaler>();
            return scaler;
        }
    }

    void Start()
    {
        startScale = GetConvertedScale(startScale);
        endScale = GetConvertedScale(endScale);
        mask.slice = GetConvertedScale(mask.slice);
        // Slice is truncated to whole numbers after scaling, e.g. 10.7 becomes 10.
        mask.slice = new Vector2((int)mask.slice.x, (int)mask.slice.y);
        
        mask.scale = startScale;
        mask.ApplyParams();

        if (autoPlay) Play();
    }

    public void Play()
    {
        DOTween.To(() => mask.scale, x => mask.scale = x, endScale, duration)
            .SetDelay(delay)
            .SetEase(ease)
            .OnStart(() => { EventHelper.SafeCall(onStart); })
            .OnUpdate(() => { EventHelper.SafeCall(onUpdate); })
            .OnComplete(() => { EventHelper.SafeCall(onEnd);})
            .Play();
    }

    public Vector2 GetConvertedScale(Vector2 originalScale)
    {
        // Stored in the field as a side effect; each call recomputes it from the current screen
        // and canvas size.
        scaleCoeficient = GetScaleCoeficientValue();

        originalScale = new Vector2(originalScale.x * scaleCoeficient, originalScale.y * scaleCoeficient);

        return originalScale;
    }

    private float GetScaleCoeficientValue()
    {
        if (MonoSingleton<UIMainController>.Instance.GetMainCanvas().renderMode == RenderMode.ScreenSpaceCamera)
        {
            // For a camera-space canvas the factor is screen width over canvas width, e.g. 1080 /
            // 720 = 1.5; for other render modes the values pass through unchanged.
            return Screen.width / MonoSingleton<UIMainController>.Instance.GetComponent<RectTransform>().sizeDelta.x;
        }

        return 1.0f;
    }
}
