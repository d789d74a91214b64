/*
 * Drives a Slider, looked up lazily on the same GameObject, as a progress bar. SetData clamps the
 * old and target values into 0..maxValue, then either jumps to the target or tweens from the old
 * value after a delay. The simple setters assign or tween an integer value directly. When the
 * animated setter's tween completes, the particle prefab is spawned at the handle and destroyed
 * after the longest particle duration.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIProgressBar : MonoBehaviour
{
    public GameObject particle;
    
    private Slider _slider;
	
    protected Slider Slider
    {
        get
        {
            return _slider != null ? _slider : (_slider = GetComponent<Slider>());
        }
    }

    public virtual void SetData(int maxValue, float needValue, float oldValue, bool needAnimation = true, bool isFull = false)
    {
        Slider.maxValue = maxValue;
        float tickStep = maxValue / 20;

        float normOldValue = oldValue;
        float normNeedValue = needValue;

        normOldValue = Mathf.Clamp(normOldValue, 0f, maxValue);
        normNeedValue = Mathf.Clamp(normNeedValue, 0f, maxValue);

        if (needAnimation)
        {
            Slider.value = normOldValue;
            // The tween waits 2 seconds and then runs for 0.6 seconds; with oldValue 3, needValue
            // 12 and maxValue 10, it moves from 3 to 10.
            Slider.DOValue(normNeedValue, 0.6f).SetDelay(2);
        }
        else
        {
            Slider.value = normNeedValue;
        }
    }

    public virtual void SetData(int maxValue, int needValue, int oldValue, bool needAnimation = true, bool isFull = false)
    {
        SetData(maxValue, (float)needValue, (float)oldValue, needAnimation, isFull);
    }

    public virtual void SetSimpleData(int value)
    {
        Slider.value = value; 
    }

    public virtual void SerSimpleDataAnimatede(int value, float time, Ease ease = Ease.InOutBack)
    {
        Slider.DOValue(value, time).SetEase(ease).OnComplete(() => { StartParticle(value); });
    }

    private void StartParticle(int _value)
    {
        // No particle is spawned for a value of zero or when no prefab is set.
        if (particle == null || _value == 0)
            return;
        GameObject part = Instantiate(particle, _slider.handleRect);
        part.transform.localPosition = Vector3.zero;
        float timeToDestroy = 0;
        foreach (ParticleSystem ps in part.GetComponentsInChildren<ParticleSystem>())
        {
            float time = ps.main.duration;
            if (time > timeToDestroy) timeToDestroy = time;
        }
        // The particle is destroyed 0.1 seconds after the longest child system duration; with
        // durations 1 and 1.5, that is 1.6 seconds.
        InvokeHelper.Invoke(() =>
        {
            Destroy(part);
        }, timeToDestroy + 0.1f);
    }

    private void OnDestroy()
    {
        // Kills the slider's tweens so they do not keep running on a destroyed object.
        Slider.DOKill();
    }
}
