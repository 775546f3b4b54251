/*
 * Keeps handlers for each notification name in one shared dictionary and calls them synchronously
 * when that name is posted; exception logs are posted through the same path.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CameraKit.Core.ToolKit
{
	/// <summary>
	/// Hands each posted notification, on the posting thread, to every handler added for its name.
	/// </summary>
	public class NotificationCenter
	{
		public const string ExceptionLogNotification = "ExceptionLog";

		public static NotificationCenter SharedCenter { get; } = new NotificationCenter();

		private readonly Dictionary<string, List<Action<object, Hashtable>>> Observers = new Dictionary<string, List<Action<object, Hashtable>>>();

		public void AddObserver(string name, Action<object, Hashtable> handler)
		{
			lock (Observers)
			{
				if (!Observers.TryGetValue(name, out var handlers))
					Observers[name] = handlers = new List<Action<object, Hashtable>>();
				handlers.Add(handler);
			}
		}

		public void PostNotification(string name, object sender, Hashtable userInfo)
		{
			Action<object, Hashtable>[] handlers;
			lock (Observers)
			{
				if (!Observers.TryGetValue(name, out var list))
					return;
				// Copies the handlers under the lock and calls them outside it, so a handler may
				// add observers without deadlock; a name with no handlers returns quietly.
				handlers = list.ToArray();
			}

			// An exception from a handler propagates to the poster and skips the handlers after
			// it.
			foreach (var handler in handlers)
				handler(sender, userInfo);
		}

		public void PostExceptionLog(Exception exception, string method)
		{
			var notification = new Hashtable
			{
				{"Exception", exception},
				{"Method", method}
			};
			PostNotification(ExceptionLogNotification, this, notification);
		}
	}
}
