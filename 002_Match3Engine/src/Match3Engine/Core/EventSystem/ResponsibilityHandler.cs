using System;

namespace Match3Engine.Core.EventSystem
{
	public class ResponsibilityHandler
	{
		/// <summary>
		/// The condition that is used to determine if the 
		/// request should be handled by this responsibility
		/// handler. This condition function should return true
		/// if the current responsibility handler is able to 
		/// handle the condition.
		/// </summary>
		protected Func<bool> condition;

		/// <summary>
		/// The action to take if the condition is true
		/// </summary>
		protected Action action;

		/// <summary>
		/// The Chain of Responsibility's "next" 
		/// If the condition fails, we will attempt to 
		/// move to the next object
		/// </summary>
		protected ResponsibilityHandler next;

		public ResponsibilityHandler(Func<bool> condition, Action action) : this(condition, action, null)
		{

		}

		public ResponsibilityHandler(Func<bool> condition, Action action, ResponsibilityHandler next)
		{
			this.condition = condition;
			this.action = action;
			this.next = next;
		}

		public ResponsibilityHandler Next
		{
			get
			{
				return next;
			}
			set
			{
				next = value;
			}
		}

		/// <summary>
		/// Only one handler acts: the first whose condition holds and that has an action. A handler
		/// with a null condition or action always passes on.
		/// </summary>
		public void Handle()
		{
			// If the request should be handled by this ResponsibilityHandler
			if (condition != null && condition() && action != null)
				action();

			// Otherwise, move on to the next guy in the chain
			else if (next != null)
				next.Handle();
		}
	}
}
