namespace CameraKit.Core
{
	/// <summary>
	/// Result of every camera call; failures are answered, not thrown.
	/// </summary>
	public enum CommandReturnValue
	{
		Succeeded,
		Failed,
		Unsupported
	}

	/// <summary>
	/// Image filters; which ones a camera offers and their codes depend on its firmware.
	/// </summary>
	public enum FilterType
	{
		None,
		Invert,
		YellowOnBlack,
		BlackWhite,
		InvertedBlackWhite,
		Sepia,
		RedOnBlack,
		YellowOnBlue,
		WhiteOnBlue,
		GrayScale
	}

	/// <summary>
	/// Power line frequency the camera compensates for.
	/// </summary>
	public enum PowerlineFrequency
	{
		None,
		Hz50,
		Hz60
	}

	/// <summary>
	/// Which value of a ranged property is asked for.
	/// </summary>
	public enum PropertyValueType
	{
		Minimum,
		Maximum,
		Delta,
		Current
	}

	/// <summary>
	/// Device buttons that can be locked.
	/// </summary>
	public enum ButtonLockMode
	{
		Filter,
		Zoom,
		Rotate,
		Focus
	}

	/// <summary>
	/// Camera models.
	/// </summary>
	public enum IcCameraType
	{
		Vzr,
		VzrUltra,
		Vzrc,
		Vzx,
		Vzxc,
		VzxUltra,
		VzxReceiver
	}

	/// <summary>
	/// Features a camera may support.
	/// </summary>
	public enum Capability
	{
		AutoExposure,
		AutoWhiteBalance,
		AutoFocusMode,
		Light,
		Filter,
		Rotate,
		Zoom,
		PowerlineFrequency
	}
}
