using System;
using System.Collections.Generic;
using System.Text;
using CameraKit.Core.ToolKit;
using CameraKit.Stubs;
using Xunit;

namespace CameraKit.Core.Tests
{
	/// <summary>
	/// Runs the jobs as a caller does, on a stand-in camera, and checks the bytes it received.
	/// </summary>
	public class CameraTests
	{
		/// <summary>
		/// The order matters: the full refresh test expects these names posted in exactly this
		/// order.
		/// </summary>
		private static readonly string[] Names =
		{
			"FilterChanged", "RotateChanged", "ZoomChanged", "DeviceFilterClick", "DeviceRotateClick", "DeviceZoomInClick",
			"DeviceZoomOutClick", "DeviceSnapshotClick", "DeviceFocusClick"
		};

		/// <summary>
		/// Attaches a stand-in whose selector 3 reads zero under its own path and opens it; a null
		/// firmware leaves selector 10 unreadable.
		/// </summary>
		private static (StandInCamera, IcCamera) Open(string devicePath, string firmware = "2105", IcCameraType type = IcCameraType.Vzr)
		{
			var device = StandInCamera.Attach(devicePath, new Guid("E307E649-4618-A3FF-82FC-2D8B5F216773"), 1);
			device.Reported[3] = new byte[8];
			if (firmware != null)
			{
				device.Reported[10] = new byte[8];
				Encoding.ASCII.GetBytes(firmware).CopyTo(device.Reported[10], 2);
			}
			return (device, IcCamera.Create(type, "camera", devicePath));
		}

		private static List<string> Observe(IcCamera camera)
		{
			var posted = new List<string>();
			foreach (var name in Names)
				NotificationCenter.SharedCenter.AddObserver(name, (sender, info) =>
				{
					// Observers from earlier tests stay on the shared center, so only posts from
					// this camera count.
					if (sender == camera)
						posted.Add(name);
				});
			return posted;
		}

		#region Jobs
		[Fact]
		public void CreateOpensEachProduct()
		{
			// Each pass reattaches under open, and each listed type must come back as itself.
			foreach (var type in new[] { IcCameraType.Vzr, IcCameraType.VzrUltra, IcCameraType.Vzrc, IcCameraType.Vzx, IcCameraType.Vzxc })
				Assert.Equal(type, Open("open", type: type).Item2.CamType);

			var (_, camera) = Open("open", type: IcCameraType.Vzxc);
			Assert.Equal(("DORMETRO VZ-X (Usb-C)", "VZ-X (Usb-C)"), (camera.Model, camera.ShortModel));
			foreach (var capability in new[] { Capability.AutoFocusMode, Capability.Light, Capability.Filter, Capability.Rotate, Capability.Zoom })
				Assert.True(camera.SupportCapability[capability]);
			Assert.False(camera.SupportCapability[Capability.PowerlineFrequency]);
			Assert.Null(IcCamera.Create(IcCameraType.VzxReceiver, "receiver", "open"));
		}

		[Fact]
		public void SetFilterWritesSelector3AndPostsFilterChanged()
		{
			var (device, camera) = Open("filter");
			var posted = Observe(camera);

			Assert.Equal(CommandReturnValue.Succeeded, camera.SetFilter(FilterType.Sepia));
			// Sepia reaches byte 2 of selector 3 as 9 on firmware 2105.
			Assert.Equal(9, device.Written[3][2]);
			Assert.Equal(CommandReturnValue.Succeeded, camera.GetFilter(out var filter));
			Assert.Equal(FilterType.Sepia, filter);
			Assert.Equal(new[] { "FilterChanged" }, posted);
		}

		[Fact]
		public void SetRotateWritesSelector3AndPostsRotateChanged()
		{
			var (device, camera) = Open("rotate");
			var posted = Observe(camera);

			Assert.Equal(CommandReturnValue.Succeeded, camera.SetRotate(true));
			// Rotation on firmware 2105 is bit 6 of that byte, 0x40.
			Assert.Equal(0x40, device.Written[3][2]);
			Assert.Equal(CommandReturnValue.Succeeded, camera.GetRotate(out var isRotate));
			Assert.True(isRotate);
			Assert.Equal(new[] { "RotateChanged" }, posted);
		}

