using System;
using CameraKit.Stubs;

namespace CameraKit.Core.ToolKit
{
	/// <summary>
	/// Versions of the extension unit's command layout.
	/// </summary>
	internal enum UvcExVer
	{
		V1
	}

	/// <summary>
	/// Direction of an extension unit call.
	/// </summary>
	internal enum UvcExMode
	{
		GetMode,
		SetMode
	}

	/// <summary>
	/// Gets and sets the controls of one UVC extension unit of the device at a path.
	/// </summary>
	internal class UvcExtensionHelper
	{
		private const int CommandLength = 8;

		private readonly Guid ExtensionGuid;
		private readonly int NodeId;
		private readonly DsDispatcher Dispatcher;
		private readonly string DevicePath;

		public UvcExtensionHelper(Guid extensionGuid, int nodeId, DsDispatcher dispatcher, string devicePath)
		{
			ExtensionGuid = extensionGuid;
			NodeId = nodeId;
			Dispatcher = dispatcher;
			DevicePath = devicePath;
		}

		public byte[] GetDefaultCommand(UvcExVer version)
		{
			return new byte[CommandLength];
		}

		/// <summary>
		/// Fills <paramref name="command"/> on a get; false when the device is missing or refuses.
		/// </summary>
		public bool CallUvcExt(int selector, UvcExMode mode, byte[] command)
		{
			return Dispatcher.Invoke(() => StandInCamera.KsProperty(DevicePath, ExtensionGuid, NodeId, selector, mode == UvcExMode.GetMode, command));
		}
	}
}
