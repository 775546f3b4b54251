namespace CameraKit.Core.ToolKit
{
	/// <summary>
	/// Reads and writes bits of a command byte; every setter keeps the bits it does not name.
	/// </summary>
	internal static class ByteHelper
	{
		public static bool GetFlag(byte value, int bit)
		{
			return (value & (1 << bit)) != 0;
		}

		public static void SetFlag(ref byte value, int bit, bool isOn)
		{
			value = isOn ? (byte)(value | (1 << bit)) : (byte)(value & ~(1 << bit));
		}

		/// <summary> The low <paramref name="count"/> bits. </summary>
		public static byte GetRequiredByte(byte value, int count)
		{
			return (byte)(value & ((1 << count) - 1));
		}

		public static void SetRequiredByte(ref byte value, int count, byte bits)
		{
			var mask = (1 << count) - 1;
			value = (byte)((value & ~mask) | (bits & mask));
		}

		/// <summary> The low four bits. </summary>
		public static byte GetLowByte(byte value)
		{
			return GetRequiredByte(value, 4);
		}

		public static void SetLowByte(ref byte value, byte bits)
		{
			SetRequiredByte(ref value, 4, bits);
		}
	}
}
