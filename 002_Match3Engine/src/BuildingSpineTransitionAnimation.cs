/*
 * Swaps a building's static sprite for an animated Spine skeleton during a transition. Normal
 * playback hides the sprite at once, then waits for a delay chained from other template animations
 * before it plays the transition clip once and queues an idle loop. Forced playback either
 * restores the static sprite or jumps straight to the end pose. A scene change also restores the
 * static sprite when the last-transition flag is set.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class BuildingSpineTransitionAnimation : BuildingTransitionAnimation
{
    [SerializeField]
    private float _delay;

    public GameObject StaticSpriteObject;
    public SkeletonAnimation DynamicSpineObject;

    /// <summary>
    /// When set, forced playback and scene changes show the static sprite and hide the skeleton
    /// instead of animating.
    /// </summary>
    [SerializeField]
    private bool _lastTransinionBeforeStatic;

    [SerializeField]
    public string _animationName;

    [SerializeField]
    public string _idleAnimationName;

    [SerializeField]
    private bool _disableOnComplete;

    private GameObject _spawnedSpineGo;
    private SkeletonAnimation _spineSkeleton;

    /// <summary>
    /// Template animation whose full duration, plus its own wait chain, pushes back the start of
    /// this one.
    /// </summary>
    [SerializeField]
    private BuildingTemplateTransitionAnimation _waitForOther;

    private void Start()
    {
        MonoSingleton<SceneLoader>.Instance.OnSceneChanged += OnSceneChanged;
    }

    /// <summary>
    /// Removes the handler added in Start, and first checks that the loader still exists, so
    /// teardown order does not matter.
    /// </summary>
    private void OnDestroy()
    {
        if (MonoSingleton<SceneLoader>.HasInstance)
        {
            MonoSingleton<SceneLoader>.Instance.OnSceneChanged -= OnSceneChanged;
        }
    }

    private void OnSceneChanged(string s, string s1)
    {
        if (_lastTransinionBeforeStatic)
        {
            if (StaticSpriteObject != null)
            {
                StaticSpriteObject.SetActive(true);
            }

            if (DynamicSpineObject != null)
            {
                DynamicSpineObject.gameObject.SetActive(false);
            }
        }
    }

    public override void PlayAnimation()
    {
        var delay = GetGlobalDelay();

        if (StaticSpriteObject != null)
        {
            StaticSpriteObject.SetActive(false);
        }

        // Example: the waited-for template takes 1.5 s with no chain of its own and _delay is 0.5,
        // so Play runs 2 s after this call while the sprite is already hidden.
        InvokeHelper.Invoke(() =>
        {
            Play(false);
        }, delay + _delay);
    }

    public override void PlayForcedAnimation()
    {
        if (_lastTransinionBeforeStatic)
        {
            if (StaticSpriteObject != null)
            {
                StaticSpriteObject.SetActive(true);
            }

            if (DynamicSpineObject != null)
            {
                DynamicSpineObject.gameObject.SetActive(false);
            }
        }
        else
        {
            Play(true);
        }
    }

    private void Play(bool forceFinished)
    {
        _spineSkeleton = DynamicSpineObject;

        if (_spineSkeleton == null)
        {
            return;
        }

        _spineSkeleton.gameObject.SetActive(true);
        var animationState = _spineSkeleton.AnimationState;

        if (forceFinished)
        {
            if (!string.IsNullOrEmpty(_idleAnimationName))
            {
                animationState.SetAnimation(0, _idleAnimationName, false);
            }
            else
            {
                animationState.SetAnimation(0, _animationName, false);
                // With no idle clip, the transition clip runs at eight times speed, and the
                // Complete handler sets the speed back to normal once it ends.
                _spineSkeleton.timeScale = 8;
                DynamicSpineObject.state.Complete += entry => { _spineSkeleton.timeScale = 1; };
            }
        }
        else
        {
            var trackEntry = animationState.SetAnimation(0, _animationName, false);

            if (!string.IsNullOrEmpty(_idleAnimationName))
            {
                // Queues the idle loop with a delay equal to the clip's duration, so it follows
                // the one-shot clip without a gap.
                animationState.AddAnimation(0, _idleAnimationName, true, trackEntry.animation.duration);
            }
        }
    }

    private float GetGlobalDelay()
    {
        // Recursive: adds the waited-for template's duration to that template's own chained delay,
        // and gives 0 when none is set.
        return _waitForOther == null ? 0f : _waitForOther.CalculateDuration() + _waitForOther.GetGlobalDelay();
    }

    [ContextMenu("Fill Skeleton")]
    public void FillSKeleton()
    {
    }
    
    [ContextMenu("Fill Target Skin Name")]
    public void FillTargetSkinName()
    {
        // Editor helper that copies the object's name into the skin filter checked by ShouldPlay.
        targetSkinName = gameObject.name;
    }
}
