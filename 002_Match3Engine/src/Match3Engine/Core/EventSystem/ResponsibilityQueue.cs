using System.Collections.Generic;

namespace Match3Engine.Core.EventSystem
{
	/// <summary>
	/// Queue event to process.
	/// </summary>
	public class ResponsibilityQueue
	{
		protected List<ResponsibilityHandler> _handlers;

		public ResponsibilityQueue()
		{
			_handlers = new List<ResponsibilityHandler>();
		}

		/// <summary>
		/// Links the current tail to the new handler so the chain follows list order.
		/// </summary>
		public void Add(ResponsibilityHandler handler)
		{
			if (0 < _handlers.Count)
			{
				_handlers[_handlers.Count - 1].Next = handler;
			}

			_handlers.Add(handler);
		}

		/// <summary>
		/// The new head points at the old head, so the existing chain stays intact behind it.
		/// </summary>
		public void InsertToStart(ResponsibilityHandler handler)
		{
			if (_handlers.Count == 0)
			{
				_handlers.Add(handler);
			}
			else
			{
				handler.Next = _handlers[0];
				_handlers.Insert(0,handler);
			}
		}

		public void Remove(ResponsibilityHandler handler)
		{
			// Relinks every handler that pointed at the removed one to its successor, so the chain
			// skips over it.
			for (int i = 0; i < _handlers.Count; i++) 
			{
				if (_handlers [i].Next == handler) {
					_handlers [i].Next = handler.Next;
				}
			}
			_handlers.Remove (handler);
		}

		/// <summary>
		/// Starts at the first handler; an empty queue throws.
		/// </summary>
		public void Handle()
		{
			_handlers[0].Handle();
		}
	}
}
