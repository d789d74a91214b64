/*
 * Fires UnityEvents at a fraction of an animation clip's length. TimedAnimationEvent starts a
 * countdown coroutine for each entry whose clip name matches the given id. The coroutine stops
 * early if the clip is no longer playing; otherwise it invokes the entry's event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class AnimationEventWithTime
{
    [Range(0f, 1f)] public float normalizedTime;
    public Animation animation;
    public string clipName = string.Empty;

    public UnityEvent OnTimeInserted;


    public bool CanselInvoke => !animation.IsPlaying(clipName);

    public void SetActualInfo()
    {
        if (animation != null && !string.IsNullOrEmpty(clipName))
        {
            var target = GetTargetTime();
            var frame = GetTargetFrame(target);
        }
    }

    public IEnumerator InvokeWithTime()
    {
        // Example: a 2 s clip with normalizedTime 0.25 waits 0.5 s; with 0 the loop is skipped and
        // the event fires at once without checking the clip.
        var time = GetTargetTime();

        while (time > 0)
        {
            if (CanselInvoke)
                yield break;

            time -= Time.deltaTime;
            yield return null;
        }
        OnTimeInserted.Invoke();
    }

    private float GetTargetTime()
    {
        return animation[clipName].length * normalizedTime;
    }

    private int GetTargetFrame(float time)
    {
        return Mathf.RoundToInt(time / (1 / animation[clipName].clip.frameRate));
    }


}

[ExecuteInEditMode]
public class TimedAnimationEvent : MonoBehaviour
{
    public List<AnimationEventWithTime> timedEvents;

    public void CallEventsWithId(string id)
    {
        timedEvents.ForEach(x =>
                            {
                                if (x.clipName.Equals(id))
                                {
                                    StartCoroutine(x.InvokeWithTime());
                                }
                            });
    }

    /// <summary>
    /// Unity calls this when the component is added or reset in the editor; it links this component
    /// to a sibling UIWindowAnimation if one exists.
    /// </summary>
    void Reset()
    {
        var window = gameObject.GetComponent<UIWindowAnimation>();
        if (window == null)
        {
            return;
        }

        window.timedEventsBlock = this;
    }
}
