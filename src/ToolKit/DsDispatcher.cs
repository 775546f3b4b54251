using System;

namespace CameraKit.Core.ToolKit
{
	/// <summary>
	/// Runs the device calls one at a time, on the calling thread.
	/// </summary>
	internal class DsDispatcher
	{
		private readonly object SyncRoot = new object();

		public T Invoke<T>(Func<T> call)
		{
			lock (SyncRoot)
				return call();
		}
	}
}
