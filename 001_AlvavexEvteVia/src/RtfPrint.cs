/*
 * Prints an RTF or plain-text document through the native AlvavexFormat job interface. Print
 * creates a job and sets its properties: licence values, parent window, printer name, input from
 * DocumentData or Filename, and format. It can then show the job's print dialog, and finally
 * prints and frees the job. When an AlvavexFormatException is raised, Print logs it and keeps its
 * code and text for ComodErrNr and ComodErrText. NativeDllPath and the process bitness decide
 * which native module file is named.
 */
using System;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Alvavex.EvteVia;
using Alvavex.EvteVia.Dialogs;

namespace Alvavex.EvteVia
{
	public class RtfPrint
	{
		private string m_Filename;
		/// <summary>
		/// Set only when a print fails. Print never clears them, so after a later success they
		/// still hold the last error.
		/// </summary>
		private string m_comodErrText = "";
		/// <summary>
		/// Handle of the current native job; it is 0 whenever no job is open.
		/// </summary>
		private int m_JobHandle = 0;
		private int m_comodErrNr = 0;

		private byte[] _documentData;
		internal byte[] DocumentData
		{
			get { return _documentData; }
			set { _documentData = value; }
		}

		private string nativeDllPath = string.Empty;

		internal string Filename
		{
			get { return m_Filename; }
			set { m_Filename = value; }
		}

		private MimeType _sourceMimeType;
		internal MimeType SourceMimeType
		{
			get { return _sourceMimeType; }
			set { _sourceMimeType = value;  }
		}

		internal delegate void GetAnnoOverlay(System.Drawing.Graphics g, System.Drawing.Point p, System.Drawing.Point t, int i);

		internal string NativeDllPath
		{
			get { return nativeDllPath; }
			set { nativeDllPath = value; }
		}

		/* ----------------------------------------------------------- 
		** 
		** NAME     ComodErrNr
		**
		** DECSRIPTION   Get Comod error nr
		**
		** ----------------------------------------------------------- */
		internal int ComodErrNr
		{
			get{return m_comodErrNr;}
		}
		/* ----------------------------------------------------------- 
		** 
		** NAME     ComodErrText
		**
		** DECSRIPTION   Get Comod error text
		**
		** ----------------------------------------------------------- */
		internal string ComodErrText
		{
			get{return m_comodErrText;}
		}

