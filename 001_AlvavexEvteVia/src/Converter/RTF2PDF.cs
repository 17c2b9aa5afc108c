/*
 * Converts a document, taken from memory or from a file, into a PDF through the native format job,
 * using the properties set beforehand. Convert copies them into the job in a fixed order: input,
 * output path, input format with image page size, output format, licence, signature widgets,
 * version, fonts and encryption. It then loads, saves and disposes the job. Native errors are kept
 * in ComodErrNr and ComodErrText, and a finally block raises FileCompleted after every run,
 * flagged as failed on any error. Setting IsStopped to true detaches all event handlers.
 */
using System;
using System.Collections.Generic;



using Alvavex.EvteVia.Properties;
using System.IO.IsolatedStorage;
using System.IO;

using de.alvavex.comod;
using System.IO.Packaging;
using System.Drawing;
using System.Drawing.Imaging;

namespace Alvavex.EvteVia.Converter
{
	public class RTF2PDF : IFileConverter
	{

		public event FileConverterEventHandler PageCompleted;
		public event FileConverterEventHandler FileCompleted;
		public event FileConverterEventHandler OnConvertError;


		private bool needAppearancesSignatureWidgets = true;

		public string LicenseKey { get { return _licenseKey; } set { _licenseKey = value; } }
		public string LicenseCompany { get { return _licenseCompany; } set { _licenseCompany = value; } }
		public PDFVersion PdfVersion { get { return _pdfVersion; } set { _pdfVersion = value; } }
		public string RequestedPages { get { return _requestedPage; } set { _requestedPage = value; } }
		public string OwnerPassword { get { return _ownerPassword; } set { _ownerPassword = value; } }
		public string UserPassword { get { return _userPassword; } set { _userPassword = value; } }
		public bool EnablePrinting { get { return _enablePrinting; } set { _enablePrinting = value; } }
		public bool EnableAssembling { get { return _enableAssembling; } set { _enableAssembling = value; } }
		public bool EnableNotes { get { return _enableNotes; } set { _enableNotes = value; } }
		public bool EnableClipboard { get { return _enableClipboard; } set { _enableClipboard = value; } }
		public bool EnableExtract { get { return _enableExtract; } set { _enableExtract = value; } }
		public bool EnableForms { get { return _enableForms; } set { _enableForms = value; } }
		public bool EnableModifying { get { return _enableModifying; } set { _enableModifying = value; } }


		public string SourceFileName
		{
			get { return _sourceFileName; }
			set { _sourceFileName = value; }
		}

		public string DestFileName
		{
			get { return _destFileName; }
			set { _destFileName = value; }
		}

		public byte[] DocumentData
		{
			get { return _documentData; }
			set { _documentData = value; }
		}


		/// <summary>
		/// The target format is fixed: the getter always returns PDF and the setter discards its
		/// value.
		/// </summary>
		public MimeType DestMimeType
		{
			get { return MimeType.PDF; }
			set { }
		}


		public string PagesToConvert
		{
			get { return requestedPages; }
			set { requestedPages = value; }
		}

		public object Data
		{
			get { return _data; }
			set { _data = value; }
		}

		public int InsertAtPageNr
		{
			get { return _insertAtPageNr; }
			set { _insertAtPageNr = value; }
		}

		/// <summary>
		/// Setting it back to false does not restore the cleared handlers; they must be attached
		/// again.
		/// </summary>
		public bool IsStopped
		{
			get { return m_IsStopped; }
			set
			{
				m_IsStopped = value;
				if (m_IsStopped == true)
				{
					PageCompleted = null;
					FileCompleted = null;
					OnConvertError = null;
				}
			}
		}

		public int ComodErrNr
		{
			get { return m_ComodErrNo; }
		}

		public string ComodErrText
		{
			get { return m_comodErrText; }
		}

        public bool UseDigitalSignatureWidgets
        {
            set { this.useDigitalSignatureWidgets = value; }
        }

        public bool NeedAppearancesSignatureWidgets
        {
            set { this.needAppearancesSignatureWidgets = value; }
        }

        public string NativeDllPath
        {
            get { return nativeDllPath; }
            set { nativeDllPath = value; }
        }

		public MimeType SourceMimeType
		{
			get { return this._sourceMimetype; }
			set { this._sourceMimetype = value; }
		}

