/*
 * Base skin switch: it activates or deactivates the object, inverted when revert is set, then
 * calls the overridable OnComplete hook.
 */
using UnityEngine;

public class BuildingSkinComponent : MonoBehaviour
{
	public bool revert;
	public virtual void ForceSetSkin(bool value)
	{
		if (revert) value = !value;
		gameObject.SetActive(value);
		OnComplete();
	}

	public virtual void SetSkin(bool value)
	{
		if (revert) value = !value;
		gameObject.SetActive(value);
		OnComplete();
	}

	public virtual void OnComplete() { }
}
