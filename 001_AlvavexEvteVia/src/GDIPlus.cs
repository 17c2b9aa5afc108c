/*
 * Declares GDI+ flat-API entry points for borrowing a device context from a Graphics handle and
 * for building private font collections. A DC obtained with GdipGetDC is paired with GdipReleaseDC
 * on the same graphics handle. A private collection is created with GdipNewPrivateFontCollection
 * and filled from memory or from font files. It can then be asked for its family count and family
 * list, and is released with GdipDeletePrivateFontCollection. The font calls return a Status,
 * which CheckStatus turns into a .NET exception for any value other than Ok.
 */
using System;
using System.Runtime.InteropServices;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Summary description for GDIPlus.
	/// </summary>
	public class GDIPlus
	{
		/// <summary>
		/// Two floats in declaration order, giving a point with single-precision coordinates.
		/// </summary>
		public struct GpPointF
		{
			public float X;
			public float Y;		
		}


		/// <summary>
		/// This function will gets the device context that this Graphics object associated with. 
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="hdc"></param>
		/// <returns></returns>
		[DllImport("gdiplus.dll")] 
		public static extern int GdipGetDC(IntPtr graphics, ref IntPtr hdc);

		/// <summary>
		/// This function will release the device context that this Graphics object associated with. 
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="hdc"></param>
		/// <returns></returns>
		[DllImport("gdiplus.dll")] 
		public static extern int GdipReleaseDC(IntPtr graphics, IntPtr hdc);


		#region Fonts 

		/// <summary>
		/// getCount is the capacity of dest and retCount is the number of family handles written;
		/// GdipGetFontCollectionFamilyCount gives the size to allocate.
		/// </summary>
		[DllImport("gdiplus.dll")]
		internal static extern Status GdipGetFontCollectionFamilyList(
			IntPtr collection, int getCount, IntPtr[] dest, out int retCount);


		[DllImport("gdiplus.dll")]
		internal static extern Status GdipNewPrivateFontCollection(out IntPtr collection);				


        /// <summary>
        /// mem points to length bytes of font data in unmanaged memory.
        /// </summary>
        [DllImport("gdiplus.dll")]
		internal static extern Status GdipPrivateAddMemoryFont(IntPtr collection, IntPtr mem, int length);		


		[DllImport("gdiplus.dll")]
		internal static extern Status GdipDeletePrivateFontCollection(ref IntPtr collection);


		[DllImport("gdiplus.dll")]
		internal static extern Status GdipGetFontCollectionFamilyCount(IntPtr collection, out int found);


		/// <summary>
		/// The path is marshalled as a UTF-16 string whatever the CharSet setting.
		/// </summary>
		[DllImport("gdiplus.dll", CharSet=CharSet.Auto)]
		internal static extern Status GdipPrivateAddFontFile(IntPtr collection, [MarshalAs(UnmanagedType.LPWStr)] string fileName);
		#endregion


		/// <summary>
		/// Returns normally only for Status.Ok; every other value throws, and a value without its
		/// own case lands in default as a plain Exception.
		/// </summary>
		internal static void CheckStatus(Status status)
		{
			string msg;

			switch (status)
			{
				case Status.Ok: return;
				case Status.GenericError: 
					// Each message embeds the enum name through {0}, so the GDI+ status stays
					// visible in the text whatever exception type carries it.
					msg = String.Format("Generic Error [GDI+ status: {0}]", status);
					throw new Exception(msg);
				case Status.InvalidParameter: 
					msg = String.Format("A null reference or invalid value was found [GDI+ status: {0}]", status);
					throw new ArgumentException(msg);
				case Status.OutOfMemory: 
					msg = String.Format("Not enough memory to complete operation [GDI+ status: {0}]", status);
					throw new OutOfMemoryException(msg);
				case Status.ObjectBusy: 
					msg = String.Format("Object is busy and cannot state allow this operation [GDI+ status: {0}]", status);
					throw new System.MemberAccessException(msg);
				case Status.InsufficientBuffer: 
					msg = String.Format("Insufficient buffer provided to complete operation [GDI+ status: {0}]", status);
					throw new System.IO.InternalBufferOverflowException(msg);
				case Status.PropertyNotSupported: 
					msg = String.Format("Property not supported [GDI+ status: {0}]", status);
					throw new System.NotSupportedException(msg);
				case Status.FileNotFound: 
					msg = String.Format("Requested file was not found [GDI+ status: {0}]", status);
					throw new System.IO.FileNotFoundException(msg);
				case Status.AccessDenied: 
					msg = String.Format("Access to resource was denied [GDI+ status: {0}]", status);
					throw new System.UnauthorizedAccessException(msg);
				case Status.UnknownImageFormat:
					msg = String.Format("Either the image format is unknown or you don't have the required libraries to decode this format [GDI+ status: {0}]", status);
					throw new NotSupportedException(msg);
				case Status.NotImplemented: 
					msg = String.Format("The requested feature is not implemented [GDI+ status: {0}]", status);
					throw new NotImplementedException(msg);
				case Status.WrongState: 
					msg = String.Format("Object is not in a state that can allow this operation [GDI+ status: {0}]", status);
					// InvalidParameter, WrongState and FontFamilyNotFound all surface as
					// ArgumentException, so callers can tell them apart only by the message.
					throw new ArgumentException(msg);
				case Status.FontFamilyNotFound: 
					msg = String.Format("The requested FontFamily could not be found [GDI+ status: {0}]", status);
					throw new ArgumentException(msg);
				case Status.ValueOverflow: 
					msg = String.Format("Argument is out of range [GDI+ status: {0}]", status);
					throw new OverflowException(msg);
				case Status.Win32Error: 
					msg = String.Format("The operation is invalid [GDI+ status: {0}]", status);
					throw new InvalidOperationException(msg);
				default: 
					msg = String.Format("Unknown Error [GDI+ status: {0}]", status);
					throw new Exception(msg);
			}
		}
	}
}
