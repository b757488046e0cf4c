/*
 * Holds a delegate list for each EventType. Add appends to that list and Set replaces it. Run
 * calls a snapshot of the list. Clone copies each list, so later changes to the copy stay separate
 * from the original.
 */
using System;
using System.Collections.Generic;
using TJ.DevKit;

namespace VELMENEX.DevKit
{
	/// <summary>
	/// Callbacks by event, run in the order they were added.
	/// </summary>
	public class CallbackInfo
	{
		private Dictionary<EventType, List<Delegate>> callbacks = new Dictionary<EventType, List<Delegate>>();

		/// <summary>
		/// Creates the list on first lookup, so running an event that nobody registered stores an
		/// empty list and calls nothing.
		/// </summary>
		private List<Delegate> Get(EventType type)
		{
			if (!callbacks.ContainsKey(type))
			{
				callbacks[type] = new List<Delegate>();
			}
			return callbacks[type];
		}

		public void Add(EventType type, Action action)
		{
			Get(type).Add(action);
		}

		public void Add<T>(EventType type, Action<T> action)
		{
			Get(type).Add(action);
		}

		/// <summary>
		/// Replaces the event's callbacks with this one.
		/// </summary>
		public void Set(EventType type, Action action)
		{
			callbacks[type] = new List<Delegate> { action };
		}

		public void Run(EventType type)
		{
			foreach (var d in Get(type).ToArray())
			{
				(d as Action)?.Invoke();
			}
		}

		public void Run<T>(EventType type, T value)
		{
			foreach (var d in Get(type).ToArray())
			{
				// Run<int> passes the value to an Action<int>, calls a plain Action without it,
				// and skips any delegate of another type.
				if (d is Action<T>)
				{
					((Action<T>)d)(value);
				}
				else
				{
					(d as Action)?.Invoke();
				}
			}
		}

		public CallbackInfo Clone()
		{
			var copy = new CallbackInfo();
			foreach (var item in callbacks)
			{
				copy.callbacks[item.Key] = new List<Delegate>(item.Value);
			}
			return copy;
		}
	}
}
