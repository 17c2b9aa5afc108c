using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Drawing.Printing;
using System.Drawing;
using System.Collections;
using System.Text;
using System.IO;
using System.Drawing.Imaging;
using System.Windows.Forms;
using de.alvavex.comod;

namespace Alvavex.EvteVia
{
	/// <summary>
	/// Summary description for PdfPrint.
	/// </summary>
	internal class PdfPrint
	{
		private string			m_Filename;
		private string			_userPassword = "";
		private string			_ownerPassword = "";

		private int				m_JobHandle;
		private string			m_comodErrText = "";
		private int				m_comodErrNr;

		private FormData[]		m_FormData;
		
		private byte[]			_documentData;
		private Stream			_destMemory;
		private static Hashtable	m_ThreadIDToFileConverter = new Hashtable();
		private static Mutex	m_Mutex = new Mutex();
		private Viewer			_viewer;

		private Converter.MemoryOutputCallbackToolbox del;
		private byte[]			tmpData;

		private string			rotationInfo = "";
		private string			nativeDllPath = string.Empty;
		
		internal string Filename
		{
			get { return m_Filename; }
			set { m_Filename = value; }
		}

		internal byte[] DocumentData
		{
			get { return _documentData; }
			set { _documentData = value; }
		}

		internal string UserPassword
		{
			set { _userPassword = value; }
			get { return _userPassword; }
		}
		
		internal string OwnerPassword
		{
			set { _ownerPassword = value; }
			get { return _ownerPassword; }
		}
		
		internal Viewer Viewer
		{
			get { return _viewer; }
			set { _viewer = value; }
		}

		internal Stream DestMemory
		{
			get { return _destMemory; }
		}

		internal int ComodErrNr
		{
			get { return m_comodErrNr; }
		}

		internal string PageRotation
		{
			set{ rotationInfo = value;}
		}

		internal string ComodErrText
		{
			get { return m_comodErrText; }
		}

		/// <summary>
		/// Der Pfad unter dem die Native DLL zu finden ist.
		/// </summary>
		internal string NativeDllPath
		{
			get { return nativeDllPath; }
			set { nativeDllPath = value;}
		}


		/// <summary>
		/// Setzen der Formulardaten
		/// </summary>
		internal FormData[] FormData
		{
			set { m_FormData = value; }
		}