		[Fact]
		public void SupportedFiltersAreFixedBefore2000AndFlaggedFrom2000()
		{
			Assert.Equal(new[] { FilterType.None, FilterType.Invert, FilterType.YellowOnBlack, FilterType.BlackWhite, FilterType.InvertedBlackWhite, FilterType.Sepia },
				Open("filters-old", "1999").Item2.SupportedFilters);

			var (device, camera) = Open("filters-new", "2000");
			// From firmware 2000 on, the list follows flag bits reported on selector 3 rather than
			// the fixed six.
			device.Reported[3] = new byte[] { 0, 0, 0, 0b1000_0101, 0b1 };
			Assert.Equal(new[] { FilterType.None, FilterType.BlackWhite, FilterType.RedOnBlack, FilterType.GrayScale, FilterType.Sepia }, camera.SupportedFilters);
		}

		[Fact]
		public void ZoomHasFixedRangeAndWritesSelector9()
		{
			var (device, camera) = Open("zoom");
			var posted = Observe(camera);

			camera.GetZoomLevel(out var minimum, PropertyValueType.Minimum);
			camera.GetZoomLevel(out var maximum, PropertyValueType.Maximum);
			camera.GetZoomLevel(out var delta, PropertyValueType.Delta);
			// The range comes back as 0 to 4 in steps of 1 without selector 9 ever being reported.
			Assert.Equal((0, 4, 1), (minimum, maximum, delta));
			Assert.Equal(CommandReturnValue.Succeeded, camera.SetZoomLevel(3));
			Assert.Equal(3, device.Written[9][2]);
			Assert.Equal(CommandReturnValue.Succeeded, camera.GetZoomLevel(out var zoom, PropertyValueType.Current));
			Assert.Equal(3, zoom);
			Assert.Equal(new[] { "ZoomChanged" }, posted);
		}

		[Fact]
		public void FrequencyReadsBit6AndCannotBeSet()
		{
			var (device, camera) = Open("frequency");
			// Bit 6 of byte 3 on selector 8 reads as Hz60 when set and as Hz50 when cleared;
			// setting always answers Unsupported.
			device.Reported[8] = new byte[] { 0, 0, 0, 0b0100_0000 };

			Assert.Equal(CommandReturnValue.Succeeded, camera.GetFrequency(out var frequency, PropertyValueType.Current));
			Assert.Equal(PowerlineFrequency.Hz60, frequency);
			device.Reported[8][3] = 0;
			camera.GetFrequency(out frequency, PropertyValueType.Current);
			Assert.Equal(PowerlineFrequency.Hz50, frequency);
			Assert.Equal(CommandReturnValue.Unsupported, camera.SetFrequency(PowerlineFrequency.Hz50));
		}

		[Fact]
		public void ButtonLocksAreStoredAndWrittenOnRefresh()
		{
			var (device, camera) = Open("lock");

			// A mode never set fails rather than reading as unlocked.
			Assert.NotEqual(CommandReturnValue.Succeeded, camera.GetButtonLock(ButtonLockMode.Focus, out _));
			camera.SetButtonLock(ButtonLockMode.Filter, true);
			camera.SetButtonLock(ButtonLockMode.Rotate, true);
			camera.SetButtonLock(ButtonLockMode.Focus, false);
			Assert.Equal(CommandReturnValue.Succeeded, camera.GetButtonLock(ButtonLockMode.Rotate, out var isLocked));
			Assert.True(isLocked);

			camera.UpdateSelfInfo();
			// Filter and Rotate locked gives bits 0 and 2, their values in ButtonLockMode; Focus
			// unlocked leaves bit 3 clear.
			Assert.Equal(0b0101, device.Written[8][2]);
		}

