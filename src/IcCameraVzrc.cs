/*
 * Camera variant whose only differences from its base are the reported type and model strings. The
 * constructor clears the inherited capability table and sets the same UVC, 3A and explicit entries
 * again.
 */
namespace CameraKit.Core.CameraUvc.Products
{
	internal class IcCameraVzrc : IcCameraVzr
	{
		public IcCameraVzrc(string deviceName, string devicePath)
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

		public override IcCameraType CamType => IcCameraType.Vzrc;
		public override string Model => "DORMETRO VZ-R (Usb-C)";
		public override string ShortModel => "VZ-R (Usb-C)";
	}
}