		public PDFFontEmbedding EmbedFonts
		{
			get { return _embedFonts; }
			set { _embedFonts = value; }
		}
		private string _sourceFileName;
		private string _destFileName;
		private int m_Job;
		private MimeType _sourceMimetype;
		private byte[] _documentData;
		private object _data;
		private bool m_IsStopped;
		private int m_ComodErrNo;
        private string nativeDllPath = string.Empty;
        private string _requestedPage = string.Empty;
		private string requestedPages = string.Empty;
		/// <summary>
		/// -1 is the default and is passed unchanged to FileCompleted as InsertAtPageNr.
		/// </summary>
		private int _insertAtPageNr = -1;
		private string m_comodErrText = "";
		private bool useDigitalSignatureWidgets = false;
		/// <summary>
		/// Defaults are PDF 1.4 with no embedded fonts and full permissions.
		/// </summary>
		private PDFVersion _pdfVersion = PDFVersion.PDFv1_4;
		private PDFFontEmbedding _embedFonts = PDFFontEmbedding.NoFonts;
		private string _ownerPassword = "";
		private string _userPassword = "";
		private bool _enablePrinting = true;
		private bool _enableAssembling = true;
		private bool _enableNotes = true;
		private bool _enableClipboard = true;
		private bool _enableExtract = true;
		private bool _enableForms = true;
		private bool _enableModifying = true;
		private string _licenseCompany = "";
		private string _licenseKey = "";
		private Viewer _viewer;

		public Viewer Viewer
		{
			get { return _viewer; }
			set { _viewer = value; }
		}