		[Fact]
		public void RefreshPostsDeviceChangesAndPresses()
		{
			var (device, camera) = Open("refresh", type: IcCameraType.Vzx);
			var posted = Observe(camera);
			device.Reported[3] = new byte[] { 0, 0, 0x49 };
			device.Reported[9] = new byte[] { 0, 0, 2 };
			device.Reported[8] = new byte[] { 0, 0, 0b1001, 0b1010_0011 };

			camera.UpdateSelfInfo();
			// One refresh with a changed filter, rotation and zoom plus pressed buttons posts all
			// nine names in order.
			Assert.Equal(Names, posted);
		}
		#endregion

		#region Rules
		[Fact]
		public void FirmwareVersionPicksTheBitLayout()
		{
			// Firmware below 2000, missing or not numeric keeps the older layout, giving 0x0D.
			// From 2000 on, the same two calls give 0x49, rotation 0x40 plus Sepia 9.
			foreach (var (firmware, expected) in new[] { ("1999", 0x0D), ("2000", 0x49), (null, 0x0D), ("2x05", 0x0D) })
			{
				var (device, camera) = Open("layout", firmware);
				camera.SetRotate(true);
				camera.SetFilter(FilterType.Sepia);
				Assert.Equal(expected, device.Written[3][2]);
			}
		}

		[Fact]
		public void FilterAndRotationKeepEachOtherInTheSharedByte()
		{
			var (device, camera) = Open("shared");
			device.Reported[3][2] = 0x49;

			camera.SetFilter(FilterType.Invert);
			// Starting from 0x49, the filter change keeps the rotation bit 0x40, and
			// SetRotate(false) then clears only that bit, leaving 0x07.
			Assert.Equal(0x47, device.Written[3][2]);
			camera.SetRotate(false);
			Assert.Equal(0x07, device.Written[3][2]);
		}

		[Fact]
		public void RefreshPostsEachChangeAndPressOnce()
		{
			var (device, camera) = Open("edges");
			var posted = Observe(camera);
			device.Reported[3][2] = 0x09;
			device.Reported[8] = new byte[] { 0, 0, 0b1000, 0b1 };

			camera.UpdateSelfInfo();
			camera.UpdateSelfInfo();
			device.Reported[8][3] = 0;
			camera.UpdateSelfInfo();
			// Posts are edge-triggered: a second refresh with the same state posts nothing, and
			// releasing the button posts nothing either.
			Assert.Equal(new[] { "FilterChanged", "DeviceFilterClick" }, posted);
		}

		[Fact]
		public void ObserverExceptionDuringRefreshIsLogged()
		{
			var (device, camera) = Open("throwing");
			device.Reported[3][2] = 0x09;
			var thrown = new InvalidOperationException("observer");
			var logged = new List<object>();
			NotificationCenter.SharedCenter.AddObserver("FilterChanged", (sender, info) =>
			{
				if (sender == camera)
					throw thrown;
			});
			NotificationCenter.SharedCenter.AddObserver(NotificationCenter.ExceptionLogNotification, (sender, info) => logged.Add(info["Exception"]));

			camera.UpdateSelfInfo();
			// The refresh catches the observer's exception and posts it as ExceptionLog, so
			// UpdateSelfInfo returns normally.
			Assert.Contains(thrown, logged);
		}

		[Fact]
		public void FailedReadsAnswerFailed()
		{
			var (device, camera) = Open("no-effect");
			device.Reported.Remove(3);
			Assert.Equal(CommandReturnValue.Failed, camera.GetFilter(out _));
			Assert.Empty(camera.SupportedFilters);

			var missing = IcCamera.Create(IcCameraType.Vzr, "camera", "missing");
			Assert.Equal(CommandReturnValue.Failed, missing.GetRotate(out _));
			Assert.Equal(CommandReturnValue.Failed, missing.SetFilter(FilterType.Sepia));
			Assert.Equal(CommandReturnValue.Failed, missing.GetZoomLevel(out _, PropertyValueType.Current));
			Assert.Equal(CommandReturnValue.Failed, missing.SetZoomLevel(1));
			missing.UpdateSelfInfo();
		}
		#endregion
	}
}
