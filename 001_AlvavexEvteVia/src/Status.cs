namespace Alvavex.EvteVia
{
	/// <summary>
	/// Status that the GDI+ flat API functions return (GpStatus).
	/// </summary>
	internal enum Status
	{
		Ok = 0,
		GenericError = 1,
		InvalidParameter = 2,
		OutOfMemory = 3,
		ObjectBusy = 4,
		InsufficientBuffer = 5,
		NotImplemented = 6,
		Win32Error = 7,
		WrongState = 8,
		FileNotFound = 10,
		ValueOverflow = 11,
		AccessDenied = 12,
		UnknownImageFormat = 13,
		FontFamilyNotFound = 14,
		PropertyNotSupported = 20
	}
}
