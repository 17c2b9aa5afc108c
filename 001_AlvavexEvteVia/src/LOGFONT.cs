/*
 * Mirrors the Win32 LOGFONT record for interop. Sequential layout keeps the fields in declaration
 * order, and the enum types carry the native field widths. Clone gives an independent copy because
 * every field is a value or an immutable string.
 */
using System.Runtime.InteropServices;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// The Win32 LOGFONT; a class, so that it can be passed by reference and cloned.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
	public class LOGFONT
	{
		public int lfHeight;
		public int lfWidth;
		public int lfEscapement;
		public int lfOrientation;
		public FontWeight lfWeight;
		/// <summary>
		/// One byte each, as the native record stores these flags, rather than the four-byte
		/// default for a marshalled bool.
		/// </summary>
		[MarshalAs(UnmanagedType.U1)]
		public bool lfItalic;
		[MarshalAs(UnmanagedType.U1)]
		public bool lfUnderline;
		[MarshalAs(UnmanagedType.U1)]
		public bool lfStrikeOut;
		public FontCharSet lfCharSet;
		public FontPrecision lfOutPrecision;
		public FontClipPrecision lfClipPrecision;
		public FontQuality lfQuality;
		public FontPitchAndFamily lfPitchAndFamily;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string lfFaceName;

		public object Clone()
		{
			return MemberwiseClone();
		}
	}

	public enum FontWeight : int
	{
		FW_SEMIBOLD = 600
	}

	public enum FontCharSet : byte
	{
		DEFAULT_CHARSET = 1,
		SYMBOL_CHARSET = 2
	}

	public enum FontPrecision : byte
	{
	}

	public enum FontClipPrecision : byte
	{
	}

	public enum FontQuality : byte
	{
		DEFAULT_QUALITY = 0,
		ANTIALIASED_QUALITY = 4,
		CLEARTYPE_QUALITY = 5
	}

	public enum FontPitchAndFamily : byte
	{
	}
}
