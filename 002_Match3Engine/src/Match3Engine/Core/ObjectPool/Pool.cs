/*
 * Recycles pool objects made by an ICreator and gives each one a memento state on its way out.
 */
using System;
using System.Collections.Generic;

namespace Match3Engine.Core.ObjectPool
{
	public class Pool : IPool
	{
		ICreator _creator;
		List<IPoolObject> _itemList;

		public Pool(ICreator creator)
		{
			_creator = creator;
			
			_itemList = new List<IPoolObject>();
		}

		#region IPool implementation
		public IPoolObject Pop(Memento.IMemento state)
		{
			IPoolObject item;

			// Reuses the oldest pushed item first; a newly created item gets its state but no
			// OnPoolExit call.
			if (0 < _itemList.Count)
			{
				item = _itemList[0];
				_itemList.RemoveAt(0);
				
				item.SetState(state);
				item.OnPoolExit();
			}
			else
			{
				item = _creator.Create();
				item.SetState(state);
			}
			
			return item;
		}
        public T Pop<T>(Memento.IMemento state) where T : IPoolObject
        {
            var item = Pop(state);
            // The cast throws InvalidCastException if the item isn't a T.
            return (T) item;
        }
		
		public void Push(IPoolObject item)
		{
			item.OnPoolEnter();
			_itemList.Add(item);
		}
		
		public void Clear()
		{
			// Only items currently held are destroyed; popped ones are untouched.
			for (int i = 0; i < _itemList.Count; i++)
			{
				_itemList[i].Destroy();
			}
			
			_itemList.Clear();
		}
		#endregion
	}
}
