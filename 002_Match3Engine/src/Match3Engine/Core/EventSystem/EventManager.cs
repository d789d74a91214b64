using System;
using System.Collections.Generic;

namespace Match3Engine.Core.EventSystem
{
    /// <summary>
    /// Static class to send events across the game
    /// </summary>
    /// <example>
    /// if you want to proccess some events
    /// inherit it from IEventHandler and call in constructor EventManager.AddHandler(this)
    /// after that you can use EventManager.Notify(handler=>handler.MyMethodName())
    /// </example>
    /// <remarks>uses Local singleton inside</remarks>
    public class EventManager
    {
        // Instance of singleton
        private static EventManager _instance;
        // List of subscribers
        private readonly List<IEventHandler> _handleList;

        /// <summary>
        /// Instance creator for singleton
        /// </summary>
        private EventManager()
        {
            _handleList = new List<IEventHandler>();
        }

        /// <summary>
        /// Create instance
        /// </summary>
        private static EventManager Instance
        {
            // Created on first use and kept for the whole run; nothing ever clears it.
            get { return _instance ?? (_instance = new EventManager()); }
        }

        #region Public functions

        /// <summary>
        /// Add handler to notify list
        /// </summary>
        /// <param name="handler"></param>
        public static void AddHandler(IEventHandler handler)
        {
            Instance.Add(handler);
        }

        /// <summary>
        /// Add handlers to notify list
        /// </summary>
        /// <param name="handlers"></param>
        public static void AddHandlers<T>(IEnumerable<T> handlers) where T : IEventHandler
        {
            Instance.Add(handlers);
        }

        /// <summary>
        /// Remove handler from notify list
        /// </summary>
        /// <param name="handler"></param>
        public static void RemoveHandler(IEventHandler handler)
        {
            Instance.Remove(handler);
        }

        /// <summary>
        /// Remove handlers from notify list
        /// </summary>
        /// <param name="handlers"></param>
        public static void RemoveHandlers<T>(IEnumerable<T> handlers) where T : IEventHandler
        {
            Instance.Remove(handlers);
        }

        /// <summary>
        /// Send event to all handlers with type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="handleAction"></param>
        public static void Notify<T>(Action<T> handleAction) where T : IEventHandler
        {
            Instance.HandleListeners(handleAction);
        }

        /// <summary>
        /// Send event to first handler with type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="handleAction"></param>
        public static void NotifyFirst<T>(Action<T> handleAction) where T : IEventHandler
        {
            Instance.HandleFirstListener(handleAction);
        }

        /// <summary>
        /// Send event to last handler with type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="handleAction"></param>
        public static void NotifyLast<T>(Action<T> handleAction) where T : IEventHandler
        {
            Instance.HandleLastListener(handleAction);
        }

        /// <summary>
        /// Send event to handlers by a condition handler method with type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="condition"></param>
        /// <param name="action"></param>
        /// <param name="desc">priority desc order</param>
        public static void NotifyResponsibilityQueue<T>(Func<T, bool> condition, Action<T> action, bool desc = false) where T : IEventHandler
        {
            // false walks handlers in registration order; true walks them newest first.
            if (!desc)
                Instance.HandleResponsibilityQueueASC(condition, action);
            else
            {
                Instance.HandleResponsibilityQueueDESC(condition, action);
            }
        }

        #endregion


        #region Main methods
        private void Add(IEventHandler listener)
        {
            // The list holds strong references, so a handler stays notified and alive until
            // RemoveHandler is called.
            if (!_handleList.Contains(listener))
            {
                _handleList.Add(listener);
            }
            else
            {
                string listenerTYpe = listener.GetType().ToString();
                // Registering the same handler twice is a hard error, not a silent no-op.
                throw new Exception(string.Format("Handler {0} already exist!", listenerTYpe));
            }
        }

        /// <summary>
        /// Stops at the first duplicate; handlers added before it stay registered.
        /// </summary>
        private void Add<T>(IEnumerable<T> listeners) where T : IEventHandler
        {
            foreach (T listener in listeners)
            {
                Add(listener);
            }
        }

        private void Remove(IEventHandler listener)
        {
            // Removing a handler that was never added is ignored.
            _handleList.Remove(listener);
        }

        private void Remove<T>(IEnumerable<T> listeners) where T : IEventHandler
        {
            foreach (T listener in listeners)
            {
                Remove(listener);
            }
        }

        /// <summary>
        /// Calls every handler assignable to T, in registration order. Count is reread each pass,
        /// so handlers added during dispatch are reached in the same pass. Removing one during
        /// dispatch shifts the rest down and skips the next one.
        /// </summary>
        private void HandleListeners<T>(Action<T> method)where T : IEventHandler
        {
            for (int i = 0; i < _handleList.Count; i++)
            {
                if (_handleList[i] is T)
                {
                    method((T)_handleList[i]);
                }
            }
        }

        /// <summary>
        /// Only the earliest registered handler of type T is called; nothing happens if none match.
        /// </summary>
        private void HandleFirstListener<T>(Action<T> method) where T : IEventHandler
        {
            for (int i = 0; i < _handleList.Count; i++)
            {
                if (_handleList[i] is T)
                {
                    method((T)_handleList[i]);
                    return;
                }
            }
        }

        /// <summary>
        /// Walks backwards, so the most recently registered handler of type T gets the event.
        /// </summary>
        private void HandleLastListener<T>(Action<T> method) where T : IEventHandler
        {
            for (int i = _handleList.Count - 1; i >= 0; i--)
            {
                if (_handleList[i] is T)
                {
                    method((T)_handleList[i]);
                    return;
                }
            }
        }

        /// <summary>
        /// Wraps each matching handler with its condition and action, in registration order, then
        /// runs the queue once.
        /// </summary>
        private void HandleResponsibilityQueueASC<T>(Func<T, bool> condition, Action<T> action) where T : IEventHandler
        {
            var queue = new ResponsibilityQueue();

            for (int i = 0; i < _handleList.Count; i++)
            {
                var i1 = i;

                if (_handleList[i] is T)
                {
                    // handler is a fresh local each pass, so every closure keeps its own handler.
                    var handler = (T)_handleList[i1];
                    var hideQueueIteration = 
                        new ResponsibilityHandler(() => condition(handler),
                                                    () => action(handler));

                    queue.Add(hideQueueIteration);
                }
            }
            queue.Handle();
        }
        /// <summary>
        /// Same as the ascending version, but each wrapper goes to the front of the queue. The
        /// queue therefore ends up in reverse registration order.
        /// </summary>
        private void HandleResponsibilityQueueDESC<T>(Func<T, bool> condition, Action<T> action) where T : IEventHandler
        {
            var queue = new ResponsibilityQueue();

            for (int i = 0; i < _handleList.Count; i++)
            {
                var i1 = i;

                if (_handleList[i] is T)
                {
                    var handler = (T)_handleList[i1];
                    var hideQueueIteration =
                        new ResponsibilityHandler(() => condition(handler),
                        () => action(handler));

                    queue.InsertToStart(hideQueueIteration);
                }
            }
            queue.Handle();
        }
        #endregion
    }
}
