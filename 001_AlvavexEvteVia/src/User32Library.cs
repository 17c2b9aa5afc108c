/*
 * Declares user32 interop for window messages, window placement, icon release and the clipboard.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Window, message and clipboard functions of user32.
	/// </summary>
	public class User32Library
	{
		/// <summary>
		/// The same string gives the same message id in every process; zero means failure.
		/// </summary>
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern uint RegisterWindowMessage(string lpString);

		/// <summary>
		/// Blocks until the target window's procedure has handled the message.
		/// </summary>
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

		/// <summary>
		/// System.Drawing.Point holds two ints, so it passes by value in the POINT layout.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr WindowFromPoint(Point point);

		[DllImport("user32.dll")]
		public static extern bool DestroyIcon(IntPtr hIcon);

		[DllImport("user32.dll")]
		public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		[DllImport("user32.dll")]
		public static extern bool GetClientRect(IntPtr hWnd, ref RECT lpRect);

		[DllImport("user32.dll")]
		public static extern bool GetWindowRect(IntPtr hWnd, ref RECT lpRect);

		[DllImport("user32.dll")]
		public static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

		[DllImport("user32.dll")]
		public static extern IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem);

		[DllImport("user32.dll")]
		public static extern bool ScreenToClient(IntPtr hWnd, ref POINT lpPoint);

		[DllImport("user32.dll")]
		public static extern IntPtr GetOpenClipboardWindow();

		/// <summary>
		/// Clipboard calls go in the order OpenClipboard, EmptyClipboard, SetClipboardData,
		/// CloseClipboard; GetOpenClipboardWindow tells which window holds the clipboard open.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool OpenClipboard(IntPtr hWndNewOwner);

		[DllImport("user32.dll")]
		public static extern bool EmptyClipboard();

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern uint RegisterClipboardFormat(string lpszFormat);

		/// <summary>
		/// After a successful call the system owns hMem, so it must not be freed with GlobalFree;
		/// on failure the caller still owns it.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);

		[DllImport("user32.dll")]
		public static extern bool CloseClipboard();
	}
}
