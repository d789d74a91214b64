/*
 * Holds a set of animation clips for a board chip and plays them by name on a legacy Animation
 * component. Awake turns each assigned clip into its name string, or an empty string when
 * unassigned, and fills a lookup table from the Animations array, so later calls work with names
 * only. Each named Play method plays or queues one fixed clip. It returns false when the component
 * is null or that clip was never assigned. PlayAnimation does the same for any clip registered
 * under a custom key, and the IsPlay methods report whether one fixed clip is currently running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChipAnimations : ScriptableObject
{
    public AnimationClip AppearAnimation;
    public AnimationClip DestroyAnimation;
    public AnimationClip IdleAnimation;
    public AnimationClip FallAnimation;
    public AnimationClip FadeInAnimation;
    public AnimationClip FadeOutAnimation;
    public AnimationClip BumpDownAnimation;
    public AnimationClip LandingAnimation;
    public AnimationClip HintAnimation;
    public AnimationClip LockedAnimation;
	public AnimationClip DefeatAnimation;
	/// <summary>
	/// Extra clips looked up by key in PlayAnimation; Awake skips entries with an empty key or no
	/// clip.
	/// </summary>
	public AnimationInfo[] Animations;

    /// <summary>
    /// Cached clip names filled by Awake; an empty string marks a slot with no clip, which the
    /// matching Play method treats as nothing to play.
    /// </summary>
    private string _appearAnim;
    private string _destroyAnim;
    private string _idleAnim;
    private string _fallAnim;
    private string _fadeInAnim;
    private string _fadeOutAnim;
    private string _bumpDownAnim;
    private string _landingAnim;
    private string _hintAnim;
    private string _lockedAnim;
    private string _defeatAnim;
    /// <summary>
    /// Maps each AnimationInfo key to its clip name; built once in Awake.
    /// </summary>
    private Dictionary<string, string> _table;

    /// <summary>
    /// Awake runs when the asset instance is created or loaded, so the caches are filled before any
    /// Play call. Unity's bool test on a clip is false for an unassigned or destroyed clip, which
    /// is why those slots get an empty name.
    /// </summary>
    private void Awake()
    {
        _appearAnim = AppearAnimation ? AppearAnimation.name : string.Empty;
        _destroyAnim = DestroyAnimation ? DestroyAnimation.name : string.Empty;
        _idleAnim = IdleAnimation ? IdleAnimation.name : string.Empty;
        _fallAnim = FallAnimation ? FallAnimation.name : string.Empty;
        _fadeInAnim = FadeInAnimation ? FadeInAnimation.name : string.Empty;
        _fadeOutAnim = FadeOutAnimation ? FadeOutAnimation.name : string.Empty;
        _bumpDownAnim = BumpDownAnimation ? BumpDownAnimation.name : string.Empty;
        _landingAnim = LandingAnimation ? LandingAnimation.name : string.Empty;
        _hintAnim = HintAnimation ? HintAnimation.name : string.Empty;
        _lockedAnim = LockedAnimation ? LockedAnimation.name : string.Empty;
        _defeatAnim = DefeatAnimation ? DefeatAnimation.name : string.Empty;
		
        // The capacity matches the array length even though skipped entries leave part of it
        // unused. Dictionary.Add throws if the same key appears twice in Animations.
        _table = new Dictionary<string, string>(Animations.Length);
        foreach (var item in Animations)
        {
            if (!string.IsNullOrEmpty(item.hash) && item.animation != null)
            {
                _table.Add(item.hash, item.animation.name);
            }
        }
    }

	/// <summary>
	/// Plays the clip registered under hash; an unknown hash or a null component returns false and
	/// plays nothing. With queued true, PlayQueued starts the clip after the current ones end
	/// instead of replacing them. The method is virtual, so a subclass can override it.
	/// </summary>
	public virtual bool PlayAnimation(Animation anim, string hash, bool queued = false)
	{
		if (anim != null && _table.ContainsKey(hash))
		{
			if (queued)
			{
				anim.PlayQueued(_table[hash]);
			}
			else
			{
				anim.Play(_table[hash]);
			}
			return true;
		}
		return false;
	}

    /// <summary>
    /// Every fixed-slot Play method follows this pattern: a true result means the clip was started
    /// or queued, not that it has finished.
    /// </summary>
    public bool PlayAppearAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_appearAnim))
        {
            if (queued)
            {
                anim.PlayQueued(_appearAnim);
            }
            else
            {
                anim.Play(_appearAnim);
            }
            return true;
        }
        return false;
    }

    public bool PlayDestroyAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_destroyAnim))
        {
            if (queued)
            {
                anim.PlayQueued(_destroyAnim);
            }
            else
            {
                anim.Play(_destroyAnim);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the cached name, so the clip must be on the component under that same name; anim must
    /// be non-null here.
    /// </summary>
    public bool IsPlayBumpDownAnimation(Animation anim)
    {
        return anim.IsPlaying(_bumpDownAnim);
    }

    public bool IsPlayIdleAnimation(Animation anim)
    {
        return anim.IsPlaying(_idleAnim);
    }
    
    public bool IsPlayHintAnimation(Animation anim)
    {
        return anim.IsPlaying(_hintAnim);
    }
    
    
    public bool PlayIdleAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_idleAnim))
        {
            if (queued)
            {
                anim.PlayQueued(_idleAnim);
            }
            else
            {
                anim.Play(_idleAnim);
            }
            return true;
        }
        return false;
    }

    public bool PlayFallAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_fallAnim))
        {
            if (queued)
            {
                anim.PlayQueued(_fallAnim);
            }
            else
            {
                anim.Play(_fallAnim);
            }
            return true;
        }
        return false;
    }


    public bool PlayFadeInAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_fadeInAnim))
        {
            if (queued)
            {
                anim.PlayQueued(_fadeInAnim);
            }
            else
            {
                anim.Play(_fadeInAnim);
            }
            return true;
        }
        return false;
    }

    public bool PlayFadeOutAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_fadeOutAnim))
        {
            if (queued)
            {
                anim.PlayQueued(_fadeOutAnim);
            }
            else
            {
                anim.Play(_fadeOutAnim);
            }
            return true;
        }
        return false;
    }

    public bool PlayBumpDownAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_bumpDownAnim))
        {
            if (queued)
            {
                anim.PlayQueued(_bumpDownAnim);
            }
            else
            {
                anim.Play(_bumpDownAnim);
            }
            return true;
        }
        return false;
    }

    public bool PlayLandingAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_landingAnim))
        {
            if (queued)
            {
                anim.PlayQueued(_landingAnim);
            }
            else
            {
                anim.Play(_landingAnim);
            }
            return true;
        }
        return false;
    }

    public bool PlayHintAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_hintAnim))
        {
            if (queued)
            {
                anim.PlayQueued(_hintAnim);
            }
            else
            {
                anim.Play(_hintAnim);
            }
            return true;
        }
        return false;
    }

    public bool PlayLockedAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_lockedAnim))
        {
            if (queued)
            {
                anim.PlayQueued(_lockedAnim);
            }
            else
            {
                anim.Play(_lockedAnim);
            }
            return true;
        }
        return false;
    }

    public bool PlayDefeatAnimation(Animation anim, bool queued = false)
    {
        if (anim != null && !string.IsNullOrEmpty(_defeatAnim))
        {
            if (queued)
            {
                anim.PlayQueued(_defeatAnim);
            }
            else
            {
                anim.Play(_defeatAnim);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Inspector entry pairing a lookup key with a clip; Serializable so Unity stores the array
    /// inside the asset.
    /// </summary>
    [Serializable]
    public struct AnimationInfo
    {
        public string hash;
        public AnimationClip animation;
    }
}
