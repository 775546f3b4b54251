/*
 * Camera variant that keeps all inherited extension-unit behaviour and changes only the reported
 * type and model strings. Its constructor clears the capability table filled by the base
 * constructor, then rebuilds it with the same entries.
 */
namespace CameraKit.Core.CameraUvc.Products
{
	internal class IcCameraVzrUltra : IcCameraVzr
	{
		internal IcCameraVzrUltra(string deviceName, string devicePath)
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

		public override IcCameraType CamType => IcCameraType.VzrUltra;
		public override string Model => "DORMETRO VZ-R Ultra (Usb-C)";
		public override string ShortModel => "VZ-R Ultra (Usb-C)";
	}
}
