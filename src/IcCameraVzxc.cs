/*
 * Derives from the Vzx class and reports the Vzxc type, which is also in the capture-key list, so
 * snapshot clicks are detected. The constructor clears the capability table and sets the same
 * entries again.
 */
namespace CameraKit.Core.CameraUvc.Products
{
	internal class IcCameraVzxc : IcCameraVzx
	{
		public IcCameraVzxc(string deviceName, string devicePath)
			:base(deviceName, devicePath)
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

		public override IcCameraType CamType => IcCameraType.Vzxc;
		public override string Model => "DORMETRO VZ-X (Usb-C)";
		public override string ShortModel => "VZ-X (Usb-C)";
	}
}
