/*
 * Hosts the viewer's document handling: opening a file or stream, stepping the zoom through a
 * fixed table, laying out and scrolling the visible page canvases, and turning mouse and wheel
 * input on those canvases into rubber-band zoom, hand panning or annotation input. Open builds a
 * new Document, swaps it in as currentDocument, raises events and renders it; almost every other
 * member then reads or changes currentDocument and its ScrollingState. Changes to zoom, scale
 * mode, centre mode or panel size call ScrollingState.Update, which leads back into ScrollTo to
 * place the canvases. Page-change and zoom-change notices go out through the viewer's event
 * delegates.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;

using Alvavex.EvteVia.Controls;
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Archive;
using Alvavex.EvteVia.Dialogs;
using Alvavex.Sec;
using System.Diagnostics;
using System.ComponentModel;

namespace Alvavex.EvteVia
{
    public partial class Viewer : UserControl, IViewer, IAnnotation, IFormDataReader, IArchive
	{
		#region Members

		/// <summary>
		/// Clear full display area.
		/// </summary>
		/// <returns>true if success</returns>
		internal bool ClearAllPages(IDocument doc)
		{
			// Only the current document may clear the area; a call for any other document leaves
			// the canvases alone and returns false.
			if (doc == currentDocument)
			{
				ScrollingArea.Controls.Clear();
				ScrollingArea.Invalidate(true);
				return true;
			}
			return false;
		}

        #endregion Members

		public IDocument Open(string filename, MimeType mimeType)
		{
			// A null stream makes the overload below read from the file on disk.
			return this.Open(filename, mimeType, null);
		}

		#region OpenDocument

		public IDocument Open(string filename, MimeType mimeType, Stream stream)
		{
			// A null or empty filename also returns null when a stream is given, because the name
			// is used as the document's identity.
			if (this.IsDisposed || string.IsNullOrEmpty(filename)) 
				return null;
			// The file only has to exist when no stream is supplied.
			if (stream == null && !File.Exists(filename))
			{
				ShowMessageBoxError(MessageBoxId.OpenError, string.Format(Alvavex.EvteVia.Properties.Resources.FileNotFoundError, filename));
				Logger.GetGUILogger().Error(string.Format(Alvavex.EvteVia.Properties.Resources.FileNotFoundError, filename));
				return null;
			}
			if (mimeType == MimeType.UNKNOWN)
			{
				// An unknown type is taken from the stream's content, or else from the file
				// extension; if neither gives a type, opening stops with an error.
				if (stream != null)
					mimeType = Global.GetStreamMimeType(stream);
				else
					mimeType = Global.GetFileExtension(filename);
				if (mimeType == MimeType.UNKNOWN)
				{
					ShowMessageBoxError(MessageBoxId.OpenError, Alvavex.EvteVia.Properties.Resources.MimeTypeUnsupported + filename);
					Logger.GetGUILogger().Error(Alvavex.EvteVia.Properties.Resources.MimeTypeUnsupported + filename);
					return null;
				}
			}
			if (mimeType == MimeType.XFDF)
			{
				XFDF xfdf = new XFDF();
				System.IO.FileInfo fi = new System.IO.FileInfo(filename);
				xfdf.LoadFormData(filename);
				// An XFDF with a target reference opens that target instead, resolving a relative
				// path against the XFDF's own folder, and records the XFDF name on the result.
				// Without a reference, the XFDF itself falls through and opens as a document.
				if (xfdf.HRefFileName.Length > 0)
				{
					string path = xfdf.HRefFileName;
					if (!Path.IsPathRooted(path))
						path = Path.Combine(fi.DirectoryName, path);   // Mono: "\\" is no separator for libgdiplus (TIFF, images)
					mimeType = Global.GetFileExtension(path);
					IDocument doc = this.Open(path, mimeType, null);
					if (doc != null)
						((Document)doc).XfdfFilename = filename;
					return doc;
				}
			}

			// The start scale mode is applied before opening; FixedZoom turns off automatic
			// fitting and puts the start zoom on the new document. Automatic leaves the current
			// mode as it is.
			Document newDocument = new Document(this);
			// Adjust pageScaleMode when starting
			if (PageScaleModeStart != PageScaleMode.Automatic)
			{
				if (PageScaleModeStart == PageScaleMode.FitHeight)
					PageScaleMode = PageScaleMode.FitHeight;
				else if (PageScaleModeStart == PageScaleMode.FitWidth)
					PageScaleMode = PageScaleMode.FitWidth;
				else if (PageScaleModeStart == PageScaleMode.FixedZoom)
				{
					PageScaleMode = PageScaleMode.None;
					newDocument.ZoomFactor = ZoomFactorStart;
				}
			}
			
			// Reopening the file that is already shown closes it first; if that close is refused,
			// nothing opens.
			if ((CurrentDocument.IsOpen) && (CurrentDocument.Filename == filename))
			{
				if (!CurrentDocument.Close())
					return null;
			}

			bool success = newDocument.Open(filename, mimeType, stream);

			if (success)
			{
				// After a successful open, any other open document must close; if it refuses, the
				// new document is closed and discarded, so the old one stays current.
				if ((CurrentDocument.IsOpen) && !CurrentDocument.Close())
				{
					newDocument.Close();
					return null;
				}

				Document oldDocument = currentDocument;
				currentDocument = newDocument;
				// The layers the document added while it opened (not yet current) go to the pane now.
				outlookNavBar.LayersList.AddLayers(newDocument.Layers);

				#region Annotation
				SendOnNewFile(new ViewerEventArgs(UIEvent.Unknown, newDocument.Filename, newDocument.MimeType.ToString()));
				#endregion

				// The zoom event fires only when the new document's zoom differs from the document
				// it replaced.
				if (currentDocument.ZoomFactor != oldDocument.ZoomFactor)
					SendOnZoomChanged(currentDocument);

				// A pending start search text is handed to this document once and then cleared, so
				// later opens don't repeat it.
				newDocument.StartSearchText = _startSearchText;
				_startSearchText = string.Empty;
				
				// Sequentielle Verarbeitung des Bildaufbaus! 

				RenderDocument();
				return currentDocument;

			}

			return null;
		}
		public bool ReInit()
		{
			// The current document is closed only when Init succeeds.
			if (this.Init())
			{
					CurrentDocument.Close();
					return true;
			}

			return false;
		}


		#endregion OpenDocument


		#region Zoom


		public float ZoomIn()
		{
			// Works in percent, like the table. Above the top entry, the zoom snaps down to that
			// entry; at exactly the top entry, nothing changes.
			float current = (float)(ZoomFactor * 100);
			
			if (current > m_ZoomFaktors[m_ZoomFaktorsNum - 1])
			{
				ZoomFactor = m_ZoomFaktors[m_ZoomFaktorsNum - 1] / 100;
                return ZoomFactor;
			}
			else if (current == m_ZoomFaktors[m_ZoomFaktorsNum - 1])
				return ZoomFactor;
			
			//adjust4display:
			int startAdjust = currentDocument.ScrollingState.PageStart;
			int currentAdjust = currentDocument.ScrollingState.PageCurrent;
			int endAdjust = currentDocument.ScrollingState.PageEnd;
			float zoomFactorAdjust = currentDocument.ScrollingState.ZoomFactor;
			PointF unscaledPosition= currentDocument.ScrollingState.UnscaledPosition;
            
			// The scroll state's values are copied into locals, and the fit-width zoom for the
			// current view comes back in zoomFactorAdjust. It is offered as an extra stop between
			// table entries.
			currentDocument.ScrollingState.AdjustZoomfaktorForPageScaleMode( PageScaleMode.FitWidth, ref startAdjust,
																			ref currentAdjust, ref endAdjust, ref zoomFactorAdjust, ref unscaledPosition);
			int i;
			for (i = 0; i < m_ZoomFaktorsNum - 2; i++)
			{
                // The next entry is chosen once the current value is below 90% of the way to it.
                // For example, with entries 100 and 200 a current of 150 (below 190) goes to 200,
                // but 195 skips on to the following entry. Fit-width wins instead when it is at
                // least about 3% above the current zoom and still below that next entry.
                if (current < (m_ZoomFaktors[i] + ((m_ZoomFaktors[i + 1] - m_ZoomFaktors[i]) * 0.9)))
				{
					if ((current < (97 * zoomFactorAdjust)) && (zoomFactorAdjust < (m_ZoomFaktors[i + 1] / 100)))
						ZoomFactor = zoomFactorAdjust;
					else
						ZoomFactor = m_ZoomFaktors[i + 1] / 100;
					return ZoomFactor;
				}
			}
			// The loop stops two short of the end, so falling through leaves i at the
			// second-to-last index and selects the top entry.
			ZoomFactor = m_ZoomFaktors[i + 1] / 100;
			return ZoomFactor;
		}

		public float ZoomOut()
		{
			float current = (float)(ZoomFactor * 100);

			// Below the first entry, the zoom snaps up to it; at exactly the first entry, nothing
			// changes.
			if (current < m_ZoomFaktors[0])
			{
				ZoomFactor = m_ZoomFaktors[0] / 100;
                return ZoomFactor;
			}
			else if (current == m_ZoomFaktors[0])
				return ZoomFactor;

			int startAdjust = currentDocument.ScrollingState.PageStart;
			int currentAdjust = currentDocument.ScrollingState.PageCurrent;
			int endAdjust = currentDocument.ScrollingState.PageEnd;
			float zoomFactorAdjust = currentDocument.ScrollingState.ZoomFactor;
			PointF unscaledPosition = currentDocument.ScrollingState.UnscaledPosition;

			currentDocument.ScrollingState.AdjustZoomfaktorForPageScaleMode(PageScaleMode.FitWidth, ref startAdjust,
																			ref currentAdjust, ref endAdjust, ref zoomFactorAdjust, ref unscaledPosition);

			int i;
			for (i = m_ZoomFaktorsNum - 1; i > 1; i--)
			{
                // Mirror of ZoomIn: the value must be more than 10% of the gap above the lower entry
                // before that lower entry becomes the target.
                if (current > (m_ZoomFaktors[i - 1] + ((m_ZoomFaktors[i] - m_ZoomFaktors[i - 1]) * 0.1)))
				{
					// Fit-width is taken as the target when it lies below the current zoom but
					// still above the lower entry, so zooming out stops at fit-width on the way
					// down.
					if ((current > (100.03 * zoomFactorAdjust)) && (zoomFactorAdjust > (m_ZoomFaktors[i - 1] / 100)))
						ZoomFactor = zoomFactorAdjust;
					else
						ZoomFactor = m_ZoomFaktors[i - 1] / 100;
					return ZoomFactor;
				}
			}
            // The loop stops at i == 1, so falling through selects the first table entry.
            ZoomFactor = m_ZoomFaktors[i - 1] / 100;
            return ZoomFactor;
		}
		#endregion Zoom

		internal bool SendOnZoomChanged(Document document)
		{
			// Notices for a document that is no longer current are dropped and return false.
			if (document != currentDocument)
				return false;
			if (v != null)
				v.Invoke(this, new ViewerEventArgs(currentDocument.ZoomFactor));
			if (z != null)
				z.Invoke(this, new ViewerEventArgs(currentDocument.ZoomFactor));

			// The annotation engine gets the new scale after the listeners.
			annoEngine.OnScaleChanged(currentDocument.ZoomFactor);

			return true;
		}


		internal bool SendOnNewFile(ViewerEventArgs args)
		{
			if (ad != null)
				ad.Invoke(this, args);
			return true;
		}


        #region IsDocumentChanged
        /// <summary>
        /// Depricated
        /// </summary>
        /// <returns></returns>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Obsolete("Use CurrentDocument.Changed")]
        public bool IsDocumentChanged
		{
			get
			{
				if (this.CurrentDocument == null) 
					return false;
				// Reports changed for any state other than UnChanged.
				var value = (this.CurrentDocument.Changed != ChangedType.UnChanged);
				return value;
			}
			set 
			{
				// Whatever value is assigned, true or false, the setter marks the current document
				// UnChanged.
				if (this.CurrentDocument != null)
					this.CurrentDocument.Changed = ChangedType.UnChanged;
			}
		}
        #endregion IsDocumentChanged


		private int ScaledPageHeight(int pageNo)
		{
			// pageNo is a zero-based index into the canvas list; a null entry counts as height 0.
			// The page info strip height is added to the canvas height.
			PageCanvas pg = currentDocument.PageCanvasList[pageNo];
			if (pg != null)
				return pg.ScaledHeight() + currentDocument.PageInfoHeight;
			else
				return 0;
		}
		
		private int ScaledPageWidth(int pageNo)
		{
			PageCanvas pg = currentDocument.PageCanvasList[pageNo];
			if (pg != null)
				return pg.ScaledWidth() + currentDocument.PageInfoHeight;
			else
				return 0;
		}
		private int ScaledMaxPageHeight()
		{
			// The unscaled maximum page height is scaled by the zoom and truncated before the info
			// strip height is added.
			return (int)(currentDocument.MaxPageHeight * currentDocument.ZoomFactor) + currentDocument.PageInfoHeight;
		}
		private int ScaledMaxPageWidth()
		{
			return (int)(currentDocument.MaxPageWidth * currentDocument.ZoomFactor);
		}



		private bool PagesAvailable()
		{
			return this.PageCount > 0;
		}



		public bool CloseOpenDocuments()
		{
			return this.currentDocument.Close();
		}



        #region Show

        internal void ReloadAndRestoreScrollPositions()
		{
			// Requires at least one page. The scroll state held before Reload is set back on the
			// document afterwards and refreshed, so the view stays at the same place after
			// reloading.
			Debug.Assert(PageCount > 0);
			ScrollingState state = currentDocument.ScrollingState;
			this.Reload();
			currentDocument.ScrollingState = state;
			currentDocument.ScrollingState.Update(true);
		}

		private void MakeUnixPath(ref string p_path)
		{
			// Backslashes become forward slashes and a trailing slash is added, so "a\b" becomes
			// "a/b/". An empty string stays empty, because LastIndexOf returns -1, which equals
			// Length - 1.
			p_path = p_path.Replace("\\", "/");
			if (p_path.LastIndexOf("/") != p_path.Length - 1)
				p_path += "/";
		}

		private delegate void NoParamDelegate();
		private void SetLoadingCursor()
		{
			// Called from another thread, the call is re-sent to the UI thread with the blocking
			// Invoke, and the cursor change happens there.
			if (this.InvokeRequired)
			{
				NoParamDelegate d = new NoParamDelegate(this.SetLoadingCursor);
				this.Invoke(d, null);
				return;
			}

			loadFileCursorVisible = true;
			this.Cursor = Cursors.WaitCursor;
		}

		internal void ResetLoadingCursor()
		{
			if (this.InvokeRequired)
			{
				NoParamDelegate d = new NoParamDelegate(this.ResetLoadingCursor);
				this.Invoke(d, null);
				return;
			}
			// Clearing the flag before SetDefaultCursor lets that method pick the normal cursor
			// instead of the wait cursor.
			loadFileCursorVisible = false;
			SetDefaultCursor();
		}

		internal void DefinePageCanvasEventHandler(PageCanvas p)
		{
			// The viewer routes all three mouse events from each canvas through its own handlers;
			// a canvas that was never passed here gets no zoom, pan or annotation input.
			p.OnPageCanvasMouseDown += new PageCanvasEventHandler(this.Viewer_OnPageCanvasMouseDown);
			p.OnPageCanvasMouseMove += new PageCanvasEventHandler(this.Viewer_OnPageCanvasMouseMove);
			p.OnPageCanvasMouseUp += new PageCanvasEventHandler(this.Viewer_OnPageCanvasMouseUp);
		}

		private void ShowNoScrollingPageInfoForm(int p_PageNr)
		{
			int x = 0;
			int y = 0;
			Point p = viewerSplitContainer.Panel2.PointToScreen(new Point(0, 0));
			// Only the first showing places the form: at the viewer's right edge and half-way
			// down, kept on top. Later calls only change the text.
			if (!pageInfoForm.Visible)
			{
				pageInfoForm.Show();
				
				p = this.Location;
				x = p.X + this.Width - pageInfoForm.Width;
				y = this.Location.Y + this.Height/2;
				pageInfoForm.Bounds = new Rectangle(x, y, pageInfoForm.Width, pageInfoForm.Height);
				pageInfoForm.TopMost = true;
			}
			string str = string.Format("{0}", p_PageNr);
			// In opposed-page mode the text names the pair, such as "3-4". The last page shows
			// alone.
			if (_pageViewMode == PageViewMode.OpposedPages)
			{
				if (p_PageNr != this.PageCount)
					str = string.Format("{0}-{1}", p_PageNr, (p_PageNr + 1));
			}
			pageInfoForm.SetPageInfoText(str, string.Format("{0}", this.PageCount));
		}
		internal delegate void SynchronThumbnailDelegate();
		internal void SynchronThumbnail()
		{
			// Re-sent to the UI thread when called from a worker thread.
			if (this.InvokeRequired)
			{
				SynchronThumbnailDelegate d = new SynchronThumbnailDelegate(this.SynchronThumbnail);
				this.Invoke(d, new object[] { });
				return;
			}
			
			int page = currentDocument.CurrentPage;
			if (af != null)
			{
				string result = "";
				bool atEnd = false; //ende des Dokuments
				bool atBeginning = false; //Dokumenten Beginn
				// The text is "current;total", or "current;next;total" for an odd page in opposing
				// mode. For example, page 3 of 10 gives "3;4;10". An even page or the last page
				// repeats the number, as in "10;10;10".
				if (OpposingPages())
				{
					if (currentDocument.CurrentPage % 2 != 0 && currentDocument.CurrentPage < PageCount)
					{
						result = currentDocument.CurrentPage.ToString() + ";" + (currentDocument.CurrentPage+1).ToString() + ";" + PageCount.ToString();
						atBeginning = (currentDocument.CurrentPage == 1);
						// For a pair, the end is reached when the right-hand page is the last
						// page.
						atEnd = (currentDocument.CurrentPage + 1 == PageCount);
					}
					else
					{
						result = currentDocument.CurrentPage.ToString() + ";" + currentDocument.CurrentPage.ToString() + ";" + PageCount.ToString();
						atBeginning = (currentDocument.CurrentPage == 1);
						atEnd = (currentDocument.CurrentPage == PageCount);
					}

				}
				else
				{
					result = (currentDocument.CurrentPage.ToString() + ";" + PageCount.ToString());
					atBeginning = (currentDocument.CurrentPage == 1);
					atEnd = (currentDocument.CurrentPage == PageCount);
				}
				if (af != null)
					af.Invoke(this, new ViewerEventArgs(result));

				#region Paging
				// GotoFirst is disabled on page 1 and GotoLast at the end; otherwise both are
				// enabled on every call.
				if (ag != null)
				{
					if (atBeginning)
						ag.Invoke(this, new ViewerEventArgs(UIEvent.DisableAction, UIAction.GotoFirst));
					else
						ag.Invoke(this, new ViewerEventArgs(UIEvent.EnableAction, UIAction.GotoFirst));
					if (atEnd)
						ag.Invoke(this, new ViewerEventArgs(UIEvent.DisableAction, UIAction.GotoLast));
					else
						ag.Invoke(this, new ViewerEventArgs(UIEvent.EnableAction, UIAction.GotoLast));
				}
				#endregion
			}
		}

		#endregion Show

		#region PageCanvas EventHandler


		private void Viewer_OnPageCanvasMouseDown(object sender, System.EventArgs e)
		{
        
			PageCanvasEventArgs args	= (PageCanvasEventArgs)e;
			PageCanvas pc				= (PageCanvas) sender;
            if (pc != null)
            {
                // Any press on a canvas first selects its page, whatever mode is active.
                currentDocument.Select(pc.PageNr, true);
            }
			if (this.AnnotationTypeId == AnnotationType.None)
			{ 
				switch (ViewerMode)
				{
					case ViewerMode.Zoom:
						// Rubber-band zoom starts from the press point, kept both in canvas and
						// screen coordinates; the frame is empty until the first move.
						mouseZooming = true;
						zoomRect = new Rectangle();
						_mouseDownPoint		= new Point(args.X, args.Y);
						_mouseDownPage		= pc.PageNr;
						_mouseDownScreenPoint = pc.PointToScreen(_mouseDownPoint);
						break;
					case ViewerMode.Hand:
						// Panning doesn't start while annotations are selected, so the drag goes
						// to them. The scroll position and first visible page at the press become
						// the base for each pan step.
						if (!CurrentDocument.HasSelectedAnnotations())
						{
							mousePanning = true;
							_mouseDownPoint = new Point(args.X, args.Y);
							_mouseDownScreenPoint = pc.PointToScreen(_mouseDownPoint);
							_mouseDownScaledPosition = currentDocument.ScrollingState.ScaledPosition;
							_mouseDownPage = currentDocument.ScrollingState.PageStart;
						}
						break;
				}
			}
			#region Annotation
			// Annotation listeners get every press, also after zoom or pan handling.
			if (al != null) al.Invoke(sender, e);
			#endregion
		}

		private void Viewer_OnPageCanvasMouseMove(object sender, System.EventArgs e)
		{
			PageCanvasEventArgs args	= (PageCanvasEventArgs)e;
			if (args == null)
				return;
			if (this.AnnotationTypeId != AnnotationType.None)
			{
				annoEngine.PageCanvas = (PageCanvas)sender;
				// Annotation input is converted from canvas to model coordinates before it goes to
				// the engine.
				Point pCorr = annoEngine.PageCanvas.PageToModelTrsf(new Point(args.X, args.Y));
				annoEngine.OnMouseMove(new PageCanvasEventArgs(pCorr.X, pCorr.Y));
			}
			else if (viewerMode == ViewerMode.Zoom)
			{
				if (mouseZooming)
				{
					Point point = ((PageCanvas)sender).PointToScreen(new Point(args.X, args.Y));
					Rectangle mouseRect = Global.NormalizedRectangle(_mouseDownScreenPoint, point);
					// The reversible frame is drawn over the old rectangle to erase it, and then
					// drawn at the new one.
					DrawRibbonRectangle();
					zoomRect = mouseRect;
					DrawRibbonRectangle();
				}
			}
			else if (viewerMode == ViewerMode.Hand)
			{
				if (mousePanning)
				{
					// The pointer itself: the canvas under it moves with each step, so a point taken
					// from the event and the canvas's new place added the last step again.
					Point screenPoint = Control.MousePosition;
					// The offset is press minus now. Dragging 30 px right gives dx = -30, so the
					// scrolled position moves 30 px back and the content follows the pointer.
					int dx = _mouseDownScreenPoint.X - screenPoint.X;
					int dy = _mouseDownScreenPoint.Y - screenPoint.Y;

					currentDocument.ScrollingState.UpdateScaled(_mouseDownPage, new Point(_mouseDownScaledPosition.X + dx, _mouseDownScaledPosition.Y + dy));
				}
			}
		}

		internal bool IsPanning()
		{
			return this.mousePanning;
		}

		private void Viewer_OnPageCanvasMouseUp(object sender, System.EventArgs e)
		{
			PageCanvasEventArgs args	= (PageCanvasEventArgs)e;
			PageCanvas pc				= (PageCanvas)sender;
			if (args == null)
				return;
			// With annotations active, the release belongs to the annotation engine and ends zoom
			// handling here.
			if (this.m_AnnotationEnabled && this.AnnotationTypeId != AnnotationType.None)
			{
				return;
			}
			if (viewerMode == ViewerMode.Zoom)
			{
				if (mouseZooming)
				{
					// The frame is erased before the zoom changes the view under it.
					DrawRibbonRectangle();
					mouseZooming = false;
					int scrollcorrection = args.Y;
					this._mouseUpPage = pc.PageNr;
					// Y is relative to the pressed canvas and may fall above or below it. While it
					// is above the top margin, the previous page's height and margins are added;
					// this repeats until page 1.
					while (_mouseUpPage > 1)
					{
						if (scrollcorrection < pc.Margin.Top)
						{
							_mouseUpPage--;
							pc = (PageCanvas)currentDocument.PageCanvasList[_mouseUpPage - 1];
							scrollcorrection += pc.Margin.Top + pc.Margin.Bottom + pc.ScaledHeight(currentDocument.ScrollingState.ZoomFactor);
						}
						else break;
					}
                    
					// In the other direction, while Y passes this page's bottom margin, the page's
					// height and margins are taken off, moving to the next page until the last.
					// Page numbers are 1-based; the list index is page - 1.
					while (_mouseUpPage < currentDocument.PageCanvasList.Count)
					{
						if (scrollcorrection > (pc.Margin.Bottom + pc.ScaledHeight(currentDocument.ScrollingState.ZoomFactor)))
						{
							_mouseUpPage++;
							scrollcorrection -= pc.Margin.Top + pc.Margin.Bottom + pc.ScaledHeight(currentDocument.ScrollingState.ZoomFactor);
							pc = (PageCanvas)currentDocument.PageCanvasList[_mouseUpPage - 1];
						}
						else break;
					}
					this._mouseUpPoint = new Point(args.X, scrollcorrection);
					this.ZoomToSelection();
				}
			}
			else if (viewerMode == ViewerMode.Hand)
			{
				// Ending the pan needs no further step, since each move already scrolled.
				mousePanning = false;
			}



		}

		#endregion PageCanvas EventHandler

        #region Rectangle

		private	void DrawRibbonRectangle()
		{
			// An empty frame draws nothing. This keeps the first erase in a drag from leaving a
			// mark, because a reversible frame drawn twice restores the screen.
			if (!zoomRect.IsEmpty) 
				ControlPaint.DrawReversibleFrame(zoomRect, Color.Black, System.Windows.Forms.FrameStyle.Dashed);
		}
        #endregion

        #region ScaledPoints
        private Point                       ScaledPoint(Point pt)
		{
            // Scaling truncates toward zero, unlike ScaledPosition below, which rounds.
            return new Point((int)(pt.X * this.ZoomFactor), (int)(pt.Y * this.ZoomFactor));
		}
		private Point						ScaledPoint(int x, int y)
		{
			return new Point((int)(x * this.ZoomFactor), (int)(y * this.ZoomFactor));
		}
        #endregion

        #region ScrollingPane

		internal Control ScrollingArea
		{
			get
			{
				return panelTableParent;
			}
		}
		#endregion

		#region PdfProperties
		internal void FillDocumentPropertiesForm(Document document)
		{
			// Nothing is filled until the properties form exists. Its font list is cleared before
			// the font cache fills it again.
			if (_documentPropertiesForm != null)
			{
				_documentPropertiesForm.ClearFonts();
				_documentPropertiesForm.SetData(currentDocument.DocumentPropertiesData, document.DocPermissions, document.PdfEncryptionLevel,
					document.PdfEncryptionAlgorithm, document.OpenPage, document.HiddenPages, document.PageCount);
				if (CurrentDocument != null)
					_documentPropertiesForm.SetFilename(CurrentDocument.Filename);
				currentDocument.FontCache.FillPropertiesForm(_documentPropertiesForm);
			}
		}
		#endregion

		#region Signatures
		private IFormField FindPhysicalField(LogicalFormField lf, int page, int num)
		{
			// Returns the num-th (zero-based) physical field of the logical field that lies on the
			// given page, or null if there are fewer.
			int count = 0;
			foreach (IFormField physicalField in lf.PhysicalFormFields)
			{
				if (physicalField.Page == page)
				{
					if (count == num)
						return physicalField;
					count++;
				}
			}
			return null;
		}

		internal void SignaturesList_OnFieldSelected(SignaturesListEventArgs e)
		{
			// Only one pending request is kept: a new selection first removes the handler of the
			// older one.
			if (m_SignaturesListEventToFinish != null)
			{
				m_SignaturesListEventToFinish.field.OnPhysicalFieldAdded -= new AddPhysicalFormFieldEventHandler(field_OnPhysicalFieldAdded);
				m_SignaturesListEventToFinish = null;
			}
			// The page is shown first; when its field already exists, the view scrolls to it at
			// once.
			GotoPage(e.Page);
			IFormField physicalField = FindPhysicalField(e.field, e.Page, e.Num);
			if (physicalField != null)
			{
				((FormField)physicalField).ScrollToField();
				return;
			}
			// Otherwise the request is kept and the handler waits until the field is added, then
			// completes the scroll.
			m_SignaturesListEventToFinish = e;
			e.field.OnPhysicalFieldAdded += new AddPhysicalFormFieldEventHandler(field_OnPhysicalFieldAdded);
		}

		private void field_OnPhysicalFieldAdded(object sender, AddPhysicalFormFieldEventArgs e)
		{
			if (m_SignaturesListEventToFinish != null)
			{
				// The lookup is retried with each added field; while the wanted one is still
				// missing, the request and handler stay in place.
				IFormField physicalField = FindPhysicalField(e.PhysicalFormField.LogicalFormField, m_SignaturesListEventToFinish.Page, m_SignaturesListEventToFinish.Num);
				if (physicalField != null)
					((FormField)physicalField).ScrollToField();
				else
					return;
				m_SignaturesListEventToFinish = null;
			}
			// The handler removes itself once the request is done, or when no request is pending.
			e.PhysicalFormField.LogicalFormField.OnPhysicalFieldAdded -= new AddPhysicalFormFieldEventHandler(field_OnPhysicalFieldAdded);
		}
		#endregion

		private bool IsThumbnailControlVisible()
		{
			// True only when the side panel is expanded and the navigation bar shows thumbnails.
			return !viewerSplitContainer.Panel1Collapsed && outlookNavBar != null && outlookNavBar.NavBarMode == NavBarMode.Thumbnails;
		}

		#region Document Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PageScaleMode PageScaleMode
        {
			get { return _pageScaleMode; }
            set
            {
				// Setting the same mode does nothing. A change re-lays out an open document and
				// then notifies listeners.
				if (value != _pageScaleMode)
                {
					_pageScaleMode = value;
                    if (currentDocument.IsOpen)
                        currentDocument.ScrollingState.Update(true);

                    if (ac != null)
                        ac.Invoke(this, new ViewerEventArgs(UIEvent.Unknown, null));
                }
            }
        }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PageScaleMode PageScaleModeStart
		{
			get
			{
				// Only Open reads this value, when it applies the start scale mode.
				return _pageScaleModeStart;
			}
			set
			{
				if (value != _pageScaleModeStart)
				{
					_pageScaleModeStart = value;
				}
			}
		}

		public float ZoomFactor
        {
            // The zoom lives on the current document, so each document keeps its own.
            get { return currentDocument.ZoomFactor; }
            set
            {
				currentDocument.ZoomFactor = value;
            }
        }
		public float ZoomFactorStart
		{
			get
			{
				// Open applies this value only when the start scale mode is FixedZoom.
				return _zoomFactorStart;
			}
			set
			{
				_zoomFactorStart = value;
			}
		}
		#endregion

		#region Wheellistener
		/// <summary>
		/// MouseWheeling
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void panelTableParent_MouseWheel(object sender, MouseEventArgs e)
		{
			// The modifier test is exact, so Ctrl+Shift with the wheel is neither zoom nor
			// horizontal scroll and scrolls normally.
			if (Control.ModifierKeys == Keys.Control)
			{
				if (e.Delta > 0)
				{
					ZoomIn();
				}
				else
				{
					ZoomOut();
				}
			}
			else if (Control.ModifierKeys == Keys.Shift)
			{
				// Shift scrolls sideways by the raw wheel delta.
				_independentScrollbarH.Value += e.Delta;
			}
			else
			{
				// In FitHeight the wheel moves one page per event and resets vertical position to
				// the page top; upward it stops at page 1.
				if (this._pageScaleMode == PageScaleMode.FitHeight)
				{
					if (e.Delta < 0)
					{
						this.currentDocument.ScrollingState.Update(
							currentDocument.ScrollingState.PageStart + 1,
							new PointF(currentDocument.ScrollingState.UnscaledPosition.X, 0));
					}
					else
					{
						if (currentDocument.ScrollingState.PageStart > 1)
							this.currentDocument.ScrollingState.Update(
								currentDocument.ScrollingState.PageStart - 1,
								new PointF(currentDocument.ScrollingState.UnscaledPosition.X, 0));
					}
				}
				else 
				{
					// Vertical scroll subtracts the delta, so a positive delta (wheel away)
					// scrolls up.
					_independentScrollbarV.Value -= e.Delta;
				}
			}
		}

		#endregion

		private void panelTableParent_SizeChanged(object sender, EventArgs e)
		{
            // A resize re-lays out the pages only when an open document is present.
            if (currentDocument != null)
                if (currentDocument.IsOpen)
                    currentDocument.ScrollingState.Update(true);
		}

		private bool RepositionScrollbarsToUnscaledPosition()
		{
			Point scaledPosition = this.ScaledPosition(currentDocument.ScrollingPosUnscaled);
			return true;
		}

		private Point UnscaledPosition(int scaledX, int scaledY)
		{
			// Both conversions round by adding 0.5 before truncating, which rounds half up for
			// non-negative coordinates.
			return new Point((int)((scaledX / currentDocument.ZoomFactor) + 0.5), (int)((scaledY / currentDocument.ZoomFactor) + 0.5));
		}

		private Point ScaledPosition(Point unscaledPos)
		{
			return new Point((int)((unscaledPos.X * currentDocument.ZoomFactor) + 0.5), (int)((unscaledPos.Y * currentDocument.ZoomFactor) + 0.5));
		}

		internal bool CurrentPageChanged(Document doc, int currentPage)
		{
			// A document that is not current is ignored but still reports true.
			if (doc != currentDocument)
				return true;
			// Same text and GotoFirst/GotoLast rules as SynchronThumbnail, but run on the calling
			// thread.
			if (af != null)
			{
				string result = "";
				bool atEnd = false; //ende des Dokuments
				bool atBeginning = false; //Dokumenten Beginn
				if (OpposingPages())
				{
					if (currentDocument.CurrentPage % 2 != 0 && currentDocument.CurrentPage < PageCount)
					{
						result = currentDocument.CurrentPage.ToString() + ";" + (currentDocument.CurrentPage + 1).ToString() + ";" + PageCount.ToString();
						atBeginning = (currentDocument.CurrentPage == 1);
						atEnd = (currentDocument.CurrentPage + 1 == PageCount);
					}
					else
					{
						result = currentDocument.CurrentPage.ToString() + ";" + currentDocument.CurrentPage.ToString() + ";" + PageCount.ToString();
						atBeginning = (currentDocument.CurrentPage == 1);
						atEnd = (currentDocument.CurrentPage == PageCount);
					}

				}
				else
				{
					result = (currentDocument.CurrentPage.ToString() + ";" + PageCount.ToString());
					atBeginning = (currentDocument.CurrentPage == 1);
					atEnd = (currentDocument.CurrentPage == PageCount);
				}

				if (af != null)
					af.Invoke(this, new ViewerEventArgs(result));

				#region Paging
				if (ag != null)
				{
					if (atBeginning)
						ag.Invoke(this, new ViewerEventArgs(UIEvent.DisableAction, UIAction.GotoFirst));
					else
						ag.Invoke(this, new ViewerEventArgs(UIEvent.EnableAction, UIAction.GotoFirst));
					if (atEnd)
						ag.Invoke(this, new ViewerEventArgs(UIEvent.DisableAction, UIAction.GotoLast));
					else
						ag.Invoke(this, new ViewerEventArgs(UIEvent.EnableAction, UIAction.GotoLast));
				}
				#endregion
			}
			return true;
		}


		internal bool ScrollTo(Document document, ScrollingState st)
		{
			// A document that is not current, or a state with no first page, empties the area and
			// returns false.
			if (currentDocument != document || st.PageStart < 1)	// PageStart==0 -> no pages!
			{
				ScrollingArea.Controls.Clear();
				return false;
			}
			ScrollingArea.SuspendLayout();
			Point scaledPosition = st.ScaledPosition;
			if (st.PageStart == 0)
			{
				ScrollingArea.Controls.Clear();
				return true;
			}
			//deklarieren
			ScrollingArea.Controls.Clear();
			// PageStart is 1-based and the loop runs to index PageEnd - 1, so pages PageStart
			// through PageEnd are placed. Hidden pages are skipped.
			PageCanvas page1 = currentDocument.PageCanvasList[st.PageStart - 1];
			int pageStart = st.PageStart - 1;
			for (int cou = pageStart; cou < st.PageEnd; cou++)
			{
				PageCanvas currPage = currentDocument.PageCanvasList[cou];
				if (currPage.Hidden == true) continue;
				int locationX = 0;
			
				// When the widest visible page is wider than the area, X follows the horizontal
				// scroll offset. When it fits, pages are placed against the area itself.
				if (st.MaxVisibleScaledWidth > ScrollingArea.Width)
				{
					if (this.CenterMode == CenterMode.Left)
						locationX = currPage.Margin.Left - scaledPosition.X;
					else if (this.CenterMode == CenterMode.Right)
					{
						int tmpWidth = page1.ScaledWidth(st.ZoomFactor) - st.ScaledPosition.X + page1.Margin.Right;
						int diff = 0;
						if (tmpWidth > ScrollingArea.Width)
							diff = tmpWidth - ScrollingArea.Width;
						if (diff < page1.Margin.Right)
							diff = 0;
						if (diff == 0)
							locationX = ScrollingArea.Width - currPage.ScaledWidth(st.ZoomFactor) - currPage.Margin.Right;
						else
							locationX = ScrollingArea.Width - currPage.ScaledWidth(st.ZoomFactor) + diff;
					}
					else if (this.CenterMode == CenterMode.Middle)
					{
						// Middle centres each page within the widest visible width and then
						// applies the scroll offset.
						int diffX = (st.MaxVisibleScaledWidth - currPage.ScaledWidth(st.ZoomFactor)) / 2;
						locationX = currPage.Margin.Left - scaledPosition.X + diffX;
					}
				}
				else
				{
					if (this.CenterMode == CenterMode.Left)
						locationX = currPage.Margin.Left;
					else if (this.CenterMode == CenterMode.Right)
						locationX = (ScrollingArea.Width - currPage.ScaledWidth(st.ZoomFactor)- currPage.Margin.Right);
					else if (this.CenterMode == CenterMode.Middle)
						locationX = (((ScrollingArea.Width - currPage.Margin.Left - currPage.Margin.Right - currPage.ScaledWidth(st.ZoomFactor))) /2) + currPage.Margin.Left;
				}

				// Y comes from the page's offset from the first visible page, minus the scroll.
				// While the scroll is still inside the top margin, the rest of that margin is
				// added.
				int locationY = -scaledPosition.Y + currPage.LocationY - page1.LocationY;
				if ((scaledPosition.Y >= 0) && (scaledPosition.Y < currPage.Margin.Top))
				{
					locationY += currPage.Margin.Top - st.ScaledPosition.Y;
				}
				Point tmpPoint = new Point(locationX - 1, locationY - 1);
				currPage.SetBounds(st.ZoomFactor, tmpPoint);
			}
			// Scrollbars are set before the canvases are added. Layout stays suspended until all
			// of them are in, so the area lays out once.
			UpdateScrollbars(st);
			for (int cou = st.PageStart - 1; cou < st.PageEnd; cou++)
			{
				if (currentDocument.PageCanvasList[cou].Hidden == true) continue;
					ScrollingArea.Controls.Add(currentDocument.PageCanvasList[cou]);
			}
			ScrollingArea.ResumeLayout();
			ScrollingArea.Invalidate(true);
			return true;
		}

		

        #region Anzeigeparameter
		public Padding PageMargins
		{
			get
			{
				return _pageMargins;
			}
			set
			{
				// Changing margins only stores them and doesn't trigger a new layout.
				if (_pageMargins != value)
				{
					_pageMargins = value;
				}
			}
		}
        #endregion	//Anzeigeparameter

		#region Drucken

		public String                                   PrinterName
		{
			get
			{
				return _defaultPrinterName;
			}
			set
			{
				_defaultPrinterName = value;
			}

		}
		#endregion

		public CenterMode   CenterMode
		{
			get
			{
				return _centerMode;
			}
			set
			{
				if (_centerMode != value)
				{
					_centerMode = value;
					// A change re-lays out at once through the current scroll state.
					currentDocument.ScrollingState.Update(true);
				}
			}
		}

    }
}