		/// <summary>
		/// Ausdrucken eines Dokuments
		/// </summary>
		/// <param name="a_Dialog">Soll der Windows-Druckauswahldialog angezeigt werden</param>
		/// <param name="a_PrinterName">Name des Druckers (nur relevant, falls DisplayDialog == false)</param>
		internal bool Print(IntPtr a_Handle, bool a_DisplayDialog, String a_PrinterName)
		{
         m_JobHandle = 0;

			// Mitschneiden der TreadID für die korrekte Zuordnung im Remoting
			string tid = Thread.CurrentThread.ManagedThreadId.ToString();
			// The global mutex protects the static map from thread ID to instance that the native
			// callback uses to find this object. Entries are never removed here, so the map keeps
			// a reference to each PdfPrint.
			m_Mutex.WaitOne();
			m_ThreadIDToFileConverter[tid] = this;
			m_Mutex.ReleaseMutex();
         
         AlvavexPdfToolbox alvavexConv = null;
			try
			{
				alvavexConv = new AlvavexPdfToolbox(this._moduleName());
				
				m_JobHandle = alvavexConv.JobCreate();
				alvavexConv.JobSetProperty(m_JobHandle, "LicenseCompany", "<license-company>");
				alvavexConv.JobSetProperty(m_JobHandle, "LicenseKey", "<license-key>");
				// Datenfeld-Koordinaten holen
				alvavexConv.JobSetProperty(m_JobHandle, "GetFieldInfo", "1");

				// An empty printer name leaves printer selection to the toolkit or the dialog.
				if (a_PrinterName != "")
					alvavexConv.JobSetProperty(m_JobHandle, "PrinterName", a_PrinterName);
				
				if (a_Handle != IntPtr.Zero)
					alvavexConv.JobSetProperty(m_JobHandle, "ParentHwnd2", a_Handle.ToInt64().ToString());

				alvavexConv.JobSetProperty(m_JobHandle, "InputFilename", m_Filename);

				// Wenn User-Passwort gesetzt ist, dann PDF verschlüsseln
				if(!string.IsNullOrEmpty(_userPassword))
					alvavexConv.JobSetProperty(m_JobHandle, "EncryptUserPassword", _userPassword);
				// Wenn Owner-Passwort gesetzt ist, dann PDF verschlüsseln
				if(!string.IsNullOrEmpty(_ownerPassword))
					alvavexConv.JobSetProperty(m_JobHandle, "EncryptOwnerPassword", _ownerPassword);

				// Anzeige des Druckdialogs
				if (a_DisplayDialog && alvavexConv.JobShowPrintDialog(m_JobHandle) !=1)
				{
					// Anwender hat Druckauswahl verworfen
					if (m_JobHandle != 0)
						alvavexConv.JobFree(ref m_JobHandle);
			
					alvavexConv = null;
					m_JobHandle = 0;
					// A cancelled print dialog counts as success, not as an error.
					return true;
				}
				// Formulardaten
				if (m_FormData != null && m_FormData.Length > 0)
				{
					_destMemory = new MemoryStream();
					
					// Aufruf der MemoryOutputCallbackToolbox zwingend als CallbackMethode erforderlich
					del = new Converter.MemoryOutputCallbackToolbox(Callback);
					alvavexConv.JobSetProperty(m_JobHandle, "MemoryOutputCallback", Marshal.GetFunctionPointerForDelegate(del).ToString());
					// The thread ID is passed as an ANSI string; Callback reads it back to find
					// this instance in the static map. This buffer is not freed in the shown code.
					IntPtr userdataptr = Marshal.StringToHGlobalAnsi(tid);
					alvavexConv.JobSetProperty(m_JobHandle, "MemoryOutputUserdata", userdataptr.ToString() );

					alvavexConv.JobSetProperty(m_JobHandle, "OutputFormat", "");

					// Stays true only when every non-pseudo field has null data; in that case no
					// merge runs and the memory stream is discarded.
					bool archivFormData = true;
					foreach (FormData formData in m_FormData)
					{
						// Pseudo ist ein Artefakt des EasyPdfView und wird hier nicht benötigt.
						// Es ist hier nur aus Kompatibilitätsgründen vorhanden
						if (formData.Pseudo == false)
						{
							if (formData.Data != null)
							{
								archivFormData = false;

								String data = formData.Data;
								String fieldVal = "FieldValue.";
								fieldVal += formData.Name;

								// Werte wurden mit UTF8-Encoding abgelegt, deshalb auch so schreiben.
								byte[] test = System.Text.Encoding.UTF8.GetBytes(data);
								// If the UTF-8 byte count differs from the character count, the
								// text contains non-ASCII characters and is written as UTF-8.
								// Example: "Müller" gives 7 bytes for 6 characters.
								if ( test.Length != data.Length )
								{
									// Encoding wichtig für korrektes Kodieren von Unicode Zeichen
									alvavexConv.JobSetProperty(m_JobHandle, fieldVal, data, System.Text.Encoding.UTF8);
								}
								else
								{
									// Encoding nicht optimal, aber UTF8-Support wird erst mit Pdf 1.5 eingeführt
									// alle älteren Viewer können nur Unicode-Zeichen von 0-255!
									alvavexConv.JobSetProperty(m_JobHandle, fieldVal, data, System.Text.Encoding.Default);
								}
							}
						}
					}

					if (archivFormData == false)
					{
						// Günstigster Weg : Mergen in print blockiert, alle anderen Vorgehensweisen sind schlechter 
						alvavexConv.JobSetProperty(m_JobHandle, "InputFilename", m_Filename);
						alvavexConv.JobSetProperty(m_JobHandle, "OutputFormat", "FormatPdf");
						alvavexConv.JobMerge(m_JobHandle);
					}
					else
					{ 
						_destMemory.Dispose();
						_destMemory = null;
					}
					// The callback is cleared so that printing does not also write to the memory
					// stream.
					alvavexConv.JobSetProperty(m_JobHandle, "MemoryOutputCallback", "");
				}

				// Damit das Ausgabedokument (Merge) nicht aussehen wie das Inputdokument oder schlechter:
				if (rotationInfo != "")
				{
					alvavexConv.JobSetProperty(m_JobHandle, "PageRotation", rotationInfo);
				}

				if (_destMemory != null)
				{
					_destMemory.Seek(0, SeekOrigin.Begin);
					// MemoryStream -> byte[]
					tmpData = new byte[_destMemory.Length];
					// A short read aborts the print and returns false, without freeing the job.
					if (_destMemory.Read(tmpData, 0, (int)_destMemory.Length) != _destMemory.Length)
					{
						return false;
					}
				
					// The merged PDF is handed to the toolkit as a memory-backed input file name
					// in place of the original file.
					string outputFileName = Global.GetMemoryInputFilename(tmpData);
					alvavexConv.JobSetProperty(m_JobHandle, "InputFilename", outputFileName);

					_destMemory.Dispose();
					_destMemory = null;
				}
				else
				{
					alvavexConv.JobSetProperty(m_JobHandle, "InputFilename", m_Filename);
				}
				alvavexConv.JobSetProperty(m_JobHandle, "OutputFormat", "FormatPrinter");
				alvavexConv.JobJoin(m_JobHandle);
				
				// Verarbeitung freigeben
				alvavexConv.JobFree(ref m_JobHandle);
				m_JobHandle = 0;

				alvavexConv = null;
			}
			catch (AlvavexPdfToolboxException e) 
			{
            Logger.GetNativeLogger().Error("PdfPrint.Print: " + m_Filename, e);
				m_comodErrText = e.ErrorText;
				m_comodErrNr = e.ErrorCode;

				// The job is freed only when one was created; the error code and text are left for
				// the caller to read.
				if ((m_JobHandle != 0) && (alvavexConv != null))
				{
					alvavexConv.JobFree(ref m_JobHandle);
					m_JobHandle = 0;
					alvavexConv = null;
				}

				return false;
			}

			return true;
		}


