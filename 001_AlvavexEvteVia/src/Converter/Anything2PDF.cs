/*
 * Converts a source file to PDF by driving an external print-to-PDF API. Convert first makes sure
 * a destination path exists, using GenerateTmpDestFile to create a temp name when none was set. It
 * then creates the API object through CreateConverter, configures a job with the input and output
 * paths, prints, waits and checks the job status. Job settings read before the run are written
 * back in a finally block, which also frees the job handle. On success FileCompleted hands the
 * destination file to subscribers, and setting IsStopped drops every event subscriber.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using de.alvavex.comod;

namespace Alvavex.EvteVia.Converter
{

	/// <summary>
	/// Only the destination type is fixed to PDF; both accessors of SourceMimeType throw
	/// NotSupportedException.
	/// </summary>
	public class Anything2PDF : IFileConverter
	{
		
		public event FileConverterEventHandler PageCompleted;
		public event FileConverterEventHandler FileCompleted;
		public event FileConverterEventHandler OnConvertError;


		/// <summary>
		/// Änderung des DefaultDrucker
		/// Da blind kann hier so nichts verifiziert werden
		/// </summary>
		/// <param name="Name"></param>
		/// <returns></returns>
		[DllImport("winspool.drv", CharSet=CharSet.Auto, SetLastError=true)]

		private static extern bool SetDefaultPrinter(string Name); 
	
	
        public MimeType SourceMimeType
        {
            // Any read or write throws, so code that queries SourceMimeType on every
            // IFileConverter must handle this class separately.
            get { throw new System.NotSupportedException(); }
            set { throw new System.NotSupportedException(); }
        }

        public MimeType DestMimeType
        {
            get { return Alvavex.EvteVia.MimeType.PDF; }
            set { throw new System.NotSupportedException(); }
        }

        string m_sourceFileName = string.Empty;
		string m_destFileName = string.Empty;

        public string SourceFileName
		{get{return m_sourceFileName;} set{m_sourceFileName=value;}}

		public string DestFileName
		{get{return m_destFileName;} set{m_destFileName=value;}}


		string m_ComodErrText = string.Empty;

		/// <summary>
		/// Always 0; failures show up only in ComodErrText and in the bool that Convert returns.
		/// </summary>
		public int ComodErrNr
		{get{return 0;}}

		public string ComodErrText
		{get{return m_ComodErrText;}}

		string nativeDllPath = string.Empty;
		public string NativeDllPath
		{get{return nativeDllPath;} set{nativeDllPath=value;}}


		bool _isStopped;
		public bool IsStopped
		{
			get{return _isStopped;}
			// Setting true clears all three event invocation lists; setting false afterwards does
			// not restore them, so listeners must subscribe again.
			set
			{
				_isStopped=value;
				if (_isStopped)
				{
					FileCompleted=null;
					OnConvertError=null;
					PageCompleted=null;
				}
			}
		}
		private Viewer _viewer;
        public Viewer Viewer
        { get { return this._viewer; } set { this._viewer = value; } }

        /// <summary>
        /// Data and DocumentData ignore writes and always return null, so this converter reads its
        /// input only from SourceFileName.
        /// </summary>
        public object Data
        { get{return null;} set{;}}

        public byte[] DocumentData
        { get { return null; } set { ; } }


        string requestedPages = string.Empty;
        string _requestedPage = string.Empty;
        /// <summary>
        /// RequestedPages and PagesToConvert are stored in separate fields.
        /// </summary>
        public string RequestedPages { get { return this._requestedPage; } set { this._requestedPage = value; } }

        // nicht code - nur von aussen gesetzt...
		int m_InsertAtPageNr;
		/// <summary>
		/// Passed through unchanged into the FileCompleted event arguments.
		/// </summary>
		public int InsertAtPageNr
		{get{return m_InsertAtPageNr;} set{m_InsertAtPageNr=value;}}

		public string PagesToConvert //seitennummer..
		{get{return this.requestedPages;} set{this.requestedPages=value;}}


		public Anything2PDF()
		{
		}

		/// <summary>
		/// Each read builds a new API instance through CreateConverter, and a failed read
		/// overwrites ComodErrText.
		/// </summary>
		public bool IsBrewerAvailable
		{
			get
			{
				return !(this.CreateConverter()==null);
			}
		}


		//	**************************************************
		//	Create PDF from file
		//	we create also tempfile
		//	**************************************************

		public bool Convert()
		{
			// An empty destination gets a generated temp path; if that fails, Convert returns
			// false without raising any event.
			if (this.m_destFileName==string.Empty)
			{
				if(!this.GenerateTmpDestFile())
				{
					return false;
				}
			}

			bool fReturn = true; 
			AlvavexPdfBrewerAPI alvavexPdfBrewerAPI=null;
			alvavexPdfBrewerAPI=this.CreateConverter();
			if (alvavexPdfBrewerAPI==null)
			{
				return false;
			}
            // JobCreate runs before the try block, so an exception from it reaches the caller
            // instead of turning into a false result.
            int JobHandle = alvavexPdfBrewerAPI.JobCreate(true);

			string sDefaultPrinter = string.Empty;;
			string sCompany = string.Empty; ;
			string sLicenseKey = string.Empty;;
			string sAppPath = string.Empty;;
			string sTargetDir= string.Empty;;
			string sSaveAction = string.Empty;;
			string sFileExistsAction = string.Empty;;
			string sStartAction= string.Empty;
			string sStationeryEnabled = string.Empty;

			try
			{
				alvavexPdfBrewerAPI.JobSetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_LicenseCompany, "ALVAVEX pdf brewer API für ALVAVEX image Integration");
				alvavexPdfBrewerAPI.JobSetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_LicenseKey, "<LICENSE-KEY>");
				alvavexPdfBrewerAPI.JobSetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_ApplicationFilename, "");
                DevModeProperty DevModeProperty = 0;
				alvavexPdfBrewerAPI.JobInitDevModeProperty(JobHandle, 0, ref DevModeProperty);

				//reset used properties for restoring at ending
				sTargetDir=alvavexPdfBrewerAPI.JobGetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_DestinationDirectoryOrFilename);
				// These values are captured before they are overwritten below so the finally block
				// can write them back; any value that reads as empty is not restored.
				sAppPath=alvavexPdfBrewerAPI.JobGetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_ApplicationFilename);
				sSaveAction=alvavexPdfBrewerAPI.JobGetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_SaveAction);
				sFileExistsAction=alvavexPdfBrewerAPI.JobGetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_FileExistsAction);
				sStartAction=alvavexPdfBrewerAPI.JobGetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_StartAction);
				sStationeryEnabled=alvavexPdfBrewerAPI.JobGetProperty(JobHandle,"StationeryEnabled");
				
				
				alvavexPdfBrewerAPI.JobSetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_InputFilename, this.m_sourceFileName);
				alvavexPdfBrewerAPI.JobSetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_DestinationDirectoryOrFilename, this.m_destFileName); 
				alvavexPdfBrewerAPI.JobSetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_SaveAction, "2");// =fill temporary folder with files 
				alvavexPdfBrewerAPI.JobSetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_FileExistsAction, "4");
				alvavexPdfBrewerAPI.JobSetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_StartAction, "0");
				alvavexPdfBrewerAPI.JobSetProperty(JobHandle,"StationeryEnabled","0");
				
				// Start, print and wait have to run in this order, because the status read
				// afterwards is what decides success.
				alvavexPdfBrewerAPI.JobStart(JobHandle);
				// print from desktop
				alvavexPdfBrewerAPI.JobPrint(JobHandle);
				//Wait 30 seconds for finishing print from desktop
				alvavexPdfBrewerAPI.JobWaitFor(JobHandle, 30000);
				string jobstatus = alvavexPdfBrewerAPI.JobGetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_JobStatus);

				// Only the exact string JobPrinted counts as success. Any other status, including
				// one left when the 30-second wait expires first, is copied into ComodErrText and
				// makes Convert return false.
				if (jobstatus != "JobPrinted")
				{
					this.m_ComodErrText = "Jobstatus: " + jobstatus;
					fReturn = false;
				}
			}
			catch (Exception)
			{
				// Exceptions from the job calls are discarded, and ComodErrText is not updated
				// here, so it can still hold an earlier message.
				fReturn = false;
			}
			finally
			{
				// restore previous settings in ALVAVEXBroewer API
				try
				{
					//reset used properties for restoring at ending
					if (sSaveAction != string.Empty)
					{
						alvavexPdfBrewerAPI.JobSetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_SaveAction, sSaveAction);
					}
					if (sFileExistsAction != string.Empty)
					{
						alvavexPdfBrewerAPI.JobSetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_FileExistsAction, sFileExistsAction);
					}
					if (sStartAction != string.Empty)
					{
						alvavexPdfBrewerAPI.JobSetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_StartAction, sStartAction);
					}
					if (sTargetDir != string.Empty)
					{
						alvavexPdfBrewerAPI.JobSetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_DestinationDirectoryOrFilename, sTargetDir);
					}
					if (sAppPath != string.Empty)
					{
						alvavexPdfBrewerAPI.JobSetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_ApplicationFilename, sAppPath);
					}
					if (sLicenseKey != string.Empty)
					{
						alvavexPdfBrewerAPI.JobSetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_LicenseKey, sLicenseKey);
					}
					if (sDefaultPrinter != string.Empty)
					{
						alvavexPdfBrewerAPI.JobSetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_PrinterName, sDefaultPrinter);
					}
					if (sCompany != string.Empty)
					{
						alvavexPdfBrewerAPI.JobSetProperty(JobHandle, de.alvavex.comod.IAlvavexPdfBrewerAPI.Property_LicenseCompany,sCompany);
					}
					if (sStationeryEnabled != string.Empty)
					{
						alvavexPdfBrewerAPI.JobSetProperty(JobHandle,"StationeryEnabled",sStationeryEnabled);
					}
					// The handle is freed last because every restore call above still needs it.
					alvavexPdfBrewerAPI.JobFree(ref JobHandle);
				}
				catch (Exception){}
			}

			//finish...
			try
			{
				// Fires only on success. The destination path is passed both as Filename and as
				// FileNameToDelete, and exceptions thrown by handlers do not change the return
				// value.
				if (fReturn && this.FileCompleted!=null)
				{
					FileConverterEventArgs e = new FileConverterEventArgs();
					e.Filename = m_destFileName;
					e.FileNameToDelete = m_destFileName;
					e.InsertAtPageNr=this.m_InsertAtPageNr;
					e.OrigFilename=this.m_sourceFileName;
					this.FileCompleted(this,e);
				}
			}
			catch(Exception){}
			return fReturn;
		}
		
		/// <summary>
		/// GetTempFileName creates an empty file to reserve a unique name. Deleting it at once
		/// leaves just the path for the API to write to, and the method returns false if either
		/// step throws.
		/// </summary>
		public bool GenerateTmpDestFile()
		{
			try
			{
				string tmpFile = System.IO.Path.GetTempFileName();
				System.IO.File.Delete(tmpFile);
                this.m_destFileName=tmpFile;
			}
			catch (Exception)
			{return false;}
			return true;
		}

		private bool ChangeDefaultPrinterTo(string a_NewDefaultPrinter)
		{
			return SetDefaultPrinter(a_NewDefaultPrinter);
		}


		/// <summary>
		/// A new PrintDocument starts on the system default printer, so its PrinterName is the
		/// current default.
		/// </summary>
		private string GetDefaultPrinter()
		{
			System.Drawing.Printing.PrintDocument _prt = new PrintDocument();
			return _prt.PrinterSettings.PrinterName;
		}

		/// <summary>
		/// Returns null instead of throwing when construction raises ApplicationException, and
		/// stores that message in ComodErrText; other exception types propagate.
		/// </summary>
		private AlvavexPdfBrewerAPI CreateConverter()
		{
			AlvavexPdfBrewerAPI alvavexPdfBrewerAPI=null;
			try 					
			{
                alvavexPdfBrewerAPI = new AlvavexPdfBrewerAPI();
			}
			catch (System.ApplicationException ex)
			{
				this.m_ComodErrText=ex.Message;
				return null;
			}
			return alvavexPdfBrewerAPI;
		}

	}
}