		#region -> Convert
		//*********************************
		// Convert
		//*********************************
		public bool Convert()
		{
			AlvavexFormatJob m_FormatJob = null;
			string threadId = System.Threading.Thread.CurrentThread.ManagedThreadId.ToString();
			bool convertFailed = false;
			// Reset at the start of each run so the finally block reports only errors from this
			// call.
			m_ComodErrNo = 0;
			m_comodErrText = "";
			try
			{
				m_FormatJob = new AlvavexFormatJob(this._moduleName());
				// In-memory data takes precedence, and SourceFileName is then not passed as the
				// input.
				if (this._documentData != null)
				{
					m_FormatJob.SetProperty("InputMemoryAddress", Alvavex.EvteVia.Global.GetMemoryInputMemoryAddress(this._documentData));
				}
				else
				{
					m_FormatJob.SetProperty("InputFilename", this._sourceFileName);
				}

				// Without a destination, the PDF goes to the user's Personal folder under a name
				// from GetUniqueFilename, joined with a backslash.
				if (!string.IsNullOrEmpty(this._destFileName))
				{
					m_FormatJob.SetProperty("OutputFilename", this._destFileName);
				}
				else
				{
					string outFile = GetUniqueFilename("ALVAVEX image PDF.pdf");
					m_FormatJob.SetProperty("OutputFilename", Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\" + outFile);
				}
				m_FormatJob.SetProperty("CallerApplicationname", "ALVAVEX Image Viewer");

				m_FormatJob.SetProperty("InputFormat", MapMimeType2ComodType(this._sourceMimetype));
				switch (this._sourceMimetype)
				{
					case MimeType.BMP:
					case MimeType.JPEG:
					case MimeType.PNG:
					case MimeType.GIF:
						{
							//
							// Set PaperWidth and PaperHeight to avoid scaling
							// width to pixel of image.
							// Pixel to twip: ( pixel * twips per inch ) / resolution
							//
							using (Bitmap bmpIn = new Bitmap(this._sourceFileName))
							{
							PropertyItem[] bmpInPropColl = bmpIn.PropertyItems;
							// For example, an image 800 px wide at 96 dpi gives 800 * 1439.99712 /
							// 96 = 11999.976, which rounds to 12000 twips.
							string bmpWidth = Math.Round(((bmpIn.Width * 1439.99712) / bmpIn.HorizontalResolution)).ToString();
							string bmpHeight = Math.Round(((bmpIn.Height * 1439.99712) / bmpIn.VerticalResolution)).ToString();

							m_FormatJob.SetProperty("PaperWidth", bmpWidth);
							m_FormatJob.SetProperty("PaperHeight", bmpHeight);
							// Convert.ToUInt16 rounds the horizontal dpi to an integer. A value
							// outside 0 to 65535 throws OverflowException, which the generic catch
							// turns into a failed conversion.
							m_FormatJob.SetProperty("TiffResolution", (int)System.Convert.ToUInt16(bmpIn.HorizontalResolution));
							}
						}
						break;
				}

				// Set before the version switch so the PDF/A case can overwrite it with
				// FormatPdfA.
				m_FormatJob.SetProperty("OutputFormat", "FormatPdf");

				// Licence data is sent only when both company and key are non-empty; otherwise
				// neither is set.
				if (!string.IsNullOrEmpty(this._licenseCompany) && !string.IsNullOrEmpty(this._licenseKey))
				{
					m_FormatJob.SetProperty("LicenseCompany", this._licenseCompany);
					m_FormatJob.SetProperty("LicenseKey", this._licenseKey);
				}

				int i = 0;
				m_FormatJob.SetProperty("GraphicResolution", i.ToString());

				m_FormatJob.SetProperty("UseDigitalSignatureWidgets", this.useDigitalSignatureWidgets ? "1" : "0");
                // Only false is sent; when true, the property keeps the job's own default.
                if (!needAppearancesSignatureWidgets)
                {
                    m_FormatJob.SetProperty("NeedAppearancesSignatureWidgets", "0");
                }

				// A PDFVersion value not listed here leaves PdfVersion unset.
				switch (this._pdfVersion)
				{
					case PDFVersion.PDFv1_3:
						m_FormatJob.SetProperty("PdfVersion", "1.3");
						break;
					case PDFVersion.PDFv1_4:
						m_FormatJob.SetProperty("PdfVersion", "1.4");
						break;
					case PDFVersion.PDFv1_5:
						m_FormatJob.SetProperty("PdfVersion", "1.5");
						break;
					case PDFVersion.PDFv1_6:
						m_FormatJob.SetProperty("PdfVersion", "1.6");
						break;
					case PDFVersion.PDFv1_7:
						m_FormatJob.SetProperty("PdfVersion", "1.7");
						break;
					case PDFVersion.PDFv1_7_EL3:
						m_FormatJob.SetProperty("PdfVersion", "1.7EL3");
						break;
					case PDFVersion.PDF_A:
						m_FormatJob.SetProperty("OutputFormat", "FormatPdfA");
						m_FormatJob.SetProperty("PdfVersion", "PDF/A-1b");
						break;
				}
				// NoStandardFonts embeds the used fonts except the common system fonts named in
				// one semicolon-separated list.
				switch (this._embedFonts)
				{
					case PDFFontEmbedding.NoFonts:
						m_FormatJob.SetProperty("FontsEmbedded", "0");
						break;
					case PDFFontEmbedding.NoStandardFonts:
						string ttf2Exclude = "Arial;Arial Black;Comic Sans MS;Courier New;Estrangelo Edessa;Franklin Gothic Medium;Gautami;Georgia;Impact;Latha;Lucida Console;Microsoft Sans Serif;Modern;MV Boli;Palatino Linotype;Symbol;Tahoma;Times New Roman;Trebuchet MS;Tunga;Verdana;Webdings;Wingdings";
						m_FormatJob.SetProperty("FontsEmbedded", "1");
						m_FormatJob.SetProperty("FontsNotEmbeddedList", ttf2Exclude);
						break;
					case PDFFontEmbedding.AllUsedFonts:
						m_FormatJob.SetProperty("FontsEmbedded", "1");
						break;
				}

				// Encryption and all permission flags are applied only with an owner password; a
				// user password on its own is ignored.
				if (!string.IsNullOrEmpty(this._ownerPassword))
				{
					m_FormatJob.SetProperty("EncryptOwnerPassword", this._ownerPassword);
					m_FormatJob.SetProperty("EncryptEnablePrinting", this._enablePrinting ? "1" : "0");
					m_FormatJob.SetProperty("EncryptEnableAssembling", this._enableAssembling ? "1" : "0");
					m_FormatJob.SetProperty("EncryptEnableNotes", this._enableNotes ? "1" : "0");
					m_FormatJob.SetProperty("EncryptEnableClipboard", this._enableClipboard ? "1" : "0");
					// The extract, forms and modifying permissions are not sent when the target is
					// PDF 1.3.
					if (this._pdfVersion != PDFVersion.PDFv1_3)
					{
						m_FormatJob.SetProperty("EncryptEnableExtract", this._enableExtract ? "1" : "0");
						m_FormatJob.SetProperty("EncryptEnableForms", this._enableForms ? "1" : "0");
						m_FormatJob.SetProperty("EncryptEnableModifying", this._enableModifying ? "1" : "0");
					}
					if (!string.IsNullOrEmpty(this._userPassword))
					{
						m_FormatJob.SetProperty("EncryptUserPassword", this._userPassword);
					}
				}

				// All properties are set before Load reads the input; Save then writes to
				// OutputFilename.
				m_FormatJob.Load();
				m_FormatJob.Save();
				m_FormatJob.Dispose();
				this.m_Job = 0;
				m_FormatJob = null;
			}
			catch (AlvavexFormatException ex)
			{
				// The native error code and text are kept. The return false still passes through
				// the finally block, which reports the failure through FileCompleted.
				m_comodErrText = ex.ErrorText;
				m_ComodErrNo = ex.ErrorCode;

				if (m_Job != 0 && m_FormatJob != null)
				{
					m_FormatJob.Dispose();
					this.m_Job = 0;
					m_FormatJob = null;
				}
				return false;
			}
			catch (Exception)
			{
				convertFailed = true;
				return false;
			}
			finally
			{
				// Runs after success and after both failure paths. FileNameToDelete and Filename
				// are both the destination path.
				if (this.FileCompleted != null)
				{
					FileConverterEventArgs eCompleted = new FileConverterEventArgs();
					eCompleted.Filename = this.DestFileName;
					eCompleted.FileNameToDelete = this.DestFileName;
					eCompleted.InsertAtPageNr = this.InsertAtPageNr;
					eCompleted.OrigFilename = this.SourceFileName;

					if (this.m_ComodErrNo != 0 || convertFailed)
					{
						eCompleted.IsConvertStoppedByError = true;
						eCompleted.Text = m_ComodErrNo.ToString();
					}
					FileCompleted(this, eCompleted);
				}
			}
			return true;
		}

		//*************************************
		//GetUniqueFilename() method
        //*************************************
        //This method generates unique names starting with oldname
        //and continuing with natural numbers (1,2,3,...)
        //The generated unique name is returned
        //*************************************
		private string GetUniqueFilename(string oldName)
		{
			// Remove extension
			string name = oldName.Remove(oldName.LastIndexOf('.'));
			// Example: "ALVAVEX image PDF.pdf" yields "ALVAVEX image PDF0.pdf", then "...1.pdf"
			// if that exists. The name must contain a dot, or Remove throws. Existence is checked
			// in the Personal folder.
			int i = 0;
			while (new FileInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), name + String.Format("{0}.pdf", i))).Exists)
			{
				i++;
			} 
			return name + String.Format("{0}.pdf", i);
		}
		#endregion

		#region -> _moduleName
		//*********************************
		// _moduleName
		//*********************************
		private string _moduleName()
		{
            // Picks the 32-bit or 64-bit native module by pointer size, using the 32-bit name for
            // any other size. With no NativeDllPath it returns an empty string to the job
            // constructor.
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
            return string.Empty;
		}
		#endregion
		#region -> MapMimeType2ComodType
		//*********************************
		// MapMimeType2ComodType
		//*********************************
		private string MapMimeType2ComodType(MimeType mt)
		{
			// EMF, WMF, MSG and any unlisted type all go to the engine as FormatRtf. TIFF and the
			// raster image types map to their own formats.
			switch (mt)
			{
				case MimeType.TEXT:
					return "FormatText";
				case MimeType.RTF:
					return "FormatRtf";
				case MimeType.EMF:
					return "FormatRtf";
				case MimeType.WMF:
					return "FormatRtf";
				case MimeType.MSG:
					return "FormatRtf";
				case MimeType.TIF:
					return "FormatTiff";
				case MimeType.BMP:
					return "FormatBmp";
				case MimeType.JPEG:
					return "FormatJpeg";
				case MimeType.PNG:
					return "FormatPng";
				case MimeType.GIF:
					return "FormatGif";
				default:
					return "FormatRtf";
			}
		}
        #endregion
    }
}
