/*
 * Wraps a particle effect object: it caches its Transform, reports its own destruction once
 * through OnRemoveParticle, and can stop every ParticleSystem under it.
 */
using System;
using UnityEngine;

public class BaseParticle : MonoBehaviour
{
	public event Action <BaseParticle> OnRemoveParticle;
	public string ParticleName;
	
	Transform _transform;

	protected virtual void Awake()
	{
		_transform = transform;
	}

	protected virtual void OnDestroy()
	{
		if(OnRemoveParticle != null)
		{
			OnRemoveParticle(this);
			// Clearing the event releases the subscribers' delegates once they have been told.
			OnRemoveParticle = null;
		}
	}

	public Vector3 GetPosition()
	{
		// Until Awake has cached the transform, the getters return Vector3.zero.
		return _transform == null ? Vector3.zero: _transform.position;
	}

	public Vector3 GetRotation()
	{
		if(_transform == null)
		{
			return Vector3.zero;
		}

		Vector3 rot = new Vector3(_transform.rotation.x, _transform.rotation.y, _transform.rotation.z);
		return rot;
	}

	public void SetPosition(Vector3 pos)
	{
		_transform.position = pos;
	}

	public void SetRotation(Vector3 rot)
	{
		_transform.rotation = new Quaternion(rot.x, rot.y, rot.z, 0);
	}

	public void ForceStopEmit()
	{
		ParticleSystem[] systems = GetComponentsInChildren <ParticleSystem>();

		foreach (var system in systems)
		{
			system.Stop();
		}
	}
}
