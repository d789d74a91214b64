/*
 * Plays the chip's named animation clips on the Animation component inherited from
 * AnimationController. Each Play method reads one clip from the animations set and plays it by
 * name, either at once or queued. It returns false without playing when that clip is unassigned.
 * The IsPlay methods report whether a given clip from the set is currently playing on that same
 * component.
 */
using UnityEngine;

namespace Match3Engine
{
	public class ChipAnimationController : AnimationController
	{
		/// <summary>
		/// Clips are played by name, so each assigned clip must also be added to this object's
		/// Animation component.
		/// </summary>
		public ChipAnimations animations;

		/// <summary>
		/// The result tells the caller whether any animation was started.
		/// </summary>
		public virtual bool PlayAppearAnimation(bool queued = false)
		{
			if (animations.AppearAnimation)
			{
				// Unity's Play by default stops other clips on the same layer, while PlayQueued by
				// default starts the clip after the others complete.
				if (queued) animation.PlayQueued(animations.AppearAnimation.name);
				else animation.Play(animations.AppearAnimation.name);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Only plays the destroy clip; removing the chip is left to the caller.
		/// </summary>
		public virtual bool PlayDestroyAnimation(bool queued = false)
		{
			if (animations.DestroyAnimation)
			{
				if (queued) animation.PlayQueued(animations.DestroyAnimation.name);
				else animation.Play(animations.DestroyAnimation.name);
				return true;
			}
			return false;
		}

		public virtual bool PlayIdleAnimation(bool queued = false)
		{
			if (animations.IdleAnimation)
			{
				if (queued) animation.PlayQueued(animations.IdleAnimation.name);
				else animation.Play(animations.IdleAnimation.name);
				return true;
			}
			return false;
		}

		public virtual bool PlayFallAnimation(bool queued = false)
		{
			if (animations.FallAnimation)
			{
				if (queued) animation.PlayQueued(animations.FallAnimation.name);
				else animation.Play(animations.FallAnimation.name);
				return true;
			}
			return false;
		}

		public virtual bool PlayFadeInAnimation(bool queued = false)
		{
			if (animations.FadeInAnimation)
			{
				if (queued) animation.PlayQueued(animations.FadeInAnimation.name);
				else animation.Play(animations.FadeInAnimation.name);
				return true;
			}
			return false;
		}

		public virtual bool PlayFadeOutAnimation(bool queued = false)
		{
			if (animations.FadeOutAnimation)
			{
				if (queued) animation.PlayQueued(animations.FadeOutAnimation.name);
				else animation.Play(animations.FadeOutAnimation.name);
				return true;
			}
			return false;
		}

		public virtual bool PlayBumpDownAnimation(bool queued = false)
		{
			if (animations.BumpDownAnimation)
			{
				if (queued) animation.PlayQueued(animations.BumpDownAnimation.name);
				else animation.Play(animations.BumpDownAnimation.name);
				return true;
			}
			return false;
		}

		public virtual bool PlayLandingAnimation(bool queued = false)
		{
			if (animations.LandingAnimation)
			{
				if (queued) animation.PlayQueued(animations.LandingAnimation.name);
				else animation.Play(animations.LandingAnimation.name);
				return true;
			}
			return false;
		}

		public virtual bool PlayHintAnimation(bool queued = false)
		{
			if (animations.HintAnimation)
			{
				if (queued) animation.PlayQueued(animations.HintAnimation.name);
				else animation.Play(animations.HintAnimation.name);
				return true;
			}
			return false;
		}

		public virtual bool PlayLockedAnimation(bool queued = false)
		{
			if (animations.LockedAnimation)
			{
				if (queued) animation.PlayQueued(animations.LockedAnimation.name);
				else animation.Play(animations.LockedAnimation.name);
				return true;
			}
			return false;
		}

		public virtual bool PlayDefeatAnimation(bool queued = false)
		{
			if (animations.DefeatAnimation)
			{
				if (queued) animation.PlayQueued(animations.DefeatAnimation.name);
				else animation.Play(animations.DefeatAnimation.name);
				return true;
			}
			return false;
		}

		#region IsAnimation

		/// <summary>
		/// Checks by clip name on this object's own Animation component, so the bump-down clip must
		/// be assigned for the name lookup.
		/// </summary>
		public virtual bool IsPlayBumpDownAnimation(Animation anim)
		{
			return animation.IsPlaying(animations.BumpDownAnimation.name);
		}

		public virtual bool IsPlayIdleAnimation(Animation anim)
		{
			return animation.IsPlaying(animations.IdleAnimation.name);
		}

		public virtual bool IsPlayHintAnimation(Animation anim)
		{
			return animation.IsPlaying(animations.HintAnimation.name);
		}
		#endregion
	}
}
