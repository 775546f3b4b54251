/*
 * Holds what every camera model shares: its name and path, a capability table that products fill,
 * in-memory button locks, and default controls that answer Unsupported with zeroed outputs. Create
 * picks the product class for a camera type. Products override the controls and the refresh hook
 * that UpdateSelfInfo calls. Button locks live only here, guarded by a lock on their dictionary.
 */
using System.Collections.Generic;
using CameraKit.Core.CameraUvc.Products;

namespace CameraKit.Core
{
	/// <summary>
	/// A camera as the caller holds it; every control answers Unsupported until a product
	/// overrides it.
	/// </summary>
	public abstract class IcCamera
	{
		public string DeviceName { get; }
		public string DevicePath { get; }
		/// <summary>
		/// Holds only the capabilities a product has set; the indexer throws for one never set, so
		/// a caller that treats an absent key as false should use TryGetValue.
		/// </summary>
		public Dictionary<Capability, bool> SupportCapability { get; } = new Dictionary<Capability, bool>();

		private readonly Dictionary<ButtonLockMode, bool> ButtonLocks = new Dictionary<ButtonLockMode, bool>();
		private protected bool PreviousIsFocusPressed;

		protected IcCamera(string deviceName, string devicePath)
		{
			DeviceName = deviceName;
			DevicePath = devicePath;
		}

		public static IcCamera Create(IcCameraType type, string deviceName, string devicePath)
		{
			// VzxUltra and VzxReceiver fall to the default arm and yield null, so callers must
			// check the result.
			return type switch
			{
				IcCameraType.Vzr => new IcCameraVzr(deviceName, devicePath),
				IcCameraType.VzrUltra => new IcCameraVzrUltra(deviceName, devicePath),
				IcCameraType.Vzrc => new IcCameraVzrc(deviceName, devicePath),
				IcCameraType.Vzx => new IcCameraVzx(deviceName, devicePath),
				IcCameraType.Vzxc => new IcCameraVzxc(deviceName, devicePath),
				_ => null
			};
		}

		public abstract IcCameraType CamType { get; }
		public abstract string Model { get; }
		public abstract string ShortModel { get; }

		/// <summary>
		/// Both helpers only set entries to true and never clear one.
		/// </summary>
		protected void EnableUvcCapability()
		{
			SupportCapability[Capability.Zoom] = true;
			SupportCapability[Capability.PowerlineFrequency] = true;
		}

		protected void Enable3ACapability()
		{
			SupportCapability[Capability.AutoExposure] = true;
			SupportCapability[Capability.AutoWhiteBalance] = true;
			SupportCapability[Capability.AutoFocusMode] = true;
		}

		/// <summary>
		/// Polled refresh, run on the caller's timer.
		/// </summary>
		public void UpdateSelfInfo()
		{
			// The public refresh only forwards to the hook, which does nothing unless a product
			// overrides it.
			UpdateSelfInfoExtend();
		}

		internal virtual void UpdateSelfInfoExtend()
		{
		}

		#region Get/Set
		public virtual CommandReturnValue GetRotate(out bool value)
		{
			// Base getters zero their output and answer Unsupported, which callers can tell apart
			// from a device Failed.
			value = false;
			return CommandReturnValue.Unsupported;
		}

		public virtual CommandReturnValue SetRotate(bool value)
		{
			return CommandReturnValue.Unsupported;
		}

		public virtual CommandReturnValue GetFilter(out FilterType value)
		{
			value = FilterType.None;
			return CommandReturnValue.Unsupported;
		}

		public virtual CommandReturnValue SetFilter(FilterType value)
		{
			return CommandReturnValue.Unsupported;
		}

		public virtual List<FilterType> SupportedFilters => new List<FilterType>();

		public virtual CommandReturnValue GetZoomLevel(out short value, PropertyValueType type)
		{
			value = 0;
			return CommandReturnValue.Unsupported;
		}

		public virtual CommandReturnValue SetZoomLevel(short value)
		{
			return CommandReturnValue.Unsupported;
		}

		public virtual CommandReturnValue GetFrequency(out PowerlineFrequency value, PropertyValueType type)
		{
			value = PowerlineFrequency.None;
			return CommandReturnValue.Unsupported;
		}

		public virtual CommandReturnValue SetFrequency(PowerlineFrequency value)
		{
			return CommandReturnValue.Unsupported;
		}
		#endregion

		#region Button Lock
		public CommandReturnValue GetButtonLock(ButtonLockMode mode, out bool value)
		{
			lock (ButtonLocks)
			{
				// A mode never set answers Failed with value false, the default TryGetValue
				// leaves.
				if (ButtonLocks.TryGetValue(mode, out value))
					return CommandReturnValue.Succeeded;
			}

			return CommandReturnValue.Failed;
		}

		public CommandReturnValue SetButtonLock(ButtonLockMode mode, bool value)
		{
			// Only memory changes here, so this always succeeds even with no device attached; the
			// tests see the locks reach selector 8 on the next refresh.
			lock (ButtonLocks)
				ButtonLocks[mode] = value;

			return CommandReturnValue.Succeeded;
		}
		#endregion

		#region Button
		protected abstract CommandReturnValue CommonGetButtonStatus(short commandIndex, short bitIndex, out bool isPressed);
		#endregion
	}
}
