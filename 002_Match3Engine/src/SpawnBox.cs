/*
 * Animation-event hooks: one raises OnComplete, one destroys the object when DestroyEnabled is
 * set, and a Speed of -1 plays the animation reversed.
 */
using System;
using UnityEngine;

public class SpawnBox : MonoBehaviour
{
	public event Action OnComplete;

	[HideInInspector]
	public bool DestroyEnabled = false;

    public void OnCompleteAnimationEvent()
    {
		EventHelper.SafeCall(OnComplete);
    }

	public void OnDestroyAnimationEvent()
	{
		if (DestroyEnabled)
		{
			Destroy(gameObject);
		}
	}

	public void PlayAnimReversed(bool val)
	{
		GetComponent<Animator>().SetFloat("Speed", val ? -1 : 1);
	}
}
