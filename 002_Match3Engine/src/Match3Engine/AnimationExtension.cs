using UnityEngine;

namespace Match3Engine
{
	public static class AnimationExtension
	{
		/// <summary>
		/// Plays the clip of that name (after the current one when queued) at the speed; returns
		/// how long it plays, 0 when there is no such clip.
		/// </summary>
		public static float PlayAnimation(this Animation anim, string name, bool queued = false, float speed = 1f)
		{
			if (!anim || string.IsNullOrEmpty(name))
				return 0f;
			AnimationState state = anim[name];
			if (state == null)
				return 0f;
			state.speed = speed;
			if (queued)
				anim.PlayQueued(name);
			else
				anim.Play(name);
			return speed != 0f ? state.length / Mathf.Abs(speed) : 0f;
		}

		/// <summary>
		/// The name of the clip playing now, or null.
		/// </summary>
		public static string GetPlayingAnimation(this Animation anim)
		{
			return Utils.GetCurrAnimationName(anim);
		}
	}
}