		[DllImport("kernel32.dll", EntryPoint="GlobalLock")]
		private static extern System.IntPtr GlobalLock(System.IntPtr hMem);
		[DllImport("kernel32.dll", EntryPoint="GlobalUnlock")]
		private static extern bool GlobalUnlock(System.IntPtr hMem);
		[DllImport("kernel32.dll", EntryPoint="GlobalFree")]
		private static extern bool GlobalFree(System.IntPtr hMem);
		/// <summary>
		/// Bound by its exact wide-character name. SetLastError lets Marshal.GetLastWin32Error
		/// report why a call failed.
		/// </summary>
		[DllImport("winspool.Drv", EntryPoint="DocumentPropertiesW", SetLastError=true, ExactSpelling=true, CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall)]
		private static extern  int DocumentProperties1 (System.IntPtr hwnd,System.IntPtr hPrinter,[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
			string pDeviceName,System.IntPtr pDevModeOutput,ref System.IntPtr pDevModeInput,int fMode);

#region Printdialog_and_define_DEVMODE_structure_for_landscape
	/// <summary>
	/// Mirrors the Win32 DEVMODE layout field by field. Marshalling follows declaration order, so
	/// the field order must not change.
	/// </summary>
	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = CharSet.Auto)]
		public class DEVMODE 
		{
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst =32)]
			internal string dmDeviceName;
			internal short dmSpecVersion;
			internal short dmDriverVersion;
			internal short dmSize;
			internal short dmDriverExtra;
			internal int dmFields;
			internal short dmOrientation;
			internal short dmPaperSize;
			internal short dmPaperLength;
			internal short dmPaperWidth;
			internal short dmScale;
			internal short dmCopies;
			internal short dmDefaultSource;
			internal short dmPrintQuality;
			internal short dmColor;
			internal short dmDuplex;
			internal short dmYResolution;
			internal short dmTTOption;
			internal short dmCollate;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst = 32)]
			internal string dmFormName;
			internal ushort dmLogPixels;
			internal uint dmBitsPerPel;
			internal uint dmPelsWidth;
			internal uint dmPelsHeight;
			internal uint dmNup;
			internal uint dmDisplayFrequency;
			internal uint dmICMMethod;
			internal uint dmICMIntent;
			internal uint dmMediaType;
			internal uint dmDitherType;
			internal uint dmReserved1;
			internal uint dmReserved2;
			internal uint dmPanningWidth;
			internal uint dmPanningHeight;
		}
		/// <summary>
		/// Has the same fields as DEVMODE but sets no CharSet, so its strings use the default ANSI
		/// marshalling.
		/// </summary>
		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
			public class DEVMODEA
		{
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst = 32)]
			internal string dmDeviceName;
			internal short dmSpecVersion;
			internal short dmDriverVersion;
			internal short dmSize;
			internal short dmDriverExtra;
			internal int dmFields;
			internal short dmOrientation;
			internal short dmPaperSize;
			internal short dmPaperLength;
			internal short dmPaperWidth;
			internal short dmScale;
			internal short dmCopies;
			internal short dmDefaultSource;
			internal short dmPrintQuality;
			internal short dmColor;
			internal short dmDuplex;
			internal short dmYResolution;
			internal short dmTTOption;
			internal short dmCollate;
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst =32)]
			internal string dmFormName;
			internal ushort dmLogPixels;
			internal uint dmBitsPerPel;
			internal uint dmPelsWidth;
			internal uint dmPelsHeight;
			internal uint dmNup;
			internal uint dmDisplayFrequency;
			internal uint dmICMMethod;
			internal uint dmICMIntent;
			internal uint dmMediaType;
			internal uint dmDitherType;
			internal uint dmReserved1;
			internal uint dmReserved2;
			internal uint dmPanningWidth;
			internal uint dmPanningHeight;
		}
