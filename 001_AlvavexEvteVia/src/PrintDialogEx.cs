using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Printing;
using Alvavex.EvteVia.Controls;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// PrintDialogEx allows the developer to show a standard print dialog box with a 
	/// user controled panel that allows the user to select extra options.
	/// The dialog is shown using the comdlg32 PrintDlg function.
	/// </summary>
	public sealed class PrintDialogEx
    : IDisposable
	{
		#region Private Constants

		private const int _PRINTRANGE_PANEL_ID	= 1072;
		private const int _OK_BUTTON_ID			= 1 ;
		private const int _CANCEL_BUTTON_ID		= 2 ;
		private const int _PANEL_GAP_FACTOR		= 3 ;

		#endregion

		#region PrintDialog Flags Class

		#region Class
		/// <summary>
		/// Bit values passed in PRINTDLG.Flags; the PD_ALLPAGES, PD_SELECTION and PD_PAGENUMS bits
		/// are also read back after the dialog closes to tell which range the user chose.
		/// </summary>
		internal class PrintFlag
		{
			public const int PD_ALLPAGES				= 0 ; //The All option button is selected.
			public const int PD_SELECTION				= 1 ; //The Selection option button is selected.
			public const int PD_PAGENUMS				= 2 ; //The Pages option button is selected.
			public const int PD_NOSELECTION				= 4 ; //Disables the Selection option button.
			public const int PD_NOPAGENUMS				= 8 ; //Disables the Pages option button and the associated edit control.
			public const int PD_COLLATE					= 16 ; //Enables the Collate check box.
			public const int PD_PRINTTOFILE				= 32  ;//The Print to File check box is checked.
			public const int PD_PRINTSETUP				= 64 ; //The dialog box is the PrintSetup dialog box.
			public const int PD_NOWARNING				= 128 ; //Prevents the warning message from being displayed when there is no default printer.
			public const int PD_RETURNDC				= 256 ; //Returns a device context for the printer selection made in the dialog box.
			public const int PD_RETURNIC				= 512 ; //Returns an information context for the printer selection made in the dialog box.
			public const int PD_RETURNDEFAULT			= 1024 ;//Returns defaults for the printer device; that is, the DEVNAMES and DEVMODE structures associated with the hDevNames and hDevMode members are filled in without displaying the dialog box.
			public const int PD_SHOWHELP				= 2048 ;//Causes the dialog box to display the Help button. The hwndOwner member must not be NULL if this flag is set.
			public const int PD_ENABLEPRINTHOOK			= 4096 ;//Enables the hook procedure specified in the lpfnPrintHook member of this structure. This flag is used only for compatibility with 16-bit Windows-based applications. Win32-based applications should use message crackers.
			public const int PD_ENABLESETUPHOOK			= 8192 ;//Enables the hook procedure specified in the lpfnSetupHook member of this structure. This flag is used only for compatibility with 16-bit Windows-based applications. Win32-based applications should use message crackers.
			public const int PD_ENABLEPRINTTEMPLATE		= 16384 ;//Causes the system to create the dialog box from the dialog box template identified by the lpPrintTemplateName member.
			public const int PD_ENABLESETUPTEMPLATE		= 32768 ;//Causes the system to create the dialog box from the dialog box template identified by the lpSetupTemplateName member.
			public const int PD_ENABLEPRINTTEMPLATEHANDLE = 65536 ;//Indicates that the hPrintTemplate member identifies a data block that contains a pre-loaded dialog box template. The system ignores lpPrintTemplateName if this flag is specified.
			public const int PD_ENABLESETUPTEMPLATEHANDLE = 131072 ;// Indicates that the hSetupTemplate member identifies a data block that contains a pre-loaded dialog box template. The system ignores lpSetupTemplateName if this flag is specified.
			public const int PD_USEDEVMODECOPIES		= 262144 ;//Disables the Number of Copies control if the device driver supports multiple copies. Check the dmCopies member of the DEVMODE structure to see if the device driver supports multiple copies.
			/// <summary>
			/// Same value as PD_USEDEVMODECOPIES, so setting either one sets the same bit.
			/// </summary>
			public const int PD_USEDEVMODECOPIESANDCOLLATE = 262144 ;//Disables the Number of Copies control and the Collate check box if the device driver supports multiple copies and collation. Check the dmCopies and dmCollate member of the DEVMODE structure to see if the device driver supports multiple copies and collation.
			public const int PD_DISABLEPRINTTOFILE		= 524288 ;//Disables the Print to File check box.
			public const int PD_HIDEPRINTTOFILE			= 1048576 ;//Hides the Print to File check box.
			public const int PD_NONETWORKBUTTON			= 2097152 ;//Hides and disallows access to the Network button.
		}
		#endregion

		#endregion

		#region Windows Structs

		#region WindowMessage Class
		internal class WindowMessage
		{
			public const ushort InitDialog	= 0x0110;
			public const ushort Size		= 0x0005;
			public const ushort Notify		= 0x004e;
		}
		#endregion

		#region NMHDR Struct
		/// <summary>
		/// Explicit offsets assume 4-byte pointers, so this layout only matches a 32-bit process.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		internal struct NMHDR
		{
			[FieldOffset(0)]
			public IntPtr	hWndFrom;
			[FieldOffset(4)]
			public ushort	idFrom;
			[FieldOffset(8)]
			public ushort	code;
		}
		#endregion

		#region OfNotify Struct
		/// <summary>
		/// The offsets continue the 32-bit NMHDR layout above, so ipOfn follows the 12-byte header.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		internal struct OfNotify
		{
			[FieldOffset(0)]
			public NMHDR	hdr;
			[FieldOffset(12)]
			public IntPtr	ipOfn;
			[FieldOffset(16)]
			public IntPtr	ipFile;
		}
		#endregion

		#region PRINTDLG Struct
		/// <summary>
		/// Pack = 1 makes the managed layout match the packed native PRINTDLG, and lStructSize is
		/// computed from this same layout, so reordering or retyping a field changes what PrintDlg
		/// receives.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto), ComVisibleAttribute(false)]
		internal class PRINTDLG
		{
			public int		lStructSize;
			public IntPtr	hwndOwner;
			public IntPtr	hDevMode;
			public IntPtr	hDevNames;
			public IntPtr	hDC = IntPtr.Zero;
			public int		Flags;
			public Int16	FromPage;
			public Int16	ToPage;
			public Int16	MinPage;
			public Int16	MaxPage;
			public Int16	Copies;
			public IntPtr	hInstance = IntPtr.Zero;
			public IntPtr	lCustData = IntPtr.Zero;
			/// <summary>
			/// Marshalled as a function pointer; the delegate is held in this field for the life of
			/// the object so it is not collected while the dialog calls back into it.
			/// </summary>
			public PrintHookProc lpfnPrintHook;
			public IntPtr	lpfnSetupHook = IntPtr.Zero;
			public IntPtr	lpPrintTemplateName = IntPtr.Zero;
			public IntPtr	lpSetupTemplateName = IntPtr.Zero;
			public IntPtr	hPrintTemplate = IntPtr.Zero;
			public IntPtr	hSetupTemplate = IntPtr.Zero;
		}
		#endregion

		#region PRINTPAGERANGE Struct
		[StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Auto), ComVisibleAttribute(false)]
		internal class PRINTPAGERANGE
		{
			public int nFromPage;
			public int nToPage;
		}
		#endregion
		#endregion

		#region Windows API

		[DllImport("comdlg32.dll", EntryPoint = "PrintDlg", CharSet = CharSet.Auto)]
		private static extern bool PrintDlg([In, Out] PRINTDLG lppd);

		#endregion

		#region Callback Delegates

		/// <summary>
		/// The signature must match the lpfnPrintHook callback PrintDlg invokes; a zero return lets
		/// the default dialog procedure handle the message.
		/// </summary>
		internal delegate IntPtr PrintHookProc(IntPtr hWnd, ushort msg, int wParam, int lParam);

		#endregion

		#region Private Variables

		/// <summary>
		/// The annotation panel that is reparented into the print dialog; the PrintAnnotations
		/// property and the hook all cast it back to PrintAnnotationControl.
		/// </summary>
		private	Control		_userControl = new PrintAnnotationControl();
		private PRINTDLG	_pd;
		private PrinterSettings _Settings = new PrinterSettings();
		private IntPtr		m_Parent = IntPtr.Zero;
		private bool		m_bAllowPrintToFile = true;
        private bool m_bAllowSomePages = false;
        private bool m_bAllowSelection = false;
        private bool m_bShowHelp = false;
		#endregion

		#region Class Constructors/Destractor

		/// <summary>
		/// Builds the PRINTDLG once and attaches the hook; the same structure is reused on every
		/// ShowDialog call.
		/// </summary>
		public PrintDialogEx()
		{
			//
			// Initialize the printdialog class.
			//
			_pd = new PRINTDLG();
			//
			// Setup the PRINTDLG structure.
			//
			_pd.lStructSize = Marshal.SizeOf(_pd);

			//
			// Setup the callback delegates.
			//  
			_pd.lpfnPrintHook = new PrintHookProc(PrintHookProcImpl);			
		}
		#endregion

		#region Properties

		public PrinterSettings PrinterSettings
		{
			get{return _Settings;}
			set{_Settings = value;}
		}

		/// <summary>
		/// Gets or Sets the parent windows handle.
		/// </summary>
		public IntPtr ParentHWND
		{
			get{return m_Parent;}
			set{m_Parent = value;}
		}

        /// <summary>
		/// Gets or Sets a value indicating whether to allow a print to file request from the user interface.
		/// </summary>
		public bool AllowPrintToFile
		{
			get{return m_bAllowPrintToFile;}
			set{m_bAllowPrintToFile = value;}
		}

        /// <summary>
        /// gets or sets a flag indicating whether to allow the user to select from specific pages.
        /// </summary>
        public bool AllowSomePages
        {
            get { return m_bAllowSomePages; }
            set { m_bAllowSomePages = value; }
        }
        /// <summary>
        /// gets or sets a flag indicating whether to allow the user to print the current selection.
        /// </summary>
        public bool AllowSelection
        {
            get { return m_bAllowSelection; }
            set { m_bAllowSelection = value; }
        }
        /// <summary>
        /// gets or sets a flag that determines if the Help button of the print dialog is displayed.
        /// </summary>
        public bool ShowHelp
        {
            get { return m_bShowHelp; }
            set { m_bShowHelp = value; }
        }
        /// <summary>
        /// gets or sets the annotations to be printed
        /// </summary>
        public PrintAnnotations PrintAnnotations
        {
            get { return ((PrintAnnotationControl)_userControl).Selection; }
            set { ((PrintAnnotationControl)_userControl).Selection = value; }
        }

		#endregion

		#region Public Functions

		/// <summary>
		/// Shows the print dialog with the annotation panel attached, copies the chosen printer,
		/// print-to-file setting and page range back into PrinterSettings, and returns OK only when
		/// PrintDlg returns true.
		/// </summary>
		public DialogResult ShowDialog()
		{
			_pd.hwndOwner = m_Parent;
			// GetHdevmode and GetHdevnames allocate new global memory blocks, and the GlobalFree
			// calls below release the handles PrintDlg hands back. Mono's PrinterSettings has no
			// device mode or names (they throw): there the answer and flags are handed on and the
			// settings keep their printer.
			if (!GdiplusMethods.RunsOnMono)
			{
				_pd.hDevMode = _Settings.GetHdevmode();
				_pd.hDevNames = _Settings.GetHdevnames();
			}

			//
			// Setup start flags (hook and device copies).
			//
			_pd.Flags = PrintFlag.PD_USEDEVMODECOPIES | PrintFlag.PD_ENABLEPRINTHOOK ;

			setFlag(ref _pd.Flags, PrintFlag.PD_HIDEPRINTTOFILE, !AllowPrintToFile ) ;
            setFlag(ref _pd.Flags, PrintFlag.PD_SHOWHELP, ShowHelp);
            setFlag(ref _pd.Flags, PrintFlag.PD_NOSELECTION, !AllowSelection);
            setFlag(ref _pd.Flags, PrintFlag.PD_NOPAGENUMS, !AllowSomePages);

            _pd.MinPage = 1;
            // The Pages range the user may type is limited to 1 through 255.
            _pd.MaxPage = 255;

			//
			// Show the dialog and record if the user clicked ok or cancel.
			//
			bool bResult = PrintDlg(_pd);

			// The settings are copied back even on cancel, so the current values are written back
			// into PrinterSettings whichever button was pressed.
			if (!GdiplusMethods.RunsOnMono)
			{
				_Settings.SetHdevmode(_pd.hDevMode);
				_Settings.SetHdevnames(_pd.hDevNames);
			}
			_Settings.PrintToFile = ((_pd.Flags & PrintFlag.PD_PRINTTOFILE) == 0)?false:true;
			// PD_PAGENUMS is tested before PD_SELECTION, so if both bits are set the range is
			// taken as SomePages.
			if ((_pd.Flags & PrintFlag.PD_PAGENUMS) != 0)
			{
				_Settings.FromPage = _pd.FromPage;
				_Settings.ToPage = _pd.ToPage;
				_Settings.PrintRange = PrintRange.SomePages;
			}
			else if ((_pd.Flags & PrintFlag.PD_SELECTION) != 0)
			{
				_Settings.PrintRange = PrintRange.Selection;
			}
			else
			{
				_Settings.PrintRange = PrintRange.AllPages;
			}

			//
			// Release the printer device context and structures.
			//
			Kernel32Library.GlobalFree(_pd.hDevMode);
			// After this the handles in _pd are released and must not be used until the next
			// ShowDialog assigns new ones.
			Kernel32Library.GlobalFree(_pd.hDevNames);

			//
			// Return based on the dialog result from the user.
			//
			if (bResult)
				return DialogResult.OK;
			else
				return DialogResult.Cancel;
		}

		#endregion

		#region Private Functions
		/// <summary>
		/// Sets the bits of nValue in nFlag when bSet is true and clears them otherwise.
		/// </summary>
		private bool setFlag(ref int nFlag, int nValue, bool bSet)
		{
			bool bRet = true ;
			try
			{
				if (bSet)
				{
					nFlag |= nValue ;
				}
				else
				{
					nFlag &= ~nValue ;
				}
			}
			catch (Exception)
			{
				bRet = false ;
			}
			return bRet ;
		}
		#endregion

		#region Delegate Implementation

		/// <summary>
		/// The print dialog calls this for its messages; only WM_INITDIALOG is handled, and every
		/// path returns zero so the dialog keeps its default handling.
		/// </summary>
		internal IntPtr PrintHookProcImpl(IntPtr hPrintDlgWnd, ushort msg, int wParam, int lParam)
		{
			//
			// Make sure where are a valid window handle.
			//
			if (hPrintDlgWnd == IntPtr.Zero)
			{
				//
				// Ignore this call.
				//
				return IntPtr.Zero;
			}
			
			//
			// Switch on the message sent by the root window.
			//
			switch (msg)
			{
				case WindowMessage.Size :
					break ;
				case WindowMessage.Notify :
					break;
				case WindowMessage.InitDialog :
				{
						// The panel becomes a child of the print dialog before layout, so the
						// coordinates given to MoveWindow are relative to the dialog's client
						// area.
						User32Library.SetParent(((PrintAnnotationControl)_userControl).Handle,hPrintDlgWnd);
						FindAndResizePanels(hPrintDlgWnd);
						break;
				}
				default :
				{
					return IntPtr.Zero;
				}
			}

			//
			// Return success.
			//
			return IntPtr.Zero;
		}

		/// <summary>
		/// Makes the dialog taller by the panel height plus twice the gap factor, puts the panel
		/// below the print range group, and moves OK and Cancel down by the same amount. For
		/// example, with a 100-pixel panel the dialog and both buttons move down 100 + 2 * 3 = 106
		/// pixels.
		/// </summary>
		private void FindAndResizePanels(IntPtr hPrintDlgWnd)
		{
			//
			// Get the user controled panel client rect.
			//
			RECT lpClientRect;
			lpClientRect = new RECT();
			User32Library.GetClientRect(((PrintAnnotationControl)_userControl).Handle, ref lpClientRect);
			int iHeight = lpClientRect.Bottom - lpClientRect.Top ;
			
			//
			// Resize the root window to accommodate the user control.
			//
			RECT lpRect;	
			lpRect = new RECT();
			User32Library.GetWindowRect(hPrintDlgWnd, ref lpRect);
			User32Library.MoveWindow(hPrintDlgWnd, lpRect.Left, lpRect.Top, lpRect.Right - lpRect.Left, 
				(lpRect.Bottom - lpRect.Top) + 2 * _PANEL_GAP_FACTOR + iHeight, true);

			//
			// Get the client rect of the root window.
			//
			RECT lpRootClientRect;
			lpRootClientRect = new RECT( );
			User32Library.GetClientRect(hPrintDlgWnd, ref lpRootClientRect);
			
			//
			// Get the client rect of the dialog (in the client coord of the root).
			//
			Rectangle lpRootClientDialogBBox = new Rectangle(
				lpRootClientRect.Left,
				lpRootClientRect.Top ,
				lpRootClientRect.Right - lpRootClientRect.Left,
				lpRootClientRect.Bottom - lpRootClientRect.Top
				);
			
			//
			// Get the 'Pages' radio button and its panel.
			//
			IntPtr hRangeControlWnd = User32Library.GetDlgItem(hPrintDlgWnd, _PRINTRANGE_PANEL_ID);
			// If the range control is not found this gives an empty rectangle, and the panel is
			// then placed near the dialog's top-left corner.
			Rectangle rcRange = GetControlBBox(hRangeControlWnd, hPrintDlgWnd);
			
			//
			// Calculate the client rect of the panel.
			//
			Rectangle lpRootClientPanelBBox = new Rectangle(
				rcRange.Left,
				rcRange.Bottom + 2 * _PANEL_GAP_FACTOR ,
				rcRange.Width ,
				iHeight
				);
			
			//
			// Layout the child window.
			//
			User32Library.MoveWindow(
				((PrintAnnotationControl)_userControl).Handle, 
				lpRootClientPanelBBox.X, 
				lpRootClientPanelBBox.Y,
				lpRootClientPanelBBox.Width, 
				lpRootClientPanelBBox.Height, 
				true);

			//
			// Get the cancel button.
			//
			IntPtr hCancelControlWnd = User32Library.GetDlgItem(hPrintDlgWnd, _CANCEL_BUTTON_ID);
			if (hCancelControlWnd != IntPtr.Zero)
			{
				Rectangle lpOKBBox = GetControlBBox(hCancelControlWnd, hPrintDlgWnd);
				
				//
				// Move the window down.
				//
				User32Library.MoveWindow(
					hCancelControlWnd, 
					lpOKBBox.X, 
					lpOKBBox.Y + 2 * _PANEL_GAP_FACTOR + iHeight, 
					lpOKBBox.Width, 
					lpOKBBox.Height, 
					true);
			}

			//
			// Get the ok button.
			//
			IntPtr hOKControlWnd = User32Library.GetDlgItem(hPrintDlgWnd, _OK_BUTTON_ID);
			if (hOKControlWnd != IntPtr.Zero)
			{
				Rectangle lpOKBBox = GetControlBBox(hOKControlWnd, hPrintDlgWnd);
				
				//
				// Move the window down.
				//
				User32Library.MoveWindow(
					hOKControlWnd, 
					lpOKBBox.X, 
					lpOKBBox.Y + 2 * _PANEL_GAP_FACTOR + iHeight, 
					lpOKBBox.Width, 
					lpOKBBox.Height, 
					true);
			}
		}

		/// <summary>
		/// Converts a control's screen rectangle into the parent's client coordinates; a zero
		/// handle gives an empty rectangle at the origin.
		/// </summary>
		private Rectangle GetControlBBox(IntPtr hControlWnd, IntPtr hParentWnd)
		{
			Rectangle lpControlBBox = new Rectangle(0, 0, 0, 0);
			if (hControlWnd != IntPtr.Zero)
			{
				RECT lpRect;
				lpRect = new RECT();
				User32Library.GetWindowRect(hControlWnd, ref lpRect);

				POINT lpPoint;
				lpPoint.X = lpRect.Left;
				lpPoint.Y = lpRect.Top;
				User32Library.ScreenToClient(hParentWnd, ref lpPoint); 
				
				POINT lpPoint2;
				lpPoint2.X = lpRect.Right;
				lpPoint2.Y = lpRect.Bottom;
				User32Library.ScreenToClient(hParentWnd, ref lpPoint2); 

				lpControlBBox.X = lpPoint.X;
				lpControlBBox.Width = lpPoint2.X - lpPoint.X;

				lpControlBBox.Y = lpPoint.Y;
				lpControlBBox.Height = lpPoint2.Y - lpPoint.Y;
			}

			return lpControlBBox;
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			this.Dispose(true);
		}

		/// <summary>
		/// Has no body, so disposing releases nothing, including the annotation control.
		/// </summary>
		public void Dispose(bool disposing)
		{
		}

		#endregion
	}
}
