/*
 * Keeps a stack of reusable components cloned from one template: Pop hands out a stored object and
 * instantiates a new clone only when the stack is empty, while Push returns an object for later
 * reuse.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ObjectsPool<T> where T : Component
{
	#region Fields
	private T _template;
    private Transform _root;
	private Stack<T> _pool = new Stack<T>(); 
	#endregion

	#region Constructors
	public ObjectsPool(T baseObject)
	{
		_template = baseObject;
	}

    public ObjectsPool(T baseObject,Transform rootTransform)
    {
        _root = rootTransform;
        _template = baseObject;
    }
	#endregion

	#region Logic
	public T Pop()
	{
		if (_pool.Count == 0) {
			AddObjectToPool();
		}
		return _pool.Pop();
	}

	public void Push(T obj)
	{
		_pool.Push(obj);
	}

	private void AddObjectToPool()
	{
		T newObject = UnityEngine.Object.Instantiate(_template) as T;
		// worldPositionStays is false, so the clone keeps its template's local position, rotation
		// and scale relative to the root.
		if (_root)
			newObject.transform.SetParent(_root, false);
		_pool.Push(newObject);
	}
	#endregion
} 
