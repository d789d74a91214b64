/*
 * Plays three configured Spine animations on track 0 of a SkeletonGraphic. A non-looping happy or
 * sad animation returns to idle by default when it completes and then reports through OnComplete;
 * other non-looping requests report directly when listeners exist. Repeating a request for the
 * animation that was last started as a loop is ignored.
 */
using System;
using Spine.Unity;
using Spine;
using UnityEngine;
 
[Serializable]
public class UICharacterSpineController
{
    [SerializeField] private SkeletonGraphic _skeletonGraphic;

    // animations for characters
    [SerializeField] private string _idle;
    [SerializeField] private string _happy;
    [SerializeField] private string _sad;

    // action if need return by animation complete
    public event Action<string> OnComplete;

    private string _lastIdle;
    /// <summary>
    /// _lastIdle holds the last requested animation of any kind, and _prevLoop its loop flag.
    /// </summary>
    private bool _prevLoop;

    #region API
    public void SetIdle(bool loop = false)
    {
        SetAnim(_idle, loop, false);
    }

    public void SetHappy(bool loop = false, bool setIdleOnComplete = true)
    {
        SetAnim(_happy, loop, setIdleOnComplete);
    }

    public void SetSad(bool loop = false, bool setIdleOnComplete = true)
    {
        SetAnim(_sad, loop, setIdleOnComplete);
    }
    #endregion

    #region Impl
    private void SetAnim(string animName, bool loop, bool setIdleOnComplete)
    {
        if (_skeletonGraphic == null)
            return;

        var skeletonDataAsset = _skeletonGraphic.SkeletonDataAsset;
        if (skeletonDataAsset == null)
            return;

        // SetIdle(true) twice restarts nothing the second time, while SetHappy() twice restarts
        // the animation.
        if (!string.IsNullOrEmpty(_lastIdle) && _lastIdle.Equals(animName) && _prevLoop.Equals(true))
        {
            return;
        }

        _lastIdle = animName;
        _prevLoop = loop;

        // A re-initialised graphic then starts on the same animation.
        _skeletonGraphic.startingAnimation = animName;
        _skeletonGraphic.AnimationState.SetAnimation(0, animName, loop);
        // A handler is added per request; with setIdleOnComplete false and no OnComplete
        // listeners, none is added.
        if (!loop && setIdleOnComplete != false)
            _skeletonGraphic.AnimationState.Complete += SetIdleAnim;
        else if (OnComplete != null && !loop.Equals(true))
            _skeletonGraphic.AnimationState.Complete += CallBack;
    }

    private void SetIdleAnim(TrackEntry entry)
    {
        _skeletonGraphic.AnimationState.Complete -= SetIdleAnim;
        // SetIdle uses loop false, so idle plays once and then stays on its last frame. The idle's
        // own completion is not reported; OnComplete below reports this request once.
        SetIdle();
        // Undoes the CallBack subscription that SetIdle's SetAnim adds when OnComplete has
        // listeners.
        _skeletonGraphic.AnimationState.Complete -= CallBack;
        // Reports the idle name, because SetIdle already overwrote _lastIdle.
        if (OnComplete != null)
            OnComplete(_lastIdle);
    }

    private void CallBack(TrackEntry entry)
    {
        // Unsubscribes first so each request reports once.
        _skeletonGraphic.AnimationState.Complete -= CallBack;
        if (OnComplete != null)
            OnComplete(_lastIdle);
    }
    #endregion
}
