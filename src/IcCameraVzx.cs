/*
 * Camera variant that inherits all extension-unit behaviour. Its Vzx type is in
 * CustomGetButtonStatus's capture-key list, so DeviceSnapshotClick can fire for it. The
 * constructor rebuilds the same capability table.
 */
namespace CameraKit.Core.CameraUvc.Products
{
	internal class IcCameraVzx : IcCameraVzr
	{
		public IcCameraVzx(string deviceName, string devicePath)
			: base(deviceName, devicePath)
		{
			SupportCapability.Clear();
			EnableUvcCapability();
			Enable3ACapability();

			SupportCapability[Capability.AutoFocusMode] = true;
			SupportCapability[Capability.Light] = true;
			SupportCapability[Capability.Filter] = true;
			SupportCapability[Capability.Rotate] = true;
			SupportCapability[Capability.Zoom] = true;
			SupportCapability[Capability.PowerlineFrequency] = false;
		}

		public override IcCameraType CamType => IcCameraType.Vzx;
		public override string Model => "DORMETRO VZ-X Usb Camera";
		public override string ShortModel => "VZ-X";
	}
}
