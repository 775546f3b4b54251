using System;
using System.Text;
using CameraKit.Core;
using CameraKit.Stubs;
using Xunit;

namespace CameraKit.Core.Tests
{
	/// <summary>
	/// Runs the jobs as a caller does, on a stand-in camera.
	/// </summary>
	public class CameraTests
	{
		private static StandInCamera Attach(string devicePath, string firmware)
		{
			var device = StandInCamera.Attach(devicePath, new Guid("E307E649-4618-A3FF-82FC-2D8B5F216773"), 1);
			device.Reported[10] = new byte[8];
			Encoding.ASCII.GetBytes(firmware).CopyTo(device.Reported[10], 2);
			return device;
		}

		[Fact]
		public void CreateOpensEachProduct()
		{
			Attach("open", "2105");
			var camera = IcCamera.Create(IcCameraType.Vzx, "VZ-X", "open");

			Assert.Equal(IcCameraType.Vzx, camera.CamType);
			Assert.Equal("VZ-X", camera.ShortModel);
			Assert.True(camera.SupportCapability[Capability.Zoom]);
			Assert.False(camera.SupportCapability[Capability.PowerlineFrequency]);
			Assert.Null(IcCamera.Create(IcCameraType.VzxReceiver, "receiver", "open"));
		}
	}
}
