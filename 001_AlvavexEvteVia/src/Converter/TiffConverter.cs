/*
 * Splits a multi-page TIFF into one file per page using System.Drawing. SourceFileName and
 * DestFileName must be set first; DestFileName acts as a prefix for every page file. Convert
 * writes TIFF pages and handles the pages listed in RequestedPages before the rest. ConvertToBmp
 * writes BMP pages in order. PageCompleted fires after each page, OnConvertError on failure, and
 * FileCompleted from the finally block. Setting IsStopped to true clears all handlers and ends the
 * page loop at the next check.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;

namespace Alvavex.EvteVia.Converter
{
	/// <summary>
	/// Konvertiert ordentliche Tiff-Datei in einzelne Tiff-Dateien
	/// </summary>
	public class TiffConverter : IFileConverter
	{
		/// <summary>
		/// Holds the message of the last failure. It is never reset, so a later successful run
		/// still reports an earlier error.
		/// </summary>
		private string m_comodErrText = string.Empty;
		/// <summary>
		/// Frame count taken from the first frame dimension by GetPageNumber. It keeps its value
		/// between runs.
		/// </summary>
		private int m_PageNumber;
		/// <summary>
		/// Open only while a conversion runs; each method disposes it and sets it to null in
		/// finally.
		/// </summary>
		private Image m_Image;
		private string m_SourceFileName;
		private string m_DestFileName;
		/// <summary>
		/// Passed through unchanged in Convert's FileCompleted arguments; -1 by default.
		/// </summary>
		private int insertAtPageNr = -1;
		private string requestedPages = string.Empty;

		private bool m_IsStopped;

		private string _requestedPage = string.Empty;
		/// <summary>
		/// Positive page numbers from RequestedPages, in the given order and with duplicates kept.
		/// Convert works through them before the remaining pages.
		/// </summary>
		private List<int> _requestedPagesList = new List<int>();
		/// <summary>
		/// Seitenkonvertierung eines einzelnen TIFF komplett abgeschlossen
		/// </summary>
		public event FileConverterEventHandler PageCompleted;
		/// <summary>
		/// Konvertierung der TIFF-Datei komplett abgeschlossen
		/// </summary>
		public event FileConverterEventHandler FileCompleted;
		/// <summary>
		/// Fehleranzeige
		/// </summary>
		public event FileConverterEventHandler OnConvertError;

		public MimeType SourceMimeType
		{
			get
			{
				return MimeType.TIF;
			}
			set
			{
				//nichts zu tun
			}
		}

		public MimeType DestMimeType
		{
			get
			{
				return MimeType.TIF;
			}
			set
			{
				//nichts zu tun
			}
		}

		/// <summary>
		/// Gibt die zu konvertierenden Seiten an.
		/// </summary>
		/// <remarks>
		/// Die Seiten werden in der Form "1;3;5" angegeben
		/// </remarks>
		public string RequestedPages
		{
			get
			{
				return _requestedPage;
			}
			// Parsing happens right here, so a malformed value throws from the setter, and a null
			// value throws from Trim. The list always reflects the last assignment.
			set
			{
				_requestedPage = value;
				ParsRequestedPages(_requestedPage);
			}
		}

		public object Data
		{
			get
			{
				return null;
			}
			set
			{
				//nichts zu tun
			}
		}

		public byte[] DocumentData
		{
			get
			{
				return null;
			}
			set
			{
				// nichts machen
			}
		}

		public String SourceFileName
		{
			get
			{
				return m_SourceFileName;
			}
			set
			{
				m_SourceFileName = value;
			}
		}

		public String DestFileName
		{
			get
			{
				return m_DestFileName;
			}
			set
			{
				m_DestFileName = value;
			}
		}

		public Int32 ComodErrNr
		{
			get
			{
				return 0;
			}
		}

		public String ComodErrText
		{
			get
			{
				return m_comodErrText;
			}
		}

		public Boolean IsStopped
		{
			get
			{
				return m_IsStopped;
			}
			// Because stopping also clears all three events, no FileCompleted or error event
			// reaches the old handlers after a stop.
			set
			{
				m_IsStopped = value;

				if (m_IsStopped)
				{
					//alle Events abmelden
					PageCompleted = null;
					FileCompleted = null;
					OnConvertError = null;
				}
			}
		}

		public string NativeDllPath
		{
			get
			{
				return null;
			}
			set
			{
				//nichts zu tun
			}
		}

		public Int32 InsertAtPageNr
		{
			get
			{
				return insertAtPageNr;
			}
			set
			{
				insertAtPageNr = value;
			}
		}

		public String PagesToConvert
		{
			get
			{
				return requestedPages;
			}
			// Stored only; this string is not parsed into the page list.
			set
			{
				requestedPages = value;
			}
		}

		/// <summary>
		/// Tiff in mit der 1-Seitige BMP umsetzen
		/// </summary>
		/// <returns></returns>
		public int ConvertToBmp()
		{
			//merker für die Seite die gerade umgewandelt wird
			int pageNr = 0;
			// Returns the number of the last page written on success, 0 on any exception, and p+1
			// when stopped. A file with no frames returns 0.
			try
			{
				//die Bilddatei öffnen
				m_Image = Image.FromFile(m_SourceFileName);
				if (m_Image == null)
				{
					return 0;
				}

				//die Anzahl der Seiten ermitteln
				GetPageNumber();

				//Ermitteln wie viele Frames images hat
				Guid objGuid = m_Image.FrameDimensionsList[0];
				//"Frame Dimension Objekt aufbauen"
				FrameDimension objDimension = new FrameDimension(objGuid);

				//jede Seite einzeln speichern
				List<bool> pages = new List<bool>();
				for (int n = 0; n < m_PageNumber; n++)
				{
					pages.Add(false);
				}
				// converting all pages
				for (int p = 0; p < m_PageNumber; p++)
				{
					// When stopped, p+1 is the number of the page that was about to be written and
					// was not written.
					if (m_IsStopped)
					{
						return p + 1;
					}

					pageNr = p + 1;
					m_Image.SelectActiveFrame(objDimension, p);
					// Fails the conversion with an exception when no image/bmp encoder is
					// installed.
					GetEncoderInfo("image/bmp");
					// For prefix "out" page 3 becomes "out.3.bmp".
					string pagefilename = m_DestFileName + string.Format(".{0}.{1}", p + 1, "bmp");
					m_Image.Save(pagefilename, ImageFormat.Bmp);

					if (PageCompleted != null)
					{
						FileConverterEventArgs fceaArgs = new FileConverterEventArgs();
						fceaArgs.Filename = m_SourceFileName;
						fceaArgs.CurrentPageNr = (p + 1);
						fceaArgs.PageCount = m_PageNumber;
						fceaArgs.MimeType = MimeType.BMP;
						// Width and height are those of the frame selected above.
						fceaArgs.ImageWidth = m_Image.Width;
						fceaArgs.ImageHeight = m_Image.Height;
						PageCompleted(this, fceaArgs);
					}
				}
			}
			catch (ThreadAbortException tae)
			{
				if (OnConvertError != null)
				{
					FileConverterEventArgs fceaArgs = new FileConverterEventArgs();
					fceaArgs.IsConvertStoppedByError = true;
					fceaArgs.Filename = m_SourceFileName;
					fceaArgs.Text = "Error : " + tae.Message;
					OnConvertError(this, fceaArgs);
				}
				return 0;
			}
			catch (Exception ex)
			{
				Logger.GetGUILogger().Error("TiffConverter.ConvertToBmp: " + m_SourceFileName, ex);
				// pageNr is 1 only when the first frame fails; that gets the resource text. A
				// failure in FromFile leaves pageNr at 0 and reports ex.Message.
				if (pageNr == 1)
				{
					m_comodErrText = Properties.Resources.NotATiffFile;
				}
				else
				{
					m_comodErrText = ex.Message;
				}
				if (OnConvertError != null)
				{
					FileConverterEventArgs fceaArgs = new FileConverterEventArgs();
					fceaArgs.Filename = m_SourceFileName;
					fceaArgs.IsConvertStoppedByError = true;
					fceaArgs.CurrentPageNr = pageNr;
					fceaArgs.MimeType = MimeType.BMP;
					fceaArgs.Text = m_comodErrText;
					OnConvertError(this, fceaArgs);
				}
				return 0;
			}
			finally
			{
				// Raised even after an error, before the image is disposed. It reports the last
				// page reached, not necessarily a completed one.
				if (FileCompleted != null)
				{
					FileConverterEventArgs fceaArgs = new FileConverterEventArgs();
					fceaArgs.Filename = m_SourceFileName;
					fceaArgs.CurrentPageNr = pageNr;
					fceaArgs.PageCount = m_PageNumber;
					fceaArgs.MimeType = MimeType.BMP;

					FileCompleted(this, fceaArgs);
				}

				if (m_Image != null)
				{
					m_Image.Dispose();
					m_Image = null;
				}

			}

			return pageNr;
		}

		/// <summary>
		/// Konvertiert ordentlichen Tiff in einzelne Tiffs
		/// </summary>
		/// <returns></returns>
		public Boolean Convert()
		{
			// the current page being converted, assuming things go well
			// it remains >=0 if nothing's wrong
			int currentpage = 0;

			// Returns true on completion and also when stopped. It returns false on any exception,
			// including a thread abort, which raises no error event.
			try
			{
				//die Bilddatei öffnen
				m_Image = Image.FromFile(m_SourceFileName);

				//die Anzahl der Seiten ermitteln
				GetPageNumber();

				//Ermitteln wie viele Frames images hat
				Guid objGuid = m_Image.FrameDimensionsList[0];
				//"Frame Dimension Objekt aufbauen"
				FrameDimension objDimension = new FrameDimension(objGuid);

				//merkt sich ob die Seite schon umgewandelt worden ist
				//anhand der Indizes, braucht genau die gleiche Größe wie der PageCount
				List<bool> pages = new List<bool>();
				for (int n = 0; n < m_PageNumber; n++)
				{
					pages.Add(false);
				}

				currentpage = 0;
				// converting all pages
				for (; currentpage < m_PageNumber; ++currentpage)
				{
					// pages[i] marks frame i as written. Requested pages are taken first. For 5
					// pages and "4;2" the order is 4, 2, 1, 3, 5.
					if (!pages[currentpage])
					{
						bool requestedPage = false;
						int pageFound = currentpage;

						for (int i = 0; i < _requestedPagesList.Count; ++i)
						{
							// Requests above the page count or already written are skipped, so "9"
							// for a 5-page file is ignored.
							if ((_requestedPagesList[i] > 0) && (_requestedPagesList[i] <= m_PageNumber) && (!pages[_requestedPagesList[i] - 1]))
							{
								requestedPage = true;
								pageFound = _requestedPagesList[i] - 1;
								break;
							}
						}

						// The stop check runs before the frame is selected, so the page found here
						// is not written.
						if (m_IsStopped)
						{
							return true;
						}

						// we've found a page that hasn't been converted yet
						m_Image.SelectActiveFrame(objDimension, pageFound);
						GetEncoderInfo("image/tiff");
						// The page number is zero-padded to five digits: prefix "out" and page 3
						// give "out00003.tif".
						string pagefilename = m_DestFileName + string.Format("{0:00000}.{1}", pageFound + 1, "tif");
						// libgdiplus (Mono) corrupts its heap re-encoding a decoded TIFF frame; a copy saves cleanly
						using (Bitmap page = new Bitmap(m_Image))
						{
							// Copies the source resolution only when it is known. Otherwise the
							// copy keeps the Bitmap default.
							if (m_Image.HorizontalResolution > 0)
								page.SetResolution(m_Image.HorizontalResolution, m_Image.VerticalResolution);
							page.Save(pagefilename, ImageFormat.Tiff);
						}

						if (PageCompleted != null)
						{
							FileConverterEventArgs fceaArgs = new FileConverterEventArgs();
							fceaArgs.Filename = m_SourceFileName;
							fceaArgs.CurrentPageNr = (pageFound + 1);
							fceaArgs.PageCount = m_PageNumber;
							fceaArgs.MimeType = MimeType.TIF;
							fceaArgs.ImageWidth = m_Image.Width;
							fceaArgs.ImageHeight = m_Image.Height;
							PageCompleted(this, fceaArgs);
						}

						// Stepping back makes the loop revisit the same index, so further
						// requested pages are taken before the ordinary sequence moves on.
						if (requestedPage)
						{
							--currentpage;
						}
						//Seite als gemacht markieren
						pages[pageFound] = true;
					}
				}
			}
			catch (ThreadAbortException)
			{
				return false;
			}
			catch (Exception ex)
			{
				Logger.GetGUILogger().Error("TiffConverter.Convert: " + m_SourceFileName, ex);

				// A failure while opening the file or on the first pass is reported as "not a
				// TIFF"; later failures report the exception text.
				if (currentpage == 0)
				{
					m_comodErrText = Properties.Resources.NotATiffFile;
				}
				else
				{
					m_comodErrText = ex.Message;
				}

				if (OnConvertError != null)
				{
					FileConverterEventArgs fceaArgs = new FileConverterEventArgs();
					fceaArgs.Filename = m_SourceFileName;
					fceaArgs.IsConvertStoppedByError = true;
					fceaArgs.CurrentPageNr = (currentpage + 1);
					fceaArgs.MimeType = MimeType.TIF;
					fceaArgs.Text = m_comodErrText;
					OnConvertError(this, fceaArgs);
				}
				return false;
			}
			finally
			{
				if (m_Image != null)
				{
					m_Image.Dispose();
					m_Image = null;
				}

				// Fires after disposal, with the insert position and original name. After a full
				// run CurrentPageNr is the page count plus one, e.g. 6 for 5 pages.
				if (FileCompleted != null)
				{
					FileConverterEventArgs fceaArgs = new FileConverterEventArgs();
					fceaArgs.Filename = m_SourceFileName;
					fceaArgs.CurrentPageNr = (currentpage + 1);
					fceaArgs.PageCount = m_PageNumber;
					fceaArgs.MimeType = MimeType.TIF;
					fceaArgs.InsertAtPageNr = insertAtPageNr;
					fceaArgs.OrigFilename = m_SourceFileName;

					FileCompleted(this, fceaArgs);
				}
			}

			return true;
		}


		/// <summary>
		/// Encoder-Information ermittlen
		/// </summary>
		/// <param name="mimeType">der angeforderte MimeType</param>
		/// <returns>einen für den MimeType passenden ImageCodecInfo</returns>
		private static ImageCodecInfo GetEncoderInfo(String mimeType)
		{
			// Linear search over the installed encoders, matching the MIME type exactly.
			ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();

			for (int j = 0; j < encoders.Length; j++)
			{
				if (encoders[j].MimeType == mimeType)
					return encoders[j];
			}
			// Thrown as a plain Exception; the callers' generic catch turns it into an error
			// event.
			throw new Exception(mimeType + " mime type not found in ImageCodecInfo");
		}

		/// <summary>
		/// Anzahl der Seiten ermitteln
		/// </summary>
		private void GetPageNumber()
		{
			// With no image the previous m_PageNumber stays in place.
			if (m_Image == null)
			{
				return;
			}

			//Ermitteln wie viele Frames images hat
			Guid objGuid = m_Image.FrameDimensionsList[0];
			//"Frame Dimension Objekt aufbauen"
			FrameDimension objDimension = new FrameDimension(objGuid);

			//Ermittlen wie viele Seiten es gibt
			m_PageNumber = m_Image.GetFrameCount(objDimension);
		}

		/// <summary>
		/// Splits on ';' and trims around each entry. Entries of zero or below are dropped.
		/// </summary>
		private void ParsRequestedPages(string r)
		{
			_requestedPagesList.Clear();

			// Pages ohne Leerzeichen!!!!!!
			r = r.Trim();
			while (!string.IsNullOrEmpty(r))
			{
				int index = r.IndexOf(';');
				string seiten;
				if (index != -1)
				{
					seiten = r.Substring(0, index);
					r = r.Substring(index + 1);
				}
				else
				{
					seiten = r;
					r = string.Empty;
				}

				// Throws FormatException for text that is not an integer, including an empty entry
				// such as the middle of "1;;3".
				int p = System.Convert.ToInt32(seiten);

				if (p > 0)
				{
					_requestedPagesList.Add(p);
				}

				r = r.Trim();
			}
		}
	}
}
