using System;
using System.Linq;
using System.Text;
using CameraKit.Core;
using CameraKit.Stubs;

namespace CameraKit.Example
{
	/// <summary>
	/// Runs every job once on a stand-in VZ-R and prints what came back.
	/// </summary>
	internal static class Program
	{
		private static void Main()
		{
			const string devicePath = @"\\?\usb#vid_0000&pid_0000#example";
			// The GUID and node 1 must match the extension unit the product asks for, since
			// KsProperty answers false on any mismatch.
			var device = StandInCamera.Attach(devicePath, new Guid("E307E649-4618-A3FF-82FC-2D8B5F216773"), 1);
			device.Reported[10] = new byte[8];
			// Selector 10 holds ASCII from byte 2 on, and GetFirmwareVersion reads up to the first
			// zero byte, so this reads as 2105.
			Encoding.ASCII.GetBytes("2105").CopyTo(device.Reported[10], 2);
			device.Reported[3] = new byte[] { 0, 0, 0, 0b1000_1001, 0b1 };
			device.Reported[8] = new byte[] { 0, 0, 0, 0b0100_0000 };

			var names = new[]
			{
				"FilterChanged", "RotateChanged", "ZoomChanged", "DeviceFilterClick", "DeviceRotateClick", "DeviceZoomInClick",
				"DeviceZoomOutClick", "DeviceFocusClick", "DeviceSnapshotClick", Core.ToolKit.NotificationCenter.ExceptionLogNotification
			};
			// Each printer lists every key of the posted table except Camera; the same printer
			// also catches ExceptionLog posts.
			foreach (var name in names)
				Core.ToolKit.NotificationCenter.SharedCenter.AddObserver(name, (sender, info) =>
					Console.WriteLine($"  notification {name}: {string.Join(", ", info.Keys.Cast<object>().Where(key => !key.Equals("Camera")).Select(key => $"{key}={info[key]}"))}"));

			var camera = IcCamera.Create(IcCameraType.Vzr, "VZ-R", devicePath);
			Console.WriteLine($"1. {camera.CamType}, {camera.Model}, {camera.ShortModel}");
			Console.WriteLine($"   capabilities: {string.Join(", ", camera.SupportCapability.Select(pair => $"{pair.Key}={pair.Value}"))}");

			Console.WriteLine($"2. SetFilter(Sepia): {camera.SetFilter(FilterType.Sepia)}");
			Console.WriteLine($"   GetFilter: {camera.GetFilter(out var filter)} {filter}");

			Console.WriteLine($"3. SetRotate(true): {camera.SetRotate(true)}");
			Console.WriteLine($"   GetRotate: {camera.GetRotate(out var isRotate)} {isRotate}, selector 3 byte 2: 0x{device.Reported[3][2]:X2}");

			Console.WriteLine($"4. SupportedFilters: {string.Join(", ", camera.SupportedFilters)}");

			camera.GetZoomLevel(out var minimum, PropertyValueType.Minimum);
			camera.GetZoomLevel(out var maximum, PropertyValueType.Maximum);
			camera.GetZoomLevel(out var delta, PropertyValueType.Delta);
			Console.WriteLine($"5. zoom range {minimum}..{maximum} step {delta}; SetZoomLevel(3): {camera.SetZoomLevel(3)}");
			Console.WriteLine($"   GetZoomLevel: {camera.GetZoomLevel(out var zoom, PropertyValueType.Current)} {zoom}");

			Console.WriteLine($"6. GetFrequency: {camera.GetFrequency(out var frequency, PropertyValueType.Current)} {frequency}; SetFrequency(Hz50): {camera.SetFrequency(PowerlineFrequency.Hz50)}");

			Console.WriteLine($"7. SetButtonLock(Zoom, true): {camera.SetButtonLock(ButtonLockMode.Zoom, true)}");
			Console.WriteLine($"   GetButtonLock(Zoom): {camera.GetButtonLock(ButtonLockMode.Zoom, out var zoomLock)} {zoomLock}; GetButtonLock(Focus): {camera.GetButtonLock(ButtonLockMode.Focus, out var focusLock)} {focusLock}");

			Console.WriteLine("8. filter button pressed on the device, UpdateSelfInfo twice:");
			// Sets bit 0 of byte 3, the press the tests expect to post DeviceFilterClick once
			// across repeated refreshes.
			device.Reported[8][3] |= 0b1;
			camera.UpdateSelfInfo();
			camera.UpdateSelfInfo();
			// Writes to selector 8 are not echoed into Reported, so the lock byte is seen only in
			// Written, and only once a refresh has written it.
			Console.WriteLine($"   lock byte received on selector 8: 0x{device.Written[8][2]:X2}");
		}
	}
}
