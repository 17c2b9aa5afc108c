using System.Runtime.InteropServices;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// The Win32 RECT.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;

		public int Width { get { return Right - Left; } }

		public int Height { get { return Bottom - Top; } }
	}

	/// <summary>
	/// The Win32 POINT.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct POINT
	{
		public int X;
		public int Y;
	}

	/// <summary>
	/// The head of the Win32 ENHMETAHEADER that starts every EMF, up to the bounds.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ENHMETAHEADER
	{
		public uint iType;
		public uint nSize;
		public RECT rclBounds;
	}
}