#endregion

		internal bool Print(IntPtr a_Handle, bool a_DisplayDialog, string a_PrinterName, GetAnnoOverlay getAnnoOverlay)
		{
			m_JobHandle = 0;
			de.alvavex.comod.AlvavexFormat t_AlvavexFormat = null;
			try
			{
				IntPtr t_ParentHwnd;

				// The module name is empty when NativeDllPath is unset; see _moduleName.
				t_AlvavexFormat = new de.alvavex.comod.AlvavexFormat(_moduleName());
				m_JobHandle = t_AlvavexFormat.JobCreate();
				t_AlvavexFormat.JobSetProperty(m_JobHandle,"LicenseCompany","<LICENSE_COMPANY>");
				t_AlvavexFormat.JobSetProperty(m_JobHandle,"LicenseKey","<LICENSE_KEY>");
				if(a_Handle != System.IntPtr.Zero)
				{
					// The window handle is written into a pointer-sized block, and the block's
					// address is passed to the job. The block is freed right after the call, so it
					// lives only for the JobSetPropertyIntPtr call.
					t_ParentHwnd = Marshal.AllocHGlobal(IntPtr.Size);
					if(IntPtr.Size == 8)
					{
						Marshal.WriteInt64(t_ParentHwnd, (Int64)a_Handle);
					}
					else
					{
						Marshal.WriteInt32(t_ParentHwnd, (Int32)a_Handle);
					}
					t_AlvavexFormat.JobSetPropertyIntPtr(m_JobHandle,"ParentHwnd",t_ParentHwnd);
					Marshal.FreeHGlobal(t_ParentHwnd);
				}
				// PrinterName is set only for a name other than the empty string.
				if(a_PrinterName != "")
				{
					t_AlvavexFormat.JobSetProperty(m_JobHandle,"PrinterName",a_PrinterName);
				}
				// In-memory data takes precedence over the file: Filename is used only when
				// DocumentData is null.
				if (_documentData != null)
				{
					string t_inputAdr = Global.GetMemoryInputMemoryAddress(_documentData);
					t_AlvavexFormat.JobSetProperty(m_JobHandle,"InputMemoryAddress", t_inputAdr);
				}else{
					t_AlvavexFormat.JobSetProperty(m_JobHandle,"InputFilename",m_Filename);
				}
				string format = MapMimeType2ComodType(_sourceMimeType);
				t_AlvavexFormat.JobSetProperty(m_JobHandle,"InputFormat", format );

				if(a_DisplayDialog)
				{
					int t_Status;
					t_Status = t_AlvavexFormat.JobShowPrintDialog(m_JobHandle);
					// Any status other than 1 frees the job and returns true, so this path is not
					// reported as an error.
					if(t_Status != 1)
					{
						t_AlvavexFormat.JobFree(ref m_JobHandle);
						t_AlvavexFormat = null;
						m_JobHandle = 0;
						return true;
					}
				}
				// Both pointers are set to zero before JobPrint is called.
				t_AlvavexFormat.JobSetPropertyIntPtr(m_JobHandle,"AbortDlg",System.IntPtr.Zero);
				t_AlvavexFormat.JobSetPropertyIntPtr(m_JobHandle,"CallbackPointer",System.IntPtr.Zero);
				t_AlvavexFormat.JobPrint(m_JobHandle);
				t_AlvavexFormat.JobFree(ref m_JobHandle);
				m_JobHandle = 0;
				t_AlvavexFormat = null;
			}
			catch(de.alvavex.comod.AlvavexFormatException err)
			{
				Logger.GetNativeLogger().Error("RtfPrint.Print: " + m_Filename, err);
				m_comodErrText = err.ErrorText;
				m_comodErrNr = err.ErrorCode;
				// The format object is null only if construction failed, so the job is freed only
				// when one may exist.
				if (t_AlvavexFormat != null)
				{
					t_AlvavexFormat.JobFree(ref m_JobHandle);
					m_JobHandle = 0;
				}
				// Returns false only for AlvavexFormatException; any other exception passes to the
				// caller.
				return false;
			}
			return true;
		}

		private string MapMimeType2ComodType(MimeType mt)
		{
			// MimeType.TEXT maps to "FormatText". Every other type falls back to "FormatRtf".
			switch (mt)
			{
				case MimeType.TEXT:
					return "FormatText";
				default:
					return "FormatRtf";
			}
		}

		private void SetIntProperty(de.alvavex.comod.AlvavexFormat t_AlvavexFormat,
			int t_JobHandle, string prop_nam, int value)
		{
			// Writes the int into a pointer-sized block. On 64-bit the int is widened with sign
			// extension, so -1 becomes all ones across 8 bytes. The block is freed after the call.
			IntPtr t_Data = Marshal.AllocHGlobal(IntPtr.Size);
			if(IntPtr.Size == 8)
			{
				Marshal.WriteInt64(t_Data, value);
			}
			else
			{
				Marshal.WriteInt32(t_Data, value);
			}
			t_AlvavexFormat.JobSetPropertyIntPtr(t_JobHandle,prop_nam,t_Data);
			Marshal.FreeHGlobal(t_Data);
		}

        private string _moduleName()
        {
            // Chooses the module by pointer size: 4 bytes picks the 32-bit file name, 8 picks the
            // 64-bit one, and anything else falls back to the 32-bit one. Example: in a 64-bit
            // process with NativeDllPath "lib", the result is "lib\cibprt64.dll".
            if (!string.IsNullOrEmpty(nativeDllPath))
            {
                switch (IntPtr.Size)
                {
                    case 4:
                        return Path.Combine(nativeDllPath, "cibprt32.dll");
                    case 8:
                        return Path.Combine(nativeDllPath, "cibprt64.dll");
                    default:
                        return Path.Combine(nativeDllPath, "cibprt32.dll");
                }
            }
            // With no path set, an empty string is returned.
            return string.Empty;
        }
	}
}
