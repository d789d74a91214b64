/*
 * Window animation that plays clips named "open" and "close", both as DOTween animations on
 * goTargets and as legacy Animation clips. Init collects the tween components with those ids, and
 * Awake runs it unless SetDelay already has. IsAnimationPlaying checks both sources, and the play
 * methods restart the tweens, run the clips and fire the timed events. The immediate and stop
 * methods complete the collected tweens. Reset registers the component with a UIBaseWindow on the
 * same object.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UIWindowAnimation : UIBaseWindowAnimation
{
    /// <summary>
    /// Awake and SetDelay call Init only while initialized is false, because Init appends to this
    /// list.
    /// </summary>
    [NonSerialized]
    public List<DOTweenAnimation> _tweenAnimations = new List<DOTweenAnimation>();
    private const string OPEN_ANIMATION_NAME = "open";
    private const string CLOSE_ANIMATION_NAME = "close";

    public GameObject[] goTargets;

    public new Animation[] animations;
    public TimedAnimationEvent timedEventsBlock;
    
    #region IAnimatable implementation

    protected bool initialized;

    private void Awake()
    {
        if (!initialized)
        {
            Init();
        }
    }

    public void Init()
    {
        initialized = true;

        foreach (var target in goTargets)
        {
            _tweenAnimations.AddRange(target.GetComponents<DOTweenAnimation>().Where(o => o.id == OPEN_ANIMATION_NAME || o.id == CLOSE_ANIMATION_NAME));
        }
    }

    public override bool IsAnimationPlaying()
    {
        // Tweens marked doNotWait are ignored, and tweens not yet created are skipped.
        for (int i = 0; i < _tweenAnimations.Count(); i++)
        {
            if (_tweenAnimations[i].tween == null)
            {
                continue;
            }

            if (_tweenAnimations[i].tween.IsPlaying() && !_tweenAnimations[i].doNotWait)
            {
                return true;
            }
        }

        for (int i = 0; i < animations.Length; i++)
        {
            if (animations[i].IsPlaying(OPEN_ANIMATION_NAME) || animations[i].IsPlaying(CLOSE_ANIMATION_NAME))
            {
                return true;
            }
        }

        return false;
    }

    public override void PlayOpenAnimation()
    {
        foreach (var target in goTargets)
        {
            DOTween.Restart(target, OPEN_ANIMATION_NAME);
        }
        
        for (int i = 0; i < animations.Length; i++)
        {
            if (animations[i].GetClip(OPEN_ANIMATION_NAME) != null)
            {
                // Speed is reset to 1 because PlayCloseAnimation may have left it at -1 to play
                // the clip backwards.
                animations[i][OPEN_ANIMATION_NAME].speed = 1;
                animations[i].Play(OPEN_ANIMATION_NAME);
                // With a single Animation, open events fire here after its clip starts; with no
                // Animations, they do not fire at all.
                if (timedEventsBlock != null && animations.Length <= 1)
                {
                    timedEventsBlock.CallEventsWithId(OPEN_ANIMATION_NAME);
                }
            }
        }

        // With more than one Animation, events are fired once here instead of per clip above.
        if (timedEventsBlock != null && animations.Length > 1)
        {
            timedEventsBlock.CallEventsWithId(OPEN_ANIMATION_NAME);
        }
        PlayOpenAudio();
    }

    public override void PlayCloseAnimation()
    {
        foreach (var target in goTargets)
        {
            DOTween.Restart(target, CLOSE_ANIMATION_NAME);
        }
        
        float normalizedTime = 0f;
        for (int i = 0; i < animations.Length; i++)
        {
            if (animations[i].GetClip(CLOSE_ANIMATION_NAME) != null)
            {
                // The close clip starts where the open clip has reached: if open is 30% through,
                // close begins at 70%. If open is not playing, close begins at 0.
                if (animations[i].IsPlaying(OPEN_ANIMATION_NAME))
                    normalizedTime = animations[i][OPEN_ANIMATION_NAME].normalizedTime;
                else
                    normalizedTime = 1f;
                animations[i][CLOSE_ANIMATION_NAME].normalizedTime = 1f - normalizedTime;
                animations[i].Play(CLOSE_ANIMATION_NAME);
            }
            else
            {
                // Without a close clip, the open clip runs backwards from its current time, or
                // from its end when that time is 0.
                normalizedTime = animations[i][OPEN_ANIMATION_NAME].normalizedTime;
                animations[i][OPEN_ANIMATION_NAME].normalizedTime = normalizedTime != 0 ? normalizedTime : 1;
                animations[i][OPEN_ANIMATION_NAME].speed = -1;
                animations[i].Play(OPEN_ANIMATION_NAME);
            }
        }

        // Close timed events fire only when there is more than one Animation.
        if (timedEventsBlock != null && animations.Length > 1)
        {
            timedEventsBlock.CallEventsWithId(CLOSE_ANIMATION_NAME);
        }
        PlayCloseAudio();
    }

    public override void UpdateAnimation()
    {
        //do nothing
    }

    public override void HideImmediately()
    {
        CompleteAllTweeners(CLOSE_ANIMATION_NAME);
    }

    public override void ShowImmediately()
    {
        CompleteAllTweeners(OPEN_ANIMATION_NAME);
    }

    private void CompleteAllTweeners(string animationName)
    {
        foreach (var animation in _tweenAnimations)
        {
            // Only existing tweens with the given id are completed, and their callbacks are fired.
            if (animationName.Equals(animation.id) && animation.tween != null)
            {
                animation.tween.Complete(true);
            }
        }
    }
    
    public override void StopAnimation()
    {
        // Completes every playing tween whatever its id, while legacy clips keep running.
        foreach (var tweenAnimation in _tweenAnimations.Where(x => x.tween != null && x.tween.IsPlaying()))
        {
            tweenAnimation.DOComplete();
        }
    }

    public override void SetDelay(float delay)
    {
        // SetDelay may run before Awake, so Init may be needed here.
        if (!initialized)
        {
            Init();
        }
        foreach (var animation in _tweenAnimations)
        {
            // Existing tweens get the delay directly; otherwise it is stored on the component and
            // used when its tween is created.
            if (animation.tween != null)
            {
                animation.tween.SetDelay(delay);
            }
            else
            {
                animation.delay = delay;
            }
        }
    }

    #endregion
    
    [ContextMenu("Add Timed Animation Event Block")]
    void AddTimedAnimationEventBlock()
    {
        // Does nothing if a TimedAnimationEvent is already present, leaving timedEventsBlock
        // unchanged.
        if (this.gameObject.GetComponent<TimedAnimationEvent>() != null) return;
        
        TimedAnimationEvent timedEvents = this.gameObject.AddComponent<TimedAnimationEvent>();
        timedEventsBlock = timedEvents;
    }

    private void Reset()
    {
        // Unity calls Reset in the editor when the component is added or reset, which registers
        // this as the window's animation.
        UIBaseWindow window = this.gameObject.GetComponent<UIBaseWindow>();
        if (window == null) return;
        window.windowAnimation = this;
    }
}
