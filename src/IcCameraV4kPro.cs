using System;
using System.Text;

namespace CameraKit.Core.CameraUvc.Products
{
	/// <summary>
	/// Base of the cameras driven through one UVC extension unit; the product sets the unit's
	/// GUID, node id and helper.
	/// </summary>
	internal abstract class IcCameraV4kPro : IcCamera
	{
		protected Guid UvcExtensionGuid;
		protected int NodeId;
		private protected ToolKit.UvcExtensionHelper UvcHelper;
		private protected readonly ToolKit.DsDispatcher DsDispatcher = new ToolKit.DsDispatcher();

		protected IcCameraV4kPro(string deviceName, string devicePath)
			: base(deviceName, devicePath)
		{
		}

		// UVCExt-10
		protected CommandReturnValue GetFirmwareVersion(out string value)
		{
			var command = UvcHelper.GetDefaultCommand(ToolKit.UvcExVer.V1);
			if (!UvcHelper.CallUvcExt(10, ToolKit.UvcExMode.GetMode, command))
			{
				value = string.Empty;
				return CommandReturnValue.Failed;
			}

			var end = Array.IndexOf(command, (byte)0, 2);
			value = Encoding.ASCII.GetString(command, 2, (end < 0 ? command.Length : end) - 2);
			return CommandReturnValue.Succeeded;
		}
	}
}
