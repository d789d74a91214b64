using UnityEngine;

namespace Match3Engine
{
	/// <summary>
	/// Base animation controller for any object in match-3 mode
	/// </summary>
	[RequireComponent(typeof(Animation))]
	public class AnimationController : MonoBehaviour
	{
		/// <summary>
		/// Filled in Awake; RequireComponent guarantees the Animation exists.
		/// </summary>
		protected Animation animation;

		void Awake()
		{
			animation = GetComponent<Animation>();
		}

		/// <summary>
		/// Returns false and plays nothing when the clip is null; clips are played by name, so they
		/// must already be added to the Animation.
		/// </summary>
		public virtual bool Play(AnimationClip clip, bool queued = false)
		{
			if (clip != null)
			{
				if (queued) animation.PlayQueued(clip.name);
				else animation.Play(clip.name);
				return true;
			}
			return false;
		}
	}
}
