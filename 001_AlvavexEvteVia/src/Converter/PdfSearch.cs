/*
 * Runs a text search over a PDF through the native toolbox. Search creates a job, sets the escaped
 * input path, the licence fields and the search text, and joins the job. It then reads the
 * PdfSearchResult property, hands it to FormatResult and frees the job. The native module is
 * picked by pointer size from NativeDllPath. After Search returns, ComodErrNr and ComodErrText
 * hold the error state; ComodErrNr is also 324 when the search finished with that tolerated code.
 */
using System;
using System.Globalization;
using System.IO;

using de.alvavex.comod;

namespace Alvavex.EvteVia.Converter
{
	public class PdfSearch
	{
		private string m_sourceFileName;
		private string m_destFileName;
		private int m_JobHandle;
		private int m_ComodErrNo;
		private string m_comodErrText = "";
		private string nativeDllPath = string.Empty;

		private bool m_IsStopped;
		private NumberFormatInfo m_NumberFormatInfo;

		public PdfSearch()
		{
			m_NumberFormatInfo = new NumberFormatInfo();
			m_NumberFormatInfo.NumberDecimalSeparator = ".";
		}

		#region -> Property
		public string SourceFileName
		{
			get { return m_sourceFileName; }
			set { m_sourceFileName = value; }
		}

		public string DestFileName
		{
			get { return m_destFileName; }
			set { m_destFileName = value; }
		}

		public int ComodErrNr
		{
			get { return m_ComodErrNo; }
		}

		public string ComodErrText
		{
			get { return m_comodErrText; }
		}

		public string NativeDllPath
		{
			get { return nativeDllPath; }
			set { nativeDllPath = value; }
		}
		public bool IsStopped
		{
			get { return m_IsStopped; }
			set { m_IsStopped = value; }
		}
		#endregion


		/// <summary>
		/// An empty result string splits into one empty element, and the method returns early.
		/// Otherwise each semicolon-separated hit loses its first and last character and is split
		/// on commas, so every hit must be at least two characters long or Substring throws.
		/// </summary>
		private void FormatResult(string p_Result)
		{
			string[] hit = p_Result.Split(';');
			if (hit == null || (hit.GetLength(0) == 1 && hit[0] == ""))
			{
				return;
			}

			for (int i = 0; i < hit.Length; i++)
			{
				string item = hit[i].Substring(1, hit[i].Length - 2);
				string[] r = item.Split(',');
			}
		}

		#region -> Search
		//*********************************
		// Search
		//*********************************
		public bool Search(string p_Text)
		{
			AlvavexPdfToolbox m_FormatJob = null;
			try
			{
				m_JobHandle = 0;
				m_FormatJob = new AlvavexPdfToolbox(this._moduleName());
				m_JobHandle = m_FormatJob.JobCreate();
				// Backslashes are doubled before semicolons are escaped, so the backslash added in
				// front of ';' is not doubled again; for example C:\a;b.pdf becomes C:\\a\;b.pdf.
				string sourceFileName = m_sourceFileName.Replace("\\", "\\\\");
				sourceFileName = sourceFileName.Replace(";", "\\;");
				m_FormatJob.JobSetProperty(m_JobHandle, "InputFilename", sourceFileName);

				m_FormatJob.JobSetProperty(m_JobHandle, "LicenseCompany", "ALVAVEX - views - toolbox");
				m_FormatJob.JobSetProperty(m_JobHandle, "LicenseKey", "LICENSE-KEY-PLACEHOLDER");
				m_FormatJob.JobSetProperty(m_JobHandle, "CallerApplicationname", "ALVAVEX Image Viewer");

				m_FormatJob.JobSetProperty(m_JobHandle, "PdfSearchText", p_Text);

				m_ComodErrNo = 0;

				try
				{
					m_FormatJob.JobJoin(m_JobHandle);
				}
				catch (AlvavexPdfToolboxException ex)
				{
					// Only error code 324 lets the search go on to read results. Any other code
					// frees the job and returns false with ComodErrNo still 0 and ComodErrText
					// unchanged.
					if (ex.ErrorCode != 324)
					{
						m_FormatJob.JobFree(ref m_JobHandle);
						m_FormatJob = null;
						m_JobHandle = 0;
						return false;
					}
					else
					{
						m_ComodErrNo = ex.ErrorCode;
					}
				}

				string extractResult = m_FormatJob.JobGetProperty(m_JobHandle, "PdfSearchResult");
				FormatResult(extractResult);

				m_FormatJob.JobFree(ref m_JobHandle);
				m_FormatJob = null;
				m_JobHandle = 0;
			}
			catch (AlvavexPdfToolboxException ex)
			{
				Logger.GetNativeLogger().Error("PDF2TXT.Convert: " + m_sourceFileName, ex);
				m_comodErrText = ex.ErrorText;
				m_ComodErrNo = ex.ErrorCode;
				return false;
			}
			return true;
		}
		#endregion

		#region -> _moduleName
		//*********************************
		// _moduleName
		//*********************************
		private string _moduleName()
		{
            if (!string.IsNullOrEmpty(nativeDllPath))
            {
                switch (IntPtr.Size)
                {
                    case 4:
                        return Path.Combine(nativeDllPath, "cibpdf32.dll");
                    case 8:
                        return Path.Combine(nativeDllPath, "cibpdf64.dll");
                    default:
                        return Path.Combine(nativeDllPath, "cibpdf32.dll");
                }
            }
            return string.Empty;
		}
		#endregion
	}
}
