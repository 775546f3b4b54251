// Stand-in for the camera and for DirectShow's kernel-streaming property call (IKsControl.KsProperty),
// which these machines lack. It answers only the extension unit it was attached with.
using System;
using System.Collections.Generic;

namespace CameraKit.Stubs
{
	/// <summary>
	/// A UVC camera with one extension unit; whoever attaches it puts in what each selector reports.
	/// </summary>
	public class StandInCamera
	{
		private const int LockSelector = 8;

		private static readonly Dictionary<string, StandInCamera> Attached = new Dictionary<string, StandInCamera>();

		private readonly Guid ExtensionGuid;
		private readonly int NodeId;
		public Dictionary<int, byte[]> Reported { get; } = new Dictionary<int, byte[]>();
		public Dictionary<int, byte[]> Written { get; } = new Dictionary<int, byte[]>();

		private StandInCamera(Guid extensionGuid, int nodeId)
		{
			ExtensionGuid = extensionGuid;
			NodeId = nodeId;
		}

		public static StandInCamera Attach(string devicePath, Guid extensionGuid, int nodeId)
		{
			var camera = new StandInCamera(extensionGuid, nodeId);
			lock (Attached)
				Attached[devicePath] = camera;
			return camera;
		}

		/// <summary>
		/// Gets or sets one control of the extension unit; false when no such camera or control answers.
		/// </summary>
		public static bool KsProperty(string devicePath, Guid set, int nodeId, int selector, bool isGet, byte[] data)
		{
			StandInCamera camera;
			lock (Attached)
			{
				if (!Attached.TryGetValue(devicePath, out camera) || camera.ExtensionGuid != set || camera.NodeId != nodeId)
					return false;
			}

			lock (camera)
			{
				if (isGet)
				{
					if (!camera.Reported.TryGetValue(selector, out var reported))
						return false;
					Array.Copy(reported, data, Math.Min(reported.Length, data.Length));
					return true;
				}

				camera.Written[selector] = (byte[])data.Clone();
				if (selector != LockSelector)
				{
					if (!camera.Reported.ContainsKey(selector))
						camera.Reported[selector] = new byte[data.Length];
					camera.Reported[selector][2] = data[2];
				}
				return true;
			}
		}
	}
}
