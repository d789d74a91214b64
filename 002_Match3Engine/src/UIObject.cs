using UnityEngine;

public class UIObject<T> : MonoBehaviour, IPoolableObject
{
	private T _origin;

	public T Origin { 
		get
		{
			return _origin;
		}
		
		set 
		{
			_origin = value;
			// Every assignment, including of the same value, triggers OnOriginSet.
			OnOriginSet();
		}
	}

	public void InitPool()
	{
		
	}
	
	/// <summary>
	/// Clears the origin without calling OnOriginSet.
	/// </summary>
	public void Reset()
	{
		_origin = default(T);
	}

	/// <summary>
	/// Called when Origin has been set.
	/// </summary>
	protected virtual void OnOriginSet()
	{
	}
}
