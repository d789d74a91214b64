/*
 * Keeps one lazily created registry of event handlers and delivers notifications to the handlers
 * that implement a given interface. The static methods forward to the private instance. Adding a
 * handler that is already present does nothing, so registering twice still gives one call per
 * Notify. Notify passes a delegate that each matching handler receives, in registration order.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Core
{
	public class EventManager
	{
		private static EventManager m_Instance;

		private List<IEventHandler> m_HandleList;

		private EventManager()
		{
			m_HandleList = new List<IEventHandler>();
		}

		private static EventManager Instance
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = new EventManager();
				}

				return m_Instance;
			}
		}


		public static void AddHandler(IEventHandler handler)
		{
			Instance.Add(handler);
		}


		public static void AddHandlers<T>(IEnumerable<T> handlers) where T : IEventHandler
		{
			Instance.Add(handlers);
		}


		public static void RemoveHandler(IEventHandler handler)
		{
			Instance.Remove(handler);
		}


		public static void RemoveHandlers<T>(IEnumerable<T> handlers) where T : IEventHandler
		{
			Instance.Remove(handlers);
		}


		public static void Notify<T>(Action<T> handleAction) where T : IEventHandler
		{
			Instance.HandleListeners(handleAction);
		}

		private void Add(IEventHandler listener)
		{
			// The Contains check keeps each handler in the list at most once.
			if (!m_HandleList.Contains(listener))
				m_HandleList.Add(listener);
		}


		private void Add<T>(IEnumerable<T> listeners) where T : IEventHandler
		{
			foreach (var item in listeners)
			{
				Add(item);
			}
		}


		private void Remove(IEventHandler listener)
		{
			// Removing a handler that is not in the list does nothing.
			m_HandleList.Remove(listener);
		}


		private void Remove<T>(IEnumerable<T> listeners) where T : IEventHandler
		{
			foreach (var item in listeners)
			{
				Remove(item);
			}
		}


		/// <summary>
		/// Only handlers implementing T are called; the loop runs over a copy, so a handler
		/// may remove itself during the loop without the next one being skipped.
		/// </summary>
		private void HandleListeners<T>(Action<T> method) where T : IEventHandler
		{
			var t = typeof(T);
			var handlers = m_HandleList.ToArray();
			for (int i = 0; i < handlers.Length; i++)
			{
				// The Contains recheck skips a handler that an earlier handler removed during this
				// same loop, even though it is still in the copy.
				if (handlers[i] is T && m_HandleList.Contains(handlers[i]))
				{
					method((T)handlers[i]);
				}
			}
		}
	}
}
