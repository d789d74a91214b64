/*
 * Two animator state behaviours that, on entering a state, schedule a scene sound on the
 * AudioManager singleton to play after timeDelay. One picks a random clip name from a list and the
 * other uses a fixed name; an empty name plays nothing.
 */
using UnityEngine;

public class AnimationRandomSoundBehaviour : StateMachineBehaviour
{
	public string audioContainerName;

	public string[] audioClips;

	public float timeDelay;

	public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		if (audioClips.Length < 1)
		{
			return;
		}
		// The int overload of Random.Range excludes its upper bound, so any index from 0 to
		// Length-1 can be chosen.
		string text = audioClips[Random.Range(0, audioClips.Length)];
		if (!string.IsNullOrEmpty(text))
		{
			InvokeHelper.Invoke(MonoSingleton<AudioManager>.Instance.PlaySceneSound, audioContainerName, text, timeDelay);
		}
	}
}
public class AnimationSoundBehaviour : StateMachineBehaviour
{
	public string audioContainerName;

	public string audioClipName;

	public float timeDelay;

	public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
	{
		base.OnStateEnter(animator, stateInfo, layerIndex);
		if (!string.IsNullOrEmpty(audioClipName))
		{
			InvokeHelper.Invoke(MonoSingleton<AudioManager>.Instance.PlaySceneSound, audioContainerName, audioClipName, timeDelay);
		}
	}
}
