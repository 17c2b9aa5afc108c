/*
 * Connects a viewer control to its current document and its pages: it routes keyboard input, keeps
 * the text selection, asks for passwords, builds clipboard output, and opens the settings, mail
 * and page dialogs. Most operations that change a document are passed straight to currentDocument.
 * Page-level actions index currentDocument.PageCanvasList with the 1-based page number minus one.
 * Text selection is held in a group of fields whose setters work out normalized corners and page
 * bounds, so the order of assignment matters. Calls that can arrive from worker threads are sent
 * to the UI thread with Invoke before they touch controls.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;
using Wintellect.PowerCollections;
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Archive;
using Alvavex.EvteVia.Converter;
using Alvavex.EvteVia.Pad;
using Alvavex.EvteVia.Utils.Printing;
using Alvavex.EvteVia.Utils.Power;

namespace Alvavex.EvteVia
{
	public partial class Viewer : UserControl, IViewer
	{
        private void Viewer_OnKeyDown(object sender, KeyEventArgs e)
        {
            HandleKeyEvent(e);
        }

        /// <summary>
        /// Returns true for every key the switch lists that reaches its break, even when a guard
        /// leaves e.Handled unset. It returns false for Return and for unlisted keys. While the
        /// search box has focus, every key is left unhandled so the box gets it, yet the method
        /// still reports true.
        /// </summary>
        internal bool HandleKeyEvent(KeyEventArgs e)
        {
            if (maskedTextBoxSearch.Focused)
            {
                e.Handled = false;
                return true;
            }

            switch (e.KeyData)
            {
                case Keys.Add:
                    {
                        // Zoom keys are skipped while SupressScrollKeys is set or a form field has
                        // focus, so typing '+' or '-' into a field does not zoom.
                        if (!(SupressScrollKeys() || currentDocument.FormFieldHasFocus()))
                        {
                            ZoomIn();
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Subtract:
                    {
                        if (!(SupressScrollKeys() || currentDocument.FormFieldHasFocus()))
                        {
                            ZoomOut();
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Up:
                    {
                        // The arrow, Home, End and Delete keys are ignored while a form field or a
                        // note editor has focus, so those controls keep their own caret movement
                        // and deletion. PageUp and PageDown have no such guard.
                        if (!(currentDocument.FormFieldHasFocus() || annoEngine.NoteEditor != null))
                        {
                            Scroll(ScrollType.SmallChangeUp);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.PageUp:
                    {
                        Scroll(ScrollType.LargeChangeUp);
                        e.Handled = true;
                    }
                    break;
                case Keys.Down:
                    {
                        if (!(currentDocument.FormFieldHasFocus() || annoEngine.NoteEditor != null))
                        {
                            Scroll(ScrollType.SmallChangeDown);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.PageDown:
                    {
                        Scroll(ScrollType.LargeChangeDown);
                        e.Handled = true;
                    }
                    break;
                case Keys.Left:
                    {
                        if (!(currentDocument.FormFieldHasFocus() || annoEngine.NoteEditor != null))
                        {
                            Scroll(ScrollType.SmallChangeLeft);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Right:
                    {
                        if (!(currentDocument.FormFieldHasFocus() || annoEngine.NoteEditor != null))
                        {
                            Scroll(ScrollType.SmallChangeRight);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Home:
                    {
                        if (!(currentDocument.FormFieldHasFocus() || annoEngine.NoteEditor != null))
                        {
                            GotoFirstPage();
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.End:
                    {
                        if (!(currentDocument.FormFieldHasFocus() || annoEngine.NoteEditor != null))
                        {
                            GotoLastPage();
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Delete:
                    {
                        if (!(currentDocument.FormFieldHasFocus() || annoEngine.NoteEditor != null))
                        {
                            // The selected annotations are removed through
                            // DeleteSelectedAnnotation, and each returned element is disposed
                            // here, so the deleting code owns them after removal.
                            annoEngine.ClearNoteEditor();
                            List<AnnotationElement> al;
                            DeleteSelectedAnnotation(out al);
                            foreach (AnnotationElement ae in al)
                            {
                                ae.Dispose();
                            }
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Control | Keys.F:
                    {
                        // Ctrl+F toggles the search UI and ties result highlighting to the new
                        // visibility: opening search shows results and closing it hides them.
                        SearchUIVisible = !SearchUIVisible;
                        SearchShowResults = SearchUIVisible;
                        e.Handled = true;
                    }
                    break;
                case Keys.Control | Keys.A:
                    {
                        SelectAllText();
                        e.Handled = true;
                    }
                    break;
                case Keys.Return:
                    {
                        // An open note editor gets Return first. Otherwise, with a form present,
                        // Return is handed to HandleTabKey(true), except in a multi-line field,
                        // where it stays unhandled so the field can insert a line break.
                        if (annoEngine.NoteEditor != null)
                        {
                            e.Handled = true;
                            annoEngine.HandleEditorReturn();
                        }
                        else if(ViewerForm != null)
                        {
                            e.Handled = true;
                            if (currentDocument.FormFieldHasFocus() && ViewerForm.CurrentEditField.Style != null && ViewerForm.CurrentEditField.Style.MultiLine)
                            {
                                e.Handled = false;
                                return true;
                            }    
                            e.Handled = true;
                            ViewerForm.HandleTabKey(true);
                        }
                    }
                    return false;
                case Keys.Escape:
                    {
                        // Escape clears the current edit field only when a form field has focus
                        // and no note editor is open.
                        if (currentDocument.FormFieldHasFocus() && annoEngine.NoteEditor == null)
                        {
                            e.Handled = true;
                            currentDocument.ViewerForm.CurrentEditField = null;
                        }
                    }
                    break;
                case Keys.Shift | Keys.Right:
                case Keys.Shift | Keys.Down:
                    {
                        if (!(currentDocument.FormFieldHasFocus() || annoEngine.NoteEditor != null))
                        {
                            Scroll(ScrollType.LargeChangeDown);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Shift | Keys.Left:
                case Keys.Shift | Keys.Up:
                    {
                        if (!(currentDocument.FormFieldHasFocus() || annoEngine.NoteEditor != null))
                        {
                            Scroll(ScrollType.LargeChangeUp);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Control | Keys.Down:
                    {
                        if (!(currentDocument.FormFieldHasFocus() || annoEngine.NoteEditor != null))
                        {
                            GotoNextPage();
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Control | Keys.Up:
                    {
                        if (!(currentDocument.FormFieldHasFocus() || annoEngine.NoteEditor != null))
                        {
                            GotoPreviousPage();
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Control | Keys.Left:
                    {
                        if (!(currentDocument.FormFieldHasFocus() || annoEngine.NoteEditor != null))
                        {
                            Scroll(ScrollType.LargeChangeLeft);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.Control | Keys.Right:
                    {
                        if (!(currentDocument.FormFieldHasFocus() || annoEngine.NoteEditor != null))
                        {
                            Scroll(ScrollType.LargeChangeRight);
                            e.Handled = true;
                        }
                    }
                    break;
                case Keys.F12:
                    {
                        // F12 toggles the statistics window. The Disposed handler also clears the
                        // field, so after the user closes the window, the next F12 opens a new one
                        // instead of disposing a dead form.
                        if (_formStatstics == null)
                        {
                            _formStatstics = new Statistics(this);
                            _formStatstics.Show();
                            _formStatstics.Disposed += new EventHandler(_formStatstics_Disposed);
                        }
                        else
                        {
                            _formStatstics.Dispose();
                            _formStatstics = null;
                        }  
                        e.Handled = true;
                        break;
                    }
                default:
					// nothing
                    return false;
            }
            return true;
        }

        void _formStatstics_Disposed(object sender, EventArgs e)
        {
            _formStatstics = null;
        }

		/// <summary>
		/// Selects from point (1,1) on page 1 to the bottom-right corner of the last page, in
		/// unscaled page units. The start page is set before the end page, and both before the
		/// points, because the EndPage and EndPoint setters compute bounds from values already
		/// stored. The PageCount guard keeps the index PageCount-1 from going negative.
		/// </summary>
		internal void SelectAllText()
		{
			if (PageCount <= 0) return;
			TextSelectionStartPage = 1;
			TextSelectionEndPage = CurrentDocument.PageCount;
			TextSelectionStartPoint = new Point(1, 1);
			TextSelectionEndPoint = new Point(
				currentDocument.PageCanvasList[CurrentDocument.PageCount-1].NonScaledPageWidth,
				currentDocument.PageCanvasList[CurrentDocument.PageCount - 1].NonScaledPageHeight);
			this.Refresh();
		}

        /// <summary>
        /// Calls from other threads are re-run on the UI thread through Invoke, because the method
        /// may show a dialog. A stored password for a non-empty ID is used without prompting.
        /// Otherwise the user is asked, and cancelling closes the given document and returns null.
        /// </summary>
        internal string GetPassword(string passwordIDString, IDocument document)
        {
            if (this.InvokeRequired)
            {
                GetPasswordDelegate _getPasswordDelegate = new GetPasswordDelegate(GetPassword);
                return (string)this.Invoke(_getPasswordDelegate, new object[] { passwordIDString, document });
            }

            if (!String.IsNullOrEmpty(passwordIDString))
            {
                Password passwordObject = PasswordManager.GetPassword(passwordIDString);
                if ((passwordObject != null) && (!String.IsNullOrEmpty(passwordObject.PasswordString)))
                {
                    return passwordObject.PasswordString;
                }
            }

            DocumentPasswordForm dialog = new DocumentPasswordForm();
            dialog.StartPosition = FormStartPosition.CenterParent;
            // This Form should be deactivated in the Taskbar
            dialog.ShowInTaskbar = false;
            
            // Cancelling the prompt closes the document passed in and returns null.
            if (dialog.ShowDialog(this.ParentForm) != DialogResult.OK)
            {
                if (document != null)
                {
                    document.Close();
                }
                return null;
            }

            string tmp = dialog.Password;
            dialog.Dispose();
            return tmp;
        }

        /// <summary>
        /// Passing an empty ID skips the PasswordManager lookup, so this overload always prompts.
        /// </summary>
        internal string GetPassword()
        {
            return GetPassword("", CurrentDocument);
        }

        /// <summary>
        /// Can be called from any thread: the call is moved to the UI thread, then the panel and
        /// all its children are invalidated.
        /// </summary>
        public void RefreshDisplayPanel()
        {
            if (this.InvokeRequired)
            {
                NoParamDelegate _rdpDelegate = new NoParamDelegate(RefreshDisplayPanel);
                this.Invoke(_rdpDelegate, null);
                return;
            }

            panelTableParent.Invalidate(true);
        }

        // Mono's Invalidate(true) and Refresh reach only the direct children: a repaint of the
        // viewer is handed on to the pages.
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            base.OnInvalidated(e);
            panelTableParent.Invalidate(true);
        }

        /// <summary>
        /// Only two view modes scroll continuously: the single-page and the opposed-page scrolling
        /// variants.
        /// </summary>
        public bool ScrollingMode()
        {
            return (_pageViewMode == PageViewMode.SinglePageScrolling ||
			    _pageViewMode == PageViewMode.OpposedPagesScrolling);
        }

		/// <summary>
		/// True for both opposed-page modes, with and without scrolling.
		/// </summary>
		private bool OpposingPages()
		{
			return (_pageViewMode == PageViewMode.OpposedPages || 
				_pageViewMode == PageViewMode.OpposedPagesScrolling);
		}

		public bool GotoPage(int page)
		{
			return CurrentDocument.GotoPage(page, true);
		}

        /// <summary>
        /// Page numbers outside 1..PageCount return without moving. The coordinates are clamped to
        /// the unscaled page size; for example, x = 900 on a page 600 wide becomes 600.
        /// </summary>
        public void GotoPage(int page, int x, int y)
        {
			if (page < 1 || page > PageCount) return;
			if (x < 0) x = 0;
			if (x > currentDocument.PageCanvasList[page-1].NonScaledPageWidth) x = currentDocument.PageCanvasList[page-1].NonScaledPageWidth;
			if (y < 0) y = 0;
			if (y > currentDocument.PageCanvasList[page-1].NonScaledPageHeight) y = currentDocument.PageCanvasList[page-1].NonScaledPageHeight;
			GotoPage(page);
        }

		[Obsolete("Always possible")]
		public bool IsWriteEnabled
		{
			get { return true; }
		}

		[Obsolete("Saving is always possible")]
		public bool IsSaveEnabled
		{
			get { return true; }
		}

		public bool IsPrintEnabled
		{
			get { return currentDocument.IsPrintEnabled; }
		}

		/// <summary>
		/// Only PDF into PDF is reported as supported; every other pairing returns false.
		/// </summary>
		public bool SupportInsert(MimeType source, MimeType dest)
		{
			if (source == MimeType.PDF && dest == MimeType.PDF)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Does nothing without a loaded document. When the SMTP server or the sender address
		/// setting is empty, the user is told so and the settings dialog opens instead of the mail
		/// form.
		/// </summary>
		public void OpenSendMailDlg()
		{
            if (!this.DocumentLoaded)
            {
                return;
            }
            if (Alvavex.EvteVia.Properties.Settings.Default.SMTPServer == "" ||
                Alvavex.EvteVia.Properties.Settings.Default.EMail == "")
            {
                this.ShowMessageBox(MessageBoxId.MailNotConfiguredInformation, Alvavex.EvteVia.Properties.Resources.EMailNotConfigured,
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.ChangeSettingsUI(2);
                return;
            }

            SendMailForm dialog = new SendMailForm(CurrentDocument.Filename, this);
            dialog.StartPosition = FormStartPosition.CenterParent;
            dialog.ShowDialog(this.ParentForm);
			dialog.Dispose();
		}

        /// <summary>
        /// A document that is open but has zero pages does not count as loaded, which keeps the
        /// page dialogs and mail from running on an empty document.
        /// </summary>
        public bool DocumentLoaded
        {
            get { return CurrentDocument.IsOpen && (PageCount > 0); }
        }

		public void GotoPageUI()
		{
            if (!DocumentLoaded) return;

			// The dialog gets the page count as its upper bound, and the PageNr it returns is
			// converted to an int before the jump.
			SelectPageForm dialog = new SelectPageForm(PageCount);
			dialog.StartPosition = FormStartPosition.CenterParent;

			// This Form should be deactivated in the Taskbar
			dialog.ShowInTaskbar = false;
			
			if (dialog.ShowDialog(this.ParentForm) == DialogResult.OK)
			{
				GotoPage(System.Convert.ToInt32(dialog.PageNr));
			}
		}

        [Obsolete("Please use Document.SearchNext instead")]
        public void SearchNext()
		{
		}

        [Obsolete("Please use Document.SearchPrevious instead")]
        public void SearchPrev()
		{
		}

		[Obsolete("Please use SearchShowResults property instead")]
		public void ClearHighlightPositions()
		{
		}

        [Obsolete("Please use SearchUIVisible Property instead")]
		public int SearchUI()
		{
			// Switches the Visibility of the Search GroupBox
			SearchUIVisible = !SearchUIVisible;
			return 0;
		}

        [Obsolete("Please use Document.SearchStart() instead")]
        public int Search(string search)
		{
			return 0;
		}

		/// <summary>
		/// Chooses FitHeight when the tallest scaled page is taller than the widest is wide; ties
		/// choose FitWidth. The property is then set back to None, so in either branch the scale
		/// mode ends as None. Nothing changes when the current mode already matches the choice.
		/// </summary>
		public void SetBestFit()
		{
            // Scale is not possible --> exit method
            if (PageCount == 0) return;

			if (ScaledMaxPageHeight() > ScaledMaxPageWidth())
			{
				if (_pageScaleMode != PageScaleMode.FitHeight) 
				{
					this.PageScaleMode = PageScaleMode.FitHeight;

					// Switch Back to None.
					this.PageScaleMode = PageScaleMode.None;
				}
			} 
			else 
			{
				if (_pageScaleMode != PageScaleMode.FitWidth)
				{
					this.PageScaleMode = PageScaleMode.FitWidth;
					this.PageScaleMode = PageScaleMode.None;
				}
			}
		}

        /// <summary>
        /// Hidden from designer serialization, so the designer does not write the value into form
        /// code; it can only be set at run time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseNativePrinting
        {
            get
            {
               return _useNativePrinting;
            }
            set
            {
               _useNativePrinting = value;
            }
        }
  
		public PrintAnnotations PrintAnnotations
		{
			get
			{
				return m_PrintAnno;
			}

			set
			{
				m_PrintAnno = value;
			}
		} 

        public bool SaveAs(string filename, MimeType mimyType)
        {
            return currentDocument.SaveAs(filename, mimyType);
        }

        public bool SaveUI(string filename, MimeType mimeType)
        {
            return currentDocument.SaveUI(filename, mimeType);
        }

        public bool SaveAs(string saveAsFileName)
        {
            return currentDocument.SaveAs(saveAsFileName);
        }

        public bool Save()
        {
            return currentDocument.Save();
        }

        public bool Copy()
        {
            // Copy, Paste and Cut all act on the canvas of the current page; CurrentPage is
            // 1-based, hence the minus one.
            PageCanvas pCanvas = currentDocument.PageCanvasList[currentDocument.CurrentPage - 1];
            return pCanvas.Copy();
        }
        
        public bool Paste()
        {
            PageCanvas pCanvas = currentDocument.PageCanvasList[currentDocument.CurrentPage - 1];
            return pCanvas.Paste();
        }
        
        public bool Cut()
        {
            PageCanvas pCanvas = currentDocument.PageCanvasList[currentDocument.CurrentPage - 1];
            return pCanvas.Cut();
        }
        
        /// <summary>
        /// Decides whether a file can be inserted into the current document. Non-editable documents
        /// refuse everything. TIF accepts only TIF, and PDF accepts PDF and common image formats by
        /// extension. Other files can go into a PDF only through the PDF brewer.
        /// </summary>
        public bool FileInsertable(string filename)
        {
            if (!CurrentDocument.Editable)
            {
                return false;
            }
            if((CurrentDocument.MimeType == MimeType.TIF && Global.GetFileExtension(filename) == MimeType.TIF)
                || (CurrentDocument.MimeType == MimeType.PDF && 
                    (Global.GetFileExtension(filename) == MimeType.PDF ||
                    Global.GetFileExtension(filename) == MimeType.TIF ||
                    Global.GetFileExtension(filename) == MimeType.JPEG ||
                    Global.GetFileExtension(filename) == MimeType.PNG ||
                    Global.GetFileExtension(filename) == MimeType.GIF ||
                    Global.GetFileExtension(filename) == MimeType.BMP)))
            {
                return true;
            }
            
            // Any document type other than PDF has nothing left to try once the direct rules fail.
            if(CurrentDocument.MimeType != MimeType.PDF)
            {
                return false;
            }

            try
            {
                if (!this.PdfBrewerAvailable)
                {
                    return false;
                }
                // Finds the last dot, searching from index 1. For "a.b.docx", i goes 0 to 1 to 3,
                // and Substring(3) gives ".docx". A name with no dot after index 0 keeps i = 0, so
                // the whole lowercased name is used as the key.
                int i = 0;
                for(; filename.IndexOf('.', i + 1) != -1; i = filename.IndexOf('.', i + 1))
                {
                }
                string file_extension = filename.Substring(i).ToLower();
                // Extensions the brewer accepted before are cached in _brewerFileEndings and pass
                // without another API call. Rejected extensions are not cached and are asked again
                // each time.
                if(Global.GetFileExtension(filename) == MimeType.PDF ||
                    _brewerFileEndings.Contains(file_extension))
                {
                    return true;
                }
                else
                {
                    bool toRet = false;
                    try
                    {
                        // A failing probe is logged and treated as not insertable; the outer
                        // handlers catch only errors from reaching the brewer at all.
                        toRet = de.alvavex.comod.AlvavexPdfBrewerAPI.IsPrintAvailable(filename);
                    }
                    catch (Exception err)
                    {
                        Logger.GetGUILogger().Error("FileInsertable: ", err);
                    }
                    if(toRet)
                    {
                        _brewerFileEndings.Add(file_extension, 1);
                    }
                    return toRet;
                }
            }
            catch(DllNotFoundException ex)
            {
                if (Logger.GetGUILogger().IsDebugEnabled)
                {
                    Logger.GetGUILogger().Debug("cibpdfbrapi.dll not found", ex);
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.GetGUILogger().Error("FileInsertable: ",ex);
                return false;
            }
        }
        internal MemoryManager MemoryManager
        {
            get
            {
                return _memoryManager;
            }
        } 
        

        /// <summary>
        /// Frees the memory of every page canvas that currently has no parent control, meaning it
        /// is not placed on the display; placed pages keep their data.
        /// </summary>
        public void OptimizeMemory(int currentPage)
        { 
            for (int i = 0; i < currentDocument.PageCanvasList.Count; i++)
            {
                PageCanvas p = currentDocument.PageCanvasList[i];

                if (p.Parent == null)
                {
                    p.FreeMemory();
                }
            }
        }

        public void ResizeThumbnails(float scale)
        {
            // Without a document, or with an empty file name, no thumbnails exist to rescale.
            if (CurrentDocument == null || CurrentDocument.Filename == String.Empty)
            {
                return;
            }
           
            outlookNavBar.SetThumbnailScale(scale);
        }

        /// <summary>
        /// The loading cursor takes priority and is left alone. After that, an I-beam is used over
        /// text, the hand cursor in Hand mode, and the arrow otherwise.
        /// </summary>
        public void SetDefaultCursor()
        {
            if (this.IsLoadingFileCursor)
            {
                return;
            }

            if (OverText)
            {
                this.Cursor = Cursors.IBeam;
            }
            else if (ViewerMode == ViewerMode.Hand)
            {
                this.Cursor = _handOverCursor;
            }
            else
            {
                this.Cursor = Cursors.Arrow;
            }
        }

        public bool SetAnnoCursor(AnnotationType p_Type)
        {
            bool isEditable;
            // The engine supplies both the cursor for the annotation type and whether that type is
            // editable; the flag is returned to the caller.
            this.Cursor = annoEngine.GetCursor(p_Type, out isEditable);
            return isEditable;
        }
        
        /// <summary>
        /// Page numbers are 1-based. A number above the page count yields null instead of throwing.
        /// </summary>
        internal PageCanvas GetPage(int pageNr)
        {
            if (pageNr > currentDocument.PageCanvasList.Count)
            {
                return null;
            }

            return currentDocument.PageCanvasList[pageNr - 1];
        }

        public void ChangeSettingsUI(int tab)
        {
            Alvavex.EvteVia.GlobalOptions dlg;
            dlg = new Alvavex.EvteVia.GlobalOptions(this);
            dlg.StartPosition = FormStartPosition.CenterParent;
            
            // This Form should be deactivated in the Taskbar
            dlg.ShowInTaskbar = false;

            // Signature API availability is recorded before the dialog, so a change made in the
            // options can be reported to listeners after OK.
            bool signatureAPIAvailable = IsSignatureAPIAvailable();

            if (dlg.ShowDialog(this.ParentForm) == DialogResult.OK)
            {
                if (dlg.LanguageChanged())
                {
                    this.ShowMessageBox(MessageBoxId.LanguageChangedInformation, Alvavex.EvteVia.Properties.Resources.LanguageChanged,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                // Changes are applied only when the dialog returns OK. The pad configuration is
                // taken from the dialog, and UIStateChanged then fires for the options dialog
                // closing.
                _padConfiguration = dlg.ActivePadConfiguration;

                if(UIStateChanged != null && (signatureAPIAvailable != IsSignatureAPIAvailable()))
                {
                    UIStateChanged.Invoke(this, new ViewerEventArgs(IsSignatureAPIAvailable() ? UIEvent.EnableAction : UIEvent.DisableAction, UIAction.Sign));
                }
                if (UIStateChanged != null)
                {
                    UIStateChanged(this, new ViewerEventArgs(UIEvent.Closed, UIAction.OptionsDialog));
                }
            }
        }

        /// <summary>
        /// Indexes directly with the 1-based page number, unlike GetPage, which returns null past
        /// the end.
        /// </summary>
        internal PageCanvas GetPageCanvas(int pageNr)
        {
            return currentDocument.PageCanvasList[pageNr - 1];
        }

        public bool AddPage(int p_PageNr, bool p_IsAddBeforePage)
        {
            return CurrentDocument.AddPage(p_PageNr, p_IsAddBeforePage);
        }
        
        public bool DeletePage(int pageNr, bool doDispose)
        {
            return CurrentDocument.DeletePage(pageNr, doDispose);
        }
        
        public bool DeletePages(List<int> deletePageNrs, bool doDispose, bool displayDialog)
        {
            return CurrentDocument.DeletePages(deletePageNrs, doDispose, displayDialog);
        }

        public bool SwapPage(int sourcePageNr, int p_TargetPageNr)
        {
            return CurrentDocument.SwapPage(sourcePageNr, p_TargetPageNr);
        }
        
        public bool MovePage(int sourcePageNr, int targetPageNr, bool beforeTarget)
        {
            return CurrentDocument.MovePage(sourcePageNr, targetPageNr, beforeTarget);
        }

        /// <summary>
        /// True when every entry's Filename matches some page canvas of the current document; it
        /// returns false at the first entry with no match. An empty list gives true. Each entry
        /// scans the whole page list.
        /// </summary>
        internal bool HasCurrentDocumentPageCanvasData(List<PageCanvasData> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                int j = 0;
                for (; j < currentDocument.PageCanvasList.Count; j++)
                {
                    if (list[i].Filename == currentDocument.PageCanvasList[j].Data.Filename)
                    {
                        break;
                    }
                }
                if (j == currentDocument.PageCanvasList.Count)
                {
                    return false;                   
                }
            }
            return true;
        }

        public bool BlackeningApply()
        {
            return CurrentDocument.BlackeningApply();
        }

        public void ShowPdfConvertSecurityDialog()
        {
            Alvavex.EvteVia.Dialogs.PdfConvertSecurity dialog = new Dialogs.PdfConvertSecurity(this);
            dialog.ShowDialog();
            dialog.Dispose();
        }

        public void ShowPdfConvertSettingsDialog()
        {
            Alvavex.EvteVia.Dialogs.PdfConvertSettings dialog = new Dialogs.PdfConvertSettings(this);
            dialog.ShowDialog();
            dialog.Dispose();
        }
        
        /// <summary>
        /// An empty name falls back to the document's file name. ".csv" is appended to the full
        /// name, so "report.pdf" becomes "report.pdf.csv".
        /// </summary>
        private string FormFileName(string p_FileName)
        {
            if (p_FileName == "")
            {
                p_FileName = CurrentDocument.Filename;
            }
            return p_FileName + ".csv";
        }

        /// <summary>
        /// Resets per-document viewer state. The statistics are cleared, the on-disk change flag is
        /// reset, and the archive manager is told the document closed. The wait cursor set first is
        /// replaced by SetDefaultCursor at the end, after the panning and loading-cursor flags are
        /// cleared. Any exception is logged and reported as false.
        /// </summary>
        private bool Init()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                pageStatistic.Clear();
                thumbnailStatistic.Clear();

                _documentHasBeenChangedOnDisk = false;
                if (ArchiveDocManager != null)
                {
                    ArchiveDocManager.OnDocumentClosed();
                }
                mousePanning = false;
                loadFileCursorVisible = false;
                SetDefaultCursor();
                return true;
            }
            catch (Exception exp)
            {
                Logger.GetGUILogger().Error("Viewer.init", exp);
                return false;
            }
        }
        
        /// <summary>
        /// Acts only when doc is the current document. It detaches the navigation lists, clears
        /// signatures, and unsubscribes the field-selected handler. Removing a newly built delegate
        /// works because delegates compare equal by target and method. The outline is reinitialized
        /// and a visible properties window is disposed. The method returns true in every case.
        /// </summary>
        internal bool ResetLeftSide(IDocument doc)
        {
            if (doc == currentDocument) 
            {
                viewerSplitContainer.Hide();
                outlookNavBar.ThumbnailList.DetachDocument(doc);
                outlookNavBar.AttachmentList.DetachDocument((Document)doc);
                outlookNavBar.SignaturesList.Clear();
                outlookNavBar.SignaturesList.OnFieldSelected -= new SignaturesListEventHandler(SignaturesList_OnFieldSelected);                
                outlookNavBar.DocOutline.Init();
                if (_documentPropertiesForm != null && _documentPropertiesForm.Visible)
                {
                    _documentPropertiesForm.Dispose();
                    _documentPropertiesForm = null;
                }
            }
            return true;
        }

        /// <summary>
        /// Becomes true once a signature field is signed, since signing changes the file on disk;
        /// Init clears it again.
        /// </summary>
        public bool NeedReload
        {
            get { return _documentHasBeenChangedOnDisk; }
        }

		internal void m_ViewerForm_SignatureFieldSigned(object sender, FormEventArgs e)
		{
			_documentHasBeenChangedOnDisk = true;
		}

		/// <summary>
		/// Relays form field state changes to FormFieldChanged subscribers, with the viewer as the
		/// sender.
		/// </summary>
		internal void m_ViewerForm_FormFieldStateChanged(object sender, FormEventArgs e)
		{
            if (FormFieldChanged != null)
            {
                FormFieldChanged(this, e);
            }
		}

        /// <summary>
        /// Worker threads register and unregister themselves through these handlers, keeping
        /// _workerThreads to the threads currently running.
        /// </summary>
        internal void WorkingThreadStarted(object sender, ThreadEventArgs e)
        {
            _workerThreads.Add(e.Thread);
        }

        internal void WorkingThreadStopped(object sender, ThreadEventArgs e)
        {
            _workerThreads.Remove(e.Thread);
        }

		internal Point TextSelectionPointUpLeft
		{
			get{ return textSelectionPointUpLeft; }
			set{ textSelectionPointUpLeft = value; }
		}

		internal Point TextSelectionPointDownRight
		{
			get{ return textSelectionPointDownRight; }
			set{ textSelectionPointDownRight = value; }
		}

		internal int TextSelectionPageDownRight
		{
			get{ return textSelectionPageDownRight; }
			set{ textSelectionPageDownRight = value; }
		}

		/// <summary>
		/// A Y of -1 marks the selection as cleared, so the text hot spot is reset to (-1,-1) along
		/// with it.
		/// </summary>
		internal Point TextSelectionStartPoint
		{
			get{ return textSelectionStartPoint; }
			set{ 
				textSelectionStartPoint = value;
				if (value.Y == -1) TextHotSpot = new Point(-1,-1);
			}
		}

		internal Point TextHotSpot
		{
			get{ return textHotSpot; }
			set{ textHotSpot = value; }
		}

		/// <summary>
		/// Stores the end point and rebuilds the normalized corners. X is always taken as min and
		/// max. On a single page, Y is also min and max. When the start page comes after the end
		/// page, the Ys swap. For start page 1 at (50,300) and end page 3 at (20,100), UpLeft is
		/// (20,300) on page 1 and DownRight is (50,100) on page 3.
		/// </summary>
		internal Point TextSelectionEndPoint
		{
			get	
			{
				return textSelectionEndPoint;
			}

			set
			{
				textSelectionEndPoint = value;
				
				int yTop = textSelectionStartPoint.Y;
				int yBottom = textSelectionEndPoint.Y;
				
				if (TextSelectionStartPage == TextSelectionEndPage) // only one Page selected
				{
					yTop = Math.Min(textSelectionStartPoint.Y, textSelectionEndPoint.Y);
					yBottom = Math.Max(textSelectionStartPoint.Y, textSelectionEndPoint.Y);					
				}
				else if (TextSelectionStartPage > TextSelectionEndPage)
				{
					yTop = textSelectionEndPoint.Y;
					yBottom = textSelectionStartPoint.Y;
				}
				
				TextSelectionPointUpLeft  = new Point(Math.Min(TextSelectionStartPoint.X, textSelectionEndPoint.X), yTop);
				textSelectionPointDownRight = new Point(Math.Max(TextSelectionStartPoint.X, textSelectionEndPoint.X), yBottom);
			}
		}

		internal int TextSelectionStartPage
		{
			get{ return textSelectionStartPage; }
			set{ textSelectionStartPage = value; }
		}

		/// <summary>
		/// Setting the end page also works out the lower and upper page of the range from the start
		/// page already stored, so the start page must be assigned first.
		/// </summary>
		internal int TextSelectionEndPage
		{
			get{ return textSelectionEndPage; }
			set
			{
				textSelectionEndPage = value;

				textSelectionPageUpLeft = Math.Min(textSelectionStartPage, textSelectionEndPage);
				TextSelectionPageDownRight = Math.Max(textSelectionStartPage, textSelectionEndPage);
			}
		}

		/// <summary>
		/// Replaces the brush along with the color; the old brush is disposed before the new one is
		/// made.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Drawing.Color TextSelectionColor
		{
			get{ return textSelectionColor; }
			set 
			{ 
				textSelectionColor = value;
				textSelectionBrush.Dispose();
				textSelectionBrush = new SolidBrush(textSelectionColor);
			}
		}

		/// <summary>
		/// The page fields are zeroed directly, bypassing the EndPage setter. Assigning the points
		/// through their setters resets the hot spot and the corners. The view is then refreshed
		/// when any page still shows a selection.
		/// </summary>
		internal bool ClearTextSelections()
		{
			textSelectionEndPage = 0;
			textSelectionStartPage = 0;
            TextSelectionStartPoint = new Point(-1, -1);
			TextSelectionEndPoint = new Point(-1, -1);
			DuringTextSelection = false;

			for(int i = 0; i < currentDocument.PageCanvasList.Count; ++i)
			{
				if (currentDocument.PageCanvasList[i].HasSelections)
					this.Refresh();
			}

			return true;
		}

		/// <summary>
		/// Returns true with nothing copied when no selection pages are set. Otherwise the result
		/// is true only when some text was extracted and written to the clipboard.
		/// </summary>
		internal bool CopySelectedText()
		{
			string strContent = "";
			string strHtmlContent = "";
			bool ok = false;
			bool readAny = false;
			int strContentLength = 0;
			int strHtmlContentLength = 0;

			bool ret = false;

			if (TextSelectionStartPage <= 0 || TextSelectionEndPage <= 0) return true;
			// Page numbers are 1-based while PageCanvasList is 0-based, so both bounds are shifted
			// by one. The loop runs from the earlier to the later page in either selection
			// direction.
			for (int i = Math.Min(TextSelectionStartPage, TextSelectionEndPage) - 1; i <= Math.Max(TextSelectionStartPage, TextSelectionEndPage) - 1; ++i)
			{
				ok = currentDocument.PageCanvasList[i].ExtractSelectedText(ref strContent, ref strHtmlContent);
				if (ok)
				{
					// The strings are passed by ref and the separator is inserted at the length
					// recorded after the last successful page. So "abc" from one page and "def"
					// from the next become "abc\r\n\r\ndef", and a blank line (or <br><br> in
					// HTML) separates pages.
					if (strContentLength > 0)
					{
						strContent = strContent.Insert(strContentLength, "\r\n\r\n");
						strHtmlContent = strHtmlContent.Insert(strHtmlContentLength, "<br><br>");
					}
					strContentLength = strContent.Length;
					strHtmlContentLength = strHtmlContent.Length;
					readAny = true;
				}
			}

			if (!String.IsNullOrEmpty(strContent))
			{
				// The header of the Windows "HTML Format" clipboard format holds byte offsets of
				// the HTML and the fragment. Each placeholder is eight characters long, the same
				// as an offset formatted with D8, so the replacements do not shift the offsets
				// they describe.
				string strBuffer = "Version:0.9\r\nStartHTML:<<<<<<<1\r\nEndHTML:<<<<<<<2\r\nStartFragment:<<<<<<<3\r\nEndFragment:<<<<<<<4\r\nStartSelection:<<<<<<<3\r\nEndSelection:<<<<<<<4\r\nSourceURL:http://www.dummyurl.de\r\n<!DOCTYPE>\r\n<HTML>\r\n<HEAD>\r\n<TITLE> Pasted from ALVAVEX image </TITLE>\r\n</HEAD>\r\n<BODY>\r\n<!--StartFragment -->";
				strBuffer += strHtmlContent;
				strBuffer += "<!--EndFragment -->\r\n</BODY>\r\n</HTML>";

				// The UTF-8 bytes are reread with the default ANSI code page. With a single-byte
				// code page, each byte becomes one character, so IndexOf positions are byte
				// offsets into the UTF-8 form.
				string testStr = Encoding.GetEncoding(0).GetString(Encoding.UTF8.GetBytes(strBuffer));
				StringBuilder sb = new StringBuilder();
				sb.Append(testStr);
				sb.Replace("<<<<<<<1", (testStr.IndexOf("<HTML>") + "<HTML>".Length).ToString("D8"));
				sb.Replace("<<<<<<<2", (testStr.IndexOf("</HTML>")).ToString("D8"));
				sb.Replace("<<<<<<<3", (testStr.IndexOf("<!--StartFragment -->") + "<!--StartFragment -->".Length).ToString("D8"));
				sb.Replace("<<<<<<<4", (testStr.IndexOf("<!--EndFragment -->")).ToString("D8"));
				strBuffer = sb.ToString();

                // Copy the content to the clipboard.
                IntPtr hWnd = User32Library.GetOpenClipboardWindow();
                // The clipboard is opened, emptied, filled with the HTML form and both plain-text
                // forms, and then closed. Each string is copied into global memory with Marshal
                // before SetClipboardData receives it.
                User32Library.OpenClipboard(hWnd);
                hWnd = User32Library.GetOpenClipboardWindow();            

				// Registering by name returns the format ID for "HTML Format", and the same ID is
				// returned for the same name on every call.
				UInt32 uiHtmlFormat = User32Library.RegisterClipboardFormat("HTML Format");
                    
				User32Library.EmptyClipboard();

				User32Library.SetClipboardData(uiHtmlFormat, Marshal.StringToHGlobalAnsi(strBuffer));

                // 8-Bit ANSI variant (the first argument specifies the format)
                User32Library.SetClipboardData(1, Marshal.StringToHGlobalAnsi(strContent));

                // UNICODE variant (the first argument specifies the format)
                User32Library.SetClipboardData(13, Marshal.StringToHGlobalUni(strContent));

				User32Library.CloseClipboard();
				
				ret = true;
			}

			return ret;
		}

        
        /// <summary>
        /// A null or empty name returns null without trying to open anything. Otherwise the format
        /// is left as UNKNOWN for the two-argument Open to work out.
        /// </summary>
        public IDocument Open(string filename)
        {
            if (string.IsNullOrEmpty(filename))
            {
                return null;
            }
            return Open(filename, MimeType.UNKNOWN);
        }

	}
}
