/*
 * Gets Windows shell icons through SHGetFileInfo. The name is resolved from its attributes, so the
 * file need not exist, and folder icons come from the directory attribute alone. Each returned
 * Icon is a clone; the native handle is destroyed right after, so the caller owns an independent
 * object.
 */
using System.Drawing;
using System.Runtime.InteropServices;


namespace Alvavex.EvteVia
{
	public class IconReader
	{
		public enum FolderType
		{
			Open,
			Closed
		}

		public enum IconSize
		{
			Large,
			Small
		}

		public static Icon GetFileIcon(string name, IconSize size, bool linkOverlay)
		{
			Shell32Library.SHFILEINFO shfi = new Shell32Library.SHFILEINFO();
			// The flags are distinct bits, so adding them with += works like a bitwise OR.
			uint flags = Shell32Library.SHGFI_ICON | Shell32Library.SHGFI_USEFILEATTRIBUTES;

			if (true == linkOverlay)
				flags += Shell32Library.SHGFI_LINKOVERLAY;

			/* Check the size specified for return. */
			if (IconSize.Small == size)
				flags += Shell32Library.SHGFI_SMALLICON;
			else
				flags += Shell32Library.SHGFI_LARGEICON;

			// With SHGFI_USEFILEATTRIBUTES the icon is chosen from the name, typically its
			// extension, and FILE_ATTRIBUTE_NORMAL.
			Shell32Library.SHGetFileInfo(name,
										 Shell32Library.FILE_ATTRIBUTE_NORMAL,
										 ref shfi,
										 (uint)Marshal.SizeOf(shfi),
										 flags);

			// Copy (clone) the returned icon to a new object, thus allowing us to clean-up properly
			Icon icon = (Icon)System.Drawing.Icon.FromHandle(shfi.hIcon).Clone();
			// Destroying the handle is only sound because the icon was cloned first.
			User32Library.DestroyIcon(shfi.hIcon);     // Cleanup

			return icon;
		}

		public static Icon GetFolderIcon(IconSize size, FolderType folderType)
		{
			uint flags = Shell32Library.SHGFI_ICON |
						 Shell32Library.SHGFI_USEFILEATTRIBUTES;

			if (FolderType.Open == folderType)
			{
				flags += Shell32Library.SHGFI_OPENICON;
			}

			if (IconSize.Small == size)
				flags += Shell32Library.SHGFI_SMALLICON;
			else
				flags += Shell32Library.SHGFI_LARGEICON;

			// Get the folder icon
			Shell32Library.SHFILEINFO shfi = new Shell32Library.SHFILEINFO();
			// A null name with the directory attribute yields the generic folder icon, open or
			// closed according to the flags.
			Shell32Library.SHGetFileInfo(null,
										 Shell32Library.FILE_ATTRIBUTE_DIRECTORY,
										 ref shfi,
										 (uint)Marshal.SizeOf(shfi),
										 flags);

			Icon.FromHandle(shfi.hIcon);	// Load the icon from an HICON handle
			// Now clone the icon, so that it can be successfully stored in an ImageList
			Icon icon = (Icon)Icon.FromHandle(shfi.hIcon).Clone();

			User32Library.DestroyIcon(shfi.hIcon);		// Cleanup

			return icon;
		}
	}

}