		private string _moduleName()
		{
			if (!string.IsNullOrEmpty(nativeDllPath))
			{
				// IntPtr.Size selects the native library that matches the process bitness. An
				// empty path returns an empty module name.
				if( IntPtr.Size == 4 )
				{ // 32 bit
					return System.IO.Path.Combine(nativeDllPath, "cibpdf32.dll");
				}
				else if( IntPtr.Size == 8 )
				{ // 64 bit
					return System.IO.Path.Combine(nativeDllPath, "cibpdf64.dll");
				}
				else
				{ //Alles andere
					return System.IO.Path.Combine(nativeDllPath, "cibpdf32.dll");
				}
			}
			return string.Empty;
		}

      private static int Callback(IntPtr textOutput, UIntPtr length, IntPtr userdata, IntPtr error)
		{
         PdfPrint curObj = null;

			try
			{
				// Speziell für ein ordnungsgemäßes Remotingverhalten die Rendezvous- durch ThreadID austauschen
				string tmp = Marshal.PtrToStringAnsi(userdata);

				curObj = (PdfPrint)m_ThreadIDToFileConverter[tmp];

				// When native code reports an error, the buffered output is discarded. Returning 0
				// signals failure to the toolkit.
				if (error != IntPtr.Zero)
				{
					curObj.DestMemory.SetLength(0);
					return 0;
				}

				// A zero-length chunk is accepted as success without writing anything.
				if (length.ToUInt32() == 0)
					return 1;

            // Casting to int assumes each chunk is below 2 GB.
            int lengthInt = (int)length.ToUInt32();

				byte[] tmpdata =new byte[lengthInt];
				Marshal.Copy(textOutput, tmpdata, 0, lengthInt);

            curObj.DestMemory.Write(tmpdata, 0, lengthInt);
				return 1;
			}
			catch(ThreadAbortException)
			{
				return 0;
			}
			catch (Exception ex)
			{
				Logger.GetNativeLogger().Error("PdfSave.Callback", ex);
				if (curObj != null && curObj.Viewer != null)
				{
					curObj.Viewer.ShowMessageBox(MessageBoxId.OpenError, Properties.Resources.PDF2EMFCallbackException + ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			// Other exceptions are logged and the user may be shown a message box, but 1 is still
			// returned, so the toolkit carries on.
			return 1;
		}
	}
}
