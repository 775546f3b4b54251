/*
 * Drives a USB Video Class camera through vendor extension-unit selectors 3, 8 and 9 for image
 * filter, rotation, zoom, button state and button locks, on top of the inherited camera class. The
 * constructor reads the firmware version once. Every filter and rotation encode or decode branches
 * on it, because firmware below 2000 packs byte 2 differently from later firmware.
 * UpdateSelfInfoExtend is the polling step: it reads filter, rotation, zoom and keys, posts
 * notifications on change or key press, then rewrites the button-lock byte. Setters share the
 * Previous* caches with the poll, so a change made through a setter is announced once, by the
 * setter, and not again by the next poll.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace CameraKit.Core.CameraUvc.Products
{
	internal class IcCameraVzr : IcCameraV4kPro
	{
		/// <summary>
		/// Parsed numeric firmware version. It stays 0 if the read fails or int.TryParse rejects
		/// the text, and 0 selects the older (below 2000) byte layout everywhere.
		/// </summary>
		protected readonly int FirmwareVersion;
		
		/// <summary>
		/// Last values seen by the poll or written by a setter; a notification is posted only when
		/// a fresh read differs. Because these start at their type defaults, the first successful
		/// poll posts for any device value other than those defaults.
		/// </summary>
		private protected FilterType PreviousFilterType;
		private protected bool PreviousIsDeviceRotate;
		private protected short PreviousZoomLevel;
		
		/// <summary>
		/// Last key states, used for edge detection: a click fires only on an up-to-down
		/// transition, so holding a key across several polls gives a single click.
		/// </summary>
		private protected bool PreviousIsFilterKeyDown;
		private protected bool PreviousIsRotateKeyDown;
		private protected bool PreviousIsZoomInKeyDown;
		private protected bool PreviousIsZoomOutKeyDown;
		private protected bool PreviousIsCaptureKeyDown;

		public IcCameraVzr(string deviceName, string devicePath)
			: base(deviceName, devicePath)
		{
			// Extension-unit identity and node used to build the helper; every CallUvcExt in this
			// class goes through that helper.
			UvcExtensionGuid = new Guid("E307E649-4618-A3FF-82FC-2D8B5F216773");
			NodeId = 1;
			UvcHelper = new ToolKit.UvcExtensionHelper(UvcExtensionGuid, NodeId, DsDispatcher, devicePath);
			
			// GetFirmwareVersion (UVCExt-10)
			// The version is read through the base class before the capability table is rebuilt,
			// because every filter and rotate call below branches on it.
			if (base.GetFirmwareVersion(out var firmwareVersion) == CommandReturnValue.Succeeded)
				int.TryParse(firmwareVersion, out FirmwareVersion);

			// The base constructor has already run, so clearing drops whatever it put in the
			// table; only the UVC, 3A and explicit entries below remain.
			SupportCapability.Clear();
			EnableUvcCapability();
			Enable3ACapability();

			SupportCapability[Capability.AutoFocusMode] = true;
			SupportCapability[Capability.Light] = true;
			SupportCapability[Capability.Filter] = true;
			SupportCapability[Capability.Rotate] = true;
			SupportCapability[Capability.Zoom] = true;
			// Marked false even though GetFrequency below still reads a bit of selector 8, the
			// same block that carries the key bits.
			SupportCapability[Capability.PowerlineFrequency] = false;
		}

		public override IcCameraType CamType => IcCameraType.Vzr;
		public override string Model => "DORMETRO VZ-R";
		public override string ShortModel => "VZ-R";

		internal override void UpdateSelfInfoExtend()
		{
			base.UpdateSelfInfoExtend();

			// One try covers every step, so an exception in any read skips all later steps of this
			// poll, including ProcDeviceLock, and is only logged.
			try
			{
				// Update Filter
				if (GetFilter(out var filter) == CommandReturnValue.Succeeded)
				{
					if (PreviousFilterType != filter)
					{
						var notification = new Hashtable
                        {
                            {"Camera", this},
                            {"FilterType", filter}
                        };
						ToolKit.NotificationCenter.SharedCenter.PostNotification("FilterChanged", this, notification);
					}

					// The cache moves only after a successful read; a failed read keeps the old
					// value, so the next success is compared against it.
					PreviousFilterType = filter;
				}

				// Update Rotate
				if (GetRotate(out var isRotateDevice) == CommandReturnValue.Succeeded)
				{
					if (PreviousIsDeviceRotate != isRotateDevice)
					{
						var notification = new Hashtable
                        {
                            {"Camera", this},
                            {"RotateStatus", isRotateDevice}
                        };
						ToolKit.NotificationCenter.SharedCenter.PostNotification("RotateChanged", this, notification);
					}

					PreviousIsDeviceRotate = isRotateDevice;
				}

				// Zoom
				if (GetZoomLevel(out var zoomLevel, PropertyValueType.Current) == CommandReturnValue.Succeeded)
				{
					if (PreviousZoomLevel != zoomLevel)
					{
						var notification = new Hashtable
                        {
                            {"Camera", this},
                            {"ZoomLevel", zoomLevel}
                        };
						ToolKit.NotificationCenter.SharedCenter.PostNotification("ZoomChanged", this, notification);
					}

					PreviousZoomLevel = zoomLevel;
				}

				// Update Key Pressed
				if (CustomGetButtonStatus(out var isFilterKeyDown, out var isRotateKeyDown, out var isZoomInKeyDown, out var isZoomOutKeyDown, out var isCaptureKeyDown, out var isFocusPressed) == CommandReturnValue.Succeeded)
				{
					// Rising-edge test. For example, filter-key states false, true, true over
					// three polls post DeviceFilterClick once, on the second poll.
					if (PreviousIsFilterKeyDown != isFilterKeyDown && isFilterKeyDown)
					{
						var notification = new Hashtable { { "Camera", this } };
						ToolKit.NotificationCenter.SharedCenter.PostNotification("DeviceFilterClick", this, notification);
					}
					PreviousIsFilterKeyDown = isFilterKeyDown;

					if (PreviousIsRotateKeyDown != isRotateKeyDown && isRotateKeyDown)
					{
						var notification = new Hashtable { { "Camera", this } };
						ToolKit.NotificationCenter.SharedCenter.PostNotification("DeviceRotateClick", this, notification);
					}
					PreviousIsRotateKeyDown = isRotateKeyDown;

					if (PreviousIsZoomInKeyDown != isZoomInKeyDown && isZoomInKeyDown)
					{
						var notification = new Hashtable { { "Camera", this } };
						ToolKit.NotificationCenter.SharedCenter.PostNotification("DeviceZoomInClick", this, notification);
					}
					PreviousIsZoomInKeyDown = isZoomInKeyDown;

					if (PreviousIsZoomOutKeyDown != isZoomOutKeyDown && isZoomOutKeyDown)
					{
						var notification = new Hashtable { { "Camera", this } };
						ToolKit.NotificationCenter.SharedCenter.PostNotification("DeviceZoomOutClick", this, notification);
					}
					PreviousIsZoomOutKeyDown = isZoomOutKeyDown;

					if (PreviousIsCaptureKeyDown != isCaptureKeyDown && isCaptureKeyDown)
					{
						var notification = new Hashtable { { "Camera", this } };
						ToolKit.NotificationCenter.SharedCenter.PostNotification("DeviceSnapshotClick", this, notification);
					}
					PreviousIsCaptureKeyDown = isCaptureKeyDown;

					if (PreviousIsFocusPressed != isFocusPressed && isFocusPressed)
					{
						var notification = new Hashtable { { "Camera", this } };
						ToolKit.NotificationCenter.SharedCenter.PostNotification("DeviceFocusClick", this, notification);
					}
					PreviousIsFocusPressed = isFocusPressed;
				}

				// Runs on every poll that gets this far, whether or not the reads above succeeded,
				// and its return value is ignored.
				ProcDeviceLock();
			}
			catch (Exception ex)
			{
				ToolKit.NotificationCenter.SharedCenter.PostExceptionLog(ex, "UpdateSelfInfoExtend");
			}
		}

		#region Get/Set
		// UVCExt-03
		public override CommandReturnValue GetRotate(out bool value)
		{
			// Rotation and filter share byte 2 of selector 3, so this reads the same block as
			// GetFilter and keeps only the rotate flag.
			var command = UvcHelper.GetDefaultCommand(ToolKit.UvcExVer.V1);
			try
			{
				if (UvcHelper.CallUvcExt(3, ToolKit.UvcExMode.GetMode, command))
				{
					ParseGetEffectCommand(command, out value, out _);
					return CommandReturnValue.Succeeded;
				}
			}
			catch (Exception ex)
			{
				ToolKit.NotificationCenter.SharedCenter.PostExceptionLog(ex, "GetRotate");
			}

			// Reached after a failed device call or a logged exception; the out value is reset to
			// false.
			value = false;
			return CommandReturnValue.Failed;
		}

		// UVCExt-03
		public override CommandReturnValue SetRotate(bool value)
		{
			// One set command always carries both fields, so the current filter is read and
			// written back unchanged. If that read fails, nothing is written and its result is
			// returned.
			var result = GetFilter(out var filter);
			if (result != CommandReturnValue.Succeeded)
				return result;

			var command = PrepareSetEffectCommand(value, filter);
			try
			{
				if (UvcHelper.CallUvcExt(3, ToolKit.UvcExMode.SetMode, command))
				{
					// Updating the cache before posting stops the next poll from announcing the
					// same change a second time.
					PreviousIsDeviceRotate = value;
					var notification = new Hashtable
                    {
                        {"Camera", this},
                        {"RotateStatus", value}
                    };
					ToolKit.NotificationCenter.SharedCenter.PostNotification("RotateChanged", this, notification);
					return CommandReturnValue.Succeeded;
				}
			}
			catch (Exception ex)
			{
				ToolKit.NotificationCenter.SharedCenter.PostExceptionLog(ex, "SetRotate");
			}

			return CommandReturnValue.Failed;
		}

		// UVCExt-03
		public override CommandReturnValue GetFilter(out FilterType value)
		{
			var command = UvcHelper.GetDefaultCommand(ToolKit.UvcExVer.V1);
			try
			{
				if (UvcHelper.CallUvcExt(3, ToolKit.UvcExMode.GetMode, command))
				{
					ParseGetEffectCommand(command, out _, out value);
					return CommandReturnValue.Succeeded;
				}
			}
			catch (Exception ex)
			{
				ToolKit.NotificationCenter.SharedCenter.PostExceptionLog(ex, "GetFilter");
			}
			
			value = FilterType.None;
			return CommandReturnValue.Failed;
		}

		// UVCExt-03
		public override CommandReturnValue SetFilter(FilterType value)
		{
			// Mirror of SetRotate: the rotation is read first so the combined command keeps it. A
			// failed read aborts the write.
			var result = GetRotate(out var isRotate);
			if (result != CommandReturnValue.Succeeded)
				return result;

			var command = PrepareSetEffectCommand(isRotate, value);
			try
			{
				if (UvcHelper.CallUvcExt(3, ToolKit.UvcExMode.SetMode, command))
				{
					PreviousFilterType = value;
					var notification = new Hashtable
                    {
                        {"Camera", this},
                        {"FilterType", value}
                    };
					ToolKit.NotificationCenter.SharedCenter.PostNotification("FilterChanged", this, notification);

					return CommandReturnValue.Succeeded;
				}
				return CommandReturnValue.Failed;
			}
			catch (Exception ex)
			{
				ToolKit.NotificationCenter.SharedCenter.PostExceptionLog(ex, "SetFilter");
			}
			
			return CommandReturnValue.Failed;
		}
		/// <summary>
		/// Recomputed on every access, and on newer firmware each access queries the device.
		/// </summary>
		public override List<FilterType> SupportedFilters => ExtractDeviceFilters();

		protected virtual void ParseGetEffectCommand(byte[] command, out bool isRotate, out FilterType filter)
		{
			// Example: filter code 1 means Invert below firmware 2000 but BlackWhite from 2000 on.
			// Codes outside either table map to None.
			if (FirmwareVersion < 2000)
			{
				// Older layout: rotate is flag 3 of byte 2, and the filter code is what
				// GetRequiredByte extracts from byte 2 with argument 3.
				isRotate = ToolKit.ByteHelper.GetFlag(command[2], 3);
				
				var filterValue = ToolKit.ByteHelper.GetRequiredByte(command[2], 3);
				filter = filterValue switch
				{
					0 => FilterType.None,
					1 => FilterType.Invert,
					2 => FilterType.YellowOnBlack,
					3 => FilterType.BlackWhite,
					4 => FilterType.InvertedBlackWhite,
					5 => FilterType.Sepia,
					_ => FilterType.None
				};
			}
			else
			{
				// Newer layout: rotate moves to flag 6, and the filter code is GetLowByte of byte
				// 2.
				isRotate = ToolKit.ByteHelper.GetFlag(command[2], 6);
				
				var filterValue = ToolKit.ByteHelper.GetLowByte(command[2]);
				filter = filterValue switch
				{
					0 => FilterType.None,
					1 => FilterType.BlackWhite,
					2 => FilterType.InvertedBlackWhite,
					3 => FilterType.RedOnBlack,
					4 => FilterType.YellowOnBlack,
					5 => FilterType.YellowOnBlue,
					6 => FilterType.WhiteOnBlue,
					7 => FilterType.Invert,
					8 => FilterType.GrayScale,
					9 => FilterType.Sepia,
					_ => FilterType.None
				};
			}
		}

		protected virtual byte[] PrepareSetEffectCommand(bool isRotate, FilterType filter)
		{
			// Starts from a default command, so only the rotate flag and filter code are placed in
			// byte 2, using the same two layouts ParseGetEffectCommand decodes.
			var command = UvcHelper.GetDefaultCommand(ToolKit.UvcExVer.V1);
			if (FirmwareVersion < 2000)
			{
				ToolKit.ByteHelper.SetFlag(ref command[2], 3, isRotate);
				switch (filter)
				{
					case FilterType.None:
					// Filters absent from the older table, such as RedOnBlack or GrayScale, fall
					// to default and are written as code 0, the same as None.
					default:
						ToolKit.ByteHelper.SetRequiredByte(ref command[2], 3, 0);
						break;

					case FilterType.Invert:
						ToolKit.ByteHelper.SetRequiredByte(ref command[2], 3, 1);
						break;

					case FilterType.YellowOnBlack:
						ToolKit.ByteHelper.SetRequiredByte(ref command[2], 3, 2);
						break;

					case FilterType.BlackWhite:
						ToolKit.ByteHelper.SetRequiredByte(ref command[2], 3, 3);
						break;

					case FilterType.InvertedBlackWhite:
						ToolKit.ByteHelper.SetRequiredByte(ref command[2], 3, 4);
						break;

					case FilterType.Sepia:
						ToolKit.ByteHelper.SetRequiredByte(ref command[2], 3, 5);
						break;
				}
			}
			else
			{
				ToolKit.ByteHelper.SetFlag(ref command[2], 6, isRotate);
				switch (filter)
				{
					case FilterType.None:
					// On newer firmware, any FilterType not listed below is likewise written as
					// code 0.
					default:
						ToolKit.ByteHelper.SetLowByte(ref command[2], 0);
						break;

					case FilterType.BlackWhite:
						ToolKit.ByteHelper.SetLowByte(ref command[2], 1);
						break;

					case FilterType.InvertedBlackWhite:
						ToolKit.ByteHelper.SetLowByte(ref command[2], 2);
						break;

					case FilterType.RedOnBlack:
						ToolKit.ByteHelper.SetLowByte(ref command[2], 3);
						break;

					case FilterType.YellowOnBlack:
						ToolKit.ByteHelper.SetLowByte(ref command[2], 4);
						break;

					case FilterType.YellowOnBlue:
						ToolKit.ByteHelper.SetLowByte(ref command[2], 5);
						break;

					case FilterType.WhiteOnBlue:
						ToolKit.ByteHelper.SetLowByte(ref command[2], 6);
						break;

					case FilterType.Invert:
						ToolKit.ByteHelper.SetLowByte(ref command[2], 7);
						break;

					case FilterType.GrayScale:
						ToolKit.ByteHelper.SetLowByte(ref command[2], 8);
						break;

					case FilterType.Sepia:
						ToolKit.ByteHelper.SetLowByte(ref command[2], 9);
						break;
				}
			}
			return command;
		}

		/// <summary> Some devices don't support reading filter type. We extract supported filters with SDK. </summary>
		private List<FilterType> ExtractDeviceFilters()
		{
			// As if 2019/11/30, SDK extracting solution only works on devices with firmware above 2000
			switch (FirmwareVersion)
			{
				// Older firmware gets a fixed list with no device call: exactly the six filters
				// the older encoding can express.
				case < 2000:
					return new List<FilterType>
					{
						FilterType.None,
						FilterType.Invert,
						FilterType.YellowOnBlack,
						FilterType.BlackWhite,
						FilterType.InvertedBlackWhite,
						FilterType.Sepia
					};
			}
			
			var command = UvcHelper.GetDefaultCommand(ToolKit.UvcExVer.V1);
			try
			{

				var filterList = new List<FilterType>();
				if (UvcHelper.CallUvcExt(3, ToolKit.UvcExMode.GetMode, command))
				{
					// None is always offered once the read succeeds. The rest come from a
					// capability mask in which bit n of byte 3 matches newer filter code n+1 (bit
					// 0 is BlackWhite, code 1); Sepia, code 9, uses bit 0 of byte 4.
					filterList.Add(FilterType.None);
					
					if (ToolKit.ByteHelper.GetFlag(command[3], 0))
						filterList.Add(FilterType.BlackWhite);
			
					if (ToolKit.ByteHelper.GetFlag(command[3], 1))
						filterList.Add(FilterType.InvertedBlackWhite);
			
					if (ToolKit.ByteHelper.GetFlag(command[3], 2))
						filterList.Add(FilterType.RedOnBlack);

					if (ToolKit.ByteHelper.GetFlag(command[3], 3))
						filterList.Add(FilterType.YellowOnBlack);
			
					if (ToolKit.ByteHelper.GetFlag(command[3], 4))
						filterList.Add(FilterType.YellowOnBlue);
			
					if (ToolKit.ByteHelper.GetFlag(command[3], 5))
						filterList.Add(FilterType.WhiteOnBlue);
			
					if (ToolKit.ByteHelper.GetFlag(command[3], 6))
						filterList.Add(FilterType.Invert);
			
					if (ToolKit.ByteHelper.GetFlag(command[3], 7))
						filterList.Add(FilterType.GrayScale);
			
					if (ToolKit.ByteHelper.GetFlag(command[4], 0))
						filterList.Add(FilterType.Sepia);

					return filterList;
				}
			}
			catch (Exception ex)
			{
				ToolKit.NotificationCenter.SharedCenter.PostExceptionLog(ex, "ExtractDeviceFilters");
			}

			// On a failed call or exception the list is empty, without even None.
			return new List<FilterType>(); 
		}
		#endregion

		#region zoom
		//UVCExt-09
		public override CommandReturnValue GetZoomLevel(out short value, PropertyValueType type)
		{
			// Minimum, Maximum and Delta are constants (0, 4, 1) answered without a device call;
			// only Current uses selector 9. Unrecognised types return 0 with Succeeded.
			switch (type)
			{
				case PropertyValueType.Minimum:
					value = 0;
					break;

				case PropertyValueType.Maximum:
					value = 4;
					break;

				case PropertyValueType.Delta:
					value = 1;
					break;

				case PropertyValueType.Current:
					// There is no try here, so an exception from the helper reaches the caller;
					// during polling it is caught and logged by UpdateSelfInfoExtend.
					var command = UvcHelper.GetDefaultCommand(ToolKit.UvcExVer.V1);
					if (!UvcHelper.CallUvcExt(9, ToolKit.UvcExMode.GetMode, command))
					{
						value = default;
						return CommandReturnValue.Failed;
					}

					// Byte 2 is widened to short, so the reported level can be anything in 0..255,
					// whatever the 0..4 range above says.
					value = command[2];
					break;

				default:
					value = 0;
					break;
			}

			return CommandReturnValue.Succeeded;
		}

		//UVCExt-09
		public override CommandReturnValue SetZoomLevel(short value)
		{
			var command = UvcHelper.GetDefaultCommand(ToolKit.UvcExVer.V1);
			// Only the low 8 bits are sent. In the default unchecked context, 260 goes out as 4
			// and -1 as 255.
			command[2] = (byte)value;
			if (!UvcHelper.CallUvcExt(9, ToolKit.UvcExMode.SetMode, command)) 
				return CommandReturnValue.Failed;
			
			// Caching the written level keeps the next poll from posting ZoomChanged a second time
			// for it.
			PreviousZoomLevel = value;
			var notification = new Hashtable
                    {
                        {"Camera", this},
                        {"ZoomLevel", value}
                    };
			ToolKit.NotificationCenter.SharedCenter.PostNotification("ZoomChanged", this, notification);
			return CommandReturnValue.Succeeded;
		}
		#endregion
		
		#region Power Line
		// UVCExt-08
		public override CommandReturnValue GetFrequency(out PowerlineFrequency value, PropertyValueType type)
		{
			try
			{
				var command = UvcHelper.GetDefaultCommand(ToolKit.UvcExVer.V1);
				if (UvcHelper.CallUvcExt(8, ToolKit.UvcExMode.GetMode, command))
				{
					// Flag 6 of byte 3 selects 60 Hz when set, otherwise 50 Hz.
					value = ToolKit.ByteHelper.GetFlag(command[3], 6) ? PowerlineFrequency.Hz60 : PowerlineFrequency.Hz50;
					return CommandReturnValue.Succeeded;
				}
			}
			catch (Exception ex) 
			{
				ToolKit.NotificationCenter.SharedCenter.PostExceptionLog(ex, "GetFrequency");
			}

			value = PowerlineFrequency.None;
			return CommandReturnValue.Failed;
		}

		// UVCExt-08
		public override CommandReturnValue SetFrequency(PowerlineFrequency value)
		{
			// Delegates to the inherited implementation and reports any non-success, Failed
			// included, as Unsupported.
			if (base.SetFrequency(value) != CommandReturnValue.Succeeded) 
				return CommandReturnValue.Unsupported;
			
			return CommandReturnValue.Succeeded;
		}
		#endregion

		#region Button Lock
		private protected virtual CommandReturnValue ProcDeviceLock()
		{
			// Each lock that reads as locked sets its own flag: filter 0, zoom 1, rotate 2, focus
			// 3. A failed GetButtonLock counts as unlocked.
			var lockStatus = (byte)0x00;
			if (GetButtonLock(ButtonLockMode.Filter, out var filterLock) == CommandReturnValue.Succeeded && filterLock)
				ToolKit.ByteHelper.SetFlag(ref lockStatus, 0, true);

			if (GetButtonLock(ButtonLockMode.Zoom, out var zoomLock) == CommandReturnValue.Succeeded && zoomLock)
				ToolKit.ByteHelper.SetFlag(ref lockStatus, 1, true);

			if (GetButtonLock(ButtonLockMode.Rotate, out var rotateLock) == CommandReturnValue.Succeeded && rotateLock)
				ToolKit.ByteHelper.SetFlag(ref lockStatus, 2, true);

			if (GetButtonLock(ButtonLockMode.Focus, out var focusLock) == CommandReturnValue.Succeeded && focusLock)
				ToolKit.ByteHelper.SetFlag(ref lockStatus, 3, true);

			// The whole byte is written on each call, so an unlocked button also has its flag
			// cleared on the device.
			var command = UvcHelper.GetDefaultCommand(ToolKit.UvcExVer.V1);
			command[2] = lockStatus;
			return UvcHelper.CallUvcExt(8, ToolKit.UvcExMode.SetMode, command) ? CommandReturnValue.Succeeded : CommandReturnValue.Failed;
		}
		#endregion

		#region Button
		/// <summary>
		/// Per-button reading is switched off for this family: any caller gets false and
		/// Unsupported. Key state comes instead from the single selector-8 read in
		/// CustomGetButtonStatus.
		/// </summary>
		protected override CommandReturnValue CommonGetButtonStatus(short commandIndex, short bitIndex, out bool isPressed)
		{
			isPressed = false;
			return CommandReturnValue.Unsupported;
		}

		/// <summary>
		/// UVCExt-08
		/// Button not compatible with powerline
		/// </summary>
		protected virtual CommandReturnValue CustomGetButtonStatus(out bool isFilterPressed, out bool isRotatePressed, out bool isZoomInPressed, out bool isZoomOutPressed, out bool isCapturePressed, out bool isFocusPressed)
		{
			var command = UvcHelper.GetDefaultCommand(ToolKit.UvcExVer.V1);
			// Every output starts false, so each return path leaves all of them defined.
			isFilterPressed = false;
			isRotatePressed = false;
			isZoomInPressed = false;
			isZoomOutPressed = false;
			isCapturePressed = false;
			isFocusPressed = false;
			if (UvcHelper.CallUvcExt(8, ToolKit.UvcExMode.GetMode, command))
			{
				// For the receiver type, 0xEE in both byte 2 and byte 3 counts as no valid
				// reading; the method returns Failed with all keys up.
				if(CamType == IcCameraType.VzxReceiver && command[2] == 0xEE && command[3] == 0xEE)
					return CommandReturnValue.Failed;

				// Only these camera types read the capture key, from flag 3 of byte 2. For every
				// other type, including this class's own Vzr, capture stays false and
				// DeviceSnapshotClick never fires.
				if (CamType == IcCameraType.Vzx || CamType == IcCameraType.Vzxc || CamType == IcCameraType.VzxUltra || CamType == IcCameraType.VzxReceiver)
					isCapturePressed = ToolKit.ByteHelper.GetFlag(command[2], 3);
				
				// Key bits: byte 3 flag 0 is filter, 7 rotate, 1 zoom in and 5 zoom out; focus is
				// flag 0 of byte 2.
				isFilterPressed = ToolKit.ByteHelper.GetFlag(command[3], 0);
				isRotatePressed = ToolKit.ByteHelper.GetFlag(command[3], 7);
				isZoomInPressed = ToolKit.ByteHelper.GetFlag(command[3], 1);
				isZoomOutPressed = ToolKit.ByteHelper.GetFlag(command[3], 5);
				isFocusPressed = ToolKit.ByteHelper.GetFlag(command[2], 0);
				return CommandReturnValue.Succeeded;
			}

			return CommandReturnValue.Failed;
		}
		#endregion
	}
}
