/*
 * Declares gdi32 entry points for creating a font handle from a LOGFONT, releasing a GDI object
 * handle and reading a pixel colour from a device context.
 */
using System;
using System.Runtime.InteropServices;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Summary description for GDILibrary.
	/// </summary>
	public class GDILibrary
	{
		/// <summary>
		/// The returned handle is a GDI object and has to be freed with DeleteObject.
		/// </summary>
		[DllImport("gdi32.dll", CharSet=CharSet.Auto)] 
		public static extern IntPtr CreateFontIndirect( 
			[ In, MarshalAs(UnmanagedType.LPStruct) ] LOGFONT lplf ); // characteristics 

		[DllImport("gdi32.dll")] 
		public static extern bool DeleteObject( IntPtr handle);

		[DllImport("gdi32.dll")]
		public static extern int GetPixel( IntPtr hdc, int x,int y);
		
	}
}
