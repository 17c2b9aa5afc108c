using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Converter;

namespace Alvavex.EvteVia
{
    /// <summary>
    /// Interface for PDF documents exposed by the PriraRel assembly.
    /// </summary>
    public partial class Document : IDocument
    {
        private void ConvertFailedMessage(FileConverterEventArgs fe)
        {
            _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.Failure, UIAction.PDFConversion, fe.OrigFilename));
            if (!string.IsNullOrEmpty(fe.OrigFilename))
            {
                Viewer.ShowMessageBox(MessageBoxId.PDFConvertSaveFailNotice, string.Format(Alvavex.EvteVia.Properties.Resources.PDFConvertFailed, fe.OrigFilename, fe.Text), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
            else
            {
                Viewer.ShowMessageBox(MessageBoxId.PDFConvertSaveFailNotice, string.Format(Alvavex.EvteVia.Properties.Resources.PDFConvertFailedNoName), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        private string GetUniqueFilename(string oldName)
        {
            // Throws when the name has no '.', because LastIndexOf returns -1. The extension is
            // replaced by a counter: "a.tif" gives "a0.pdf", then "a1.pdf" and so on, until a free
            // name is found.
            string str = oldName.Remove(oldName.LastIndexOf('.'));
            int num = 0;
            while (new FileInfo(str + string.Format("{0}.pdf", num)).Exists)
            {
                num = num + 1;
            }
            return str + string.Format("{0}.pdf", num);
        }

        internal bool LockViewerInputFile()
        {
            // Documents held in memory and documents without a file name have nothing to lock, so
            // success is reported.
            if (_documentData != null)
            {
                return true;
            }
            if (string.IsNullOrEmpty(Filename))
            {
                return true;
            }
            // Any previous lock stream is closed first, so that reopening never leaves a second
            // handle open.
            if (_fileStreamLock != null)
            {
                _fileStreamLock.Close();
                _fileStreamLock = null;
            }
            try
            {
                // The file is opened for reading with the default share mode, which lets other
                // readers in but keeps writers out while the viewer shows it.
                _fileStreamLock = new FileStream(_filename, FileMode.Open, FileAccess.Read);
            }
            catch (IOException lock_e)
            {
                _viewer.ShowMessageBox(MessageBoxId.OpenError, lock_e.Message, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                Logger.GetGUILogger().Error("LockInputFile", lock_e);
                return false;
            }
            catch (Exception lock_e2)
            {
                Logger.GetGUILogger().Error("LockInputFile", lock_e2);
                return false;
            }
            return true;
        }

        internal void UnlockViewerInputFile()
        {
            if (_fileStreamLock != null)
            {
                _fileStreamLock.Close();
                _fileStreamLock = null;
            }
        }


        internal void PatchFileName(string newFileName, MimeType mimeType)
        {
            // Once the file is replaced, every page maps one to one onto the new file, so its
            // origin page numbers become 1..n in display order.
            for (int i = 0; i < PageCanvasList.Count; i++)
            {
                PageCanvasList[i].OriginPageNr = i + 1;
                PageCanvasList[i].DocumentFilename = newFileName;
            }
            MimeType = mimeType;
            // The lock on the old file is released before the name changes, and the new file is
            // locked afterwards.
            UnlockViewerInputFile();
            Filename = newFileName;
            LockViewerInputFile();
            _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.FilenameChanged, "", Filename));
        }

        /// <summary>
        /// Adds a new filename for deletion to the list of filenames 
        /// that should be deleted at the end of this viewers live.
        /// </summary>
        internal void AddTmpFileToDelete(string filename)
        {
            _tmpFilesToDelete.Add(filename);
        }

        /// <summary>
        /// Starts a search operation on the viewers current document, using
        /// the searchstring, matchCase, wrap and scrollToResult variables from the Viewer.
        /// This method simply uses the values from the viewer instance associated with this document.
        /// </summary>
        /// <returns></returns>
        public bool SearchStart()
        {
            return SearchStart(_viewer.SearchText, _viewer.SearchMatchCase, _viewer.SearchWrap, _viewer.SearchScrollToResult);
        }

        /// <summary>
        /// Starts a search operation on the viewers current document, using
        /// the passed variables as parameters.
        /// </summary>
        public bool SearchStart(string searchString, bool matchCase, bool wrap, bool scrollToResult)
        {
            // Image formats have no text layer, so searching them is refused.
            if (MimeType == MimeType.PNG || MimeType == MimeType.BMP || MimeType == MimeType.GIF
                || MimeType == MimeType.JPEG || MimeType == MimeType.TIF)
            {
                return false;
            }

            if (_search == null)
            {
                _search = new Search(this);
            }

            if (_search != null)
            {
                if (_search.Running)
                {
                    _search.Stop();
                }
                // A new search starts from the current hit's first rectangle only when that hit
                // lies on the current page; otherwise it starts at the page origin.
                if (_currentSearchHit != null && _currentSearchHit.Page == _currentPage)
                {
                    _search.StartSearchPoint = new PointF(_currentSearchHit.List[0].X, _currentSearchHit.List[0].Y);
                }
                else
                {
                    _search.StartSearchPoint = new PointF(0, 0);
                }
                _searchHits = 0;
                _currentSearchHit = null;

                _search.WrapSearch = wrap;
                _search.ScrollToResult = scrollToResult;
                _search.Start(searchString, matchCase, _currentPage);
            }
            return true;
        }

        /// <summary>
        /// Searches the next occurence of current searchstring,
        /// using the wrapsearch and scrollToResult variables from the Viewer.
        /// This method simply uses the values from the viewer instance associated with this document.
        /// </summary>
        /// <returns></returns>
        public bool SearchNext()
        {
            return SearchNext(_viewer.SearchWrap, _viewer.SearchScrollToResult);
        }

        /// <summary>
        /// Prints this document, depending on document type.
        /// </summary>
        /// <param name="a_DisplayDialog">
        /// Indicates if a_DialogDisplay opens the native system dialog to select
        /// the printer and other options.
        /// </param>
        /// <returns>True, if printing has been successfull - otherwise false.</returns>
        public bool PrintUI(bool a_DisplayDialog)
        {
            return PrintUI(a_DisplayDialog, string.Empty);
        }

        /// <summary>
        /// Prints this document, depending on document type.
        /// </summary>
        /// <param name="a_DisplayDialog">
        /// Indicates if a_DialogDisplay opens the native system dialog to select
        /// the printer and other options.
        /// </param>
        /// <param name="a_PrinterName">
        /// The name of the printer to print.
        /// </param>
        /// <remarks>
        /// If a_DisplayDialog is supplied with true, the native system dialog will appear
        /// independend on the given parameter a_PrinterName.
        /// </remarks>
        /// <returns>True, if printing has been successfull - otherwise false.</returns>
        public bool PrintUI(bool a_DisplayDialog, string a_PrinterName)
        {
            if (IsOpen && IsPrintEnabled) // sth. to be printed available
            {
                // if printerName was not set: use printer from viewers options
                if (string.IsNullOrEmpty(a_PrinterName))
                {
                    a_PrinterName = _viewer.PrinterName;
                }

                // Even when the viewer option is off, a document without annotations is printed
                // natively, because nothing would be lost.
                bool printNativeWithoutAnnotations = _viewer.UseNativePrinting;
                if (!HasAnnotations)
                {
                    // Print natively when there are no annotations
                    printNativeWithoutAnnotations = true;
                }

                // check if file exists
                FileInfo fi;
                try
                {
                    if (_viewer.ViewerForm != null)
                    {
                        _viewer.ViewerForm.CurrentEditField = null;
                    }
                    fi = new FileInfo(Filename);
                    if (!fi.Exists)
                    {
                        Logger.GetGUILogger().Error("Viewer.Print: " + string.Format(Alvavex.EvteVia.Properties.Resources.FileNotExist, Filename));
                        _viewer.ShowMessageBox(MessageBoxId.PrintError, string.Format(Alvavex.EvteVia.Properties.Resources.FileNotExist, Filename), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                }
                catch (System.Exception ex)
                {
                    Logger.GetGUILogger().Error("Viewer.Print: " + Filename, ex);
                    _viewer.ShowMessageBox(MessageBoxId.PrintError, "Viewer.Print: " + ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                // A handle failure is only logged; the dialogs then open with a zero parent window
                // handle.
                IntPtr parent_hwnd = IntPtr.Zero; // for print dialogs
                try
                {
                    parent_hwnd = _viewer.Handle;
                }
                catch (System.InvalidOperationException ex)
                {
                    Logger.GetGUILogger().Error("Viewer.Print: " + Filename, ex);
                }

                #region Print Native
                if (printNativeWithoutAnnotations)
                {
                    switch (MimeType)
                    {
                        case MimeType.PDF:
                            PdfPrint printPdfNative = new PdfPrint();
                            List<SaveDocument> a_SaveDocumentList = CheckDocPagesAndGeneratePageList();
                            if (a_SaveDocumentList == null || a_SaveDocumentList.Count == 0)
                            {
                                return false;
                            }
                            printPdfNative.Viewer = _viewer;
                            string userpw = "";
                            string ownerpw = "";
                            Password pw = null;
                            printPdfNative.Filename = BuildPropertyInputFilename(a_SaveDocumentList, ref ownerpw, ref userpw, ref pw);
                            printPdfNative.UserPassword = userpw;
                            printPdfNative.OwnerPassword = ownerpw;
                            printPdfNative.FormData = FormData;
                            printPdfNative.PageRotation = BuildPropertyPageRotation();
                            printPdfNative.NativeDllPath = _viewer.NativeDllsPath;
                            printPdfNative.DocumentData = _documentData;
                            if (!printPdfNative.Print(parent_hwnd, a_DisplayDialog, a_PrinterName))
                            {
                                Logger.GetNativeLogger().Error("Viewer.Print: " + Filename + ", " + string.Format(Alvavex.EvteVia.Properties.Resources.CoModError, printPdfNative.ComodErrNr, printPdfNative.ComodErrText, printPdfNative.Filename));
                                _viewer.ShowMessageBox(MessageBoxId.PrintError, string.Format(Alvavex.EvteVia.Properties.Resources.CoModError, printPdfNative.ComodErrNr, printPdfNative.ComodErrText, printPdfNative.Filename), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                return false;
                            }
                            return true;

                        case MimeType.TIF:
                        case MimeType.EMF:
                        case MimeType.RTF:
                        case MimeType.BMP:
                        case MimeType.JPEG:
                        case MimeType.PNG:
                        case MimeType.GIF:
                        case MimeType.WMF:
                        case MimeType.MSG:
                        case MimeType.TEXT:
                        case MimeType.XML:
                            RtfPrint printNative = new RtfPrint();
                            printNative.Filename = Filename;
                            printNative.SourceMimeType = MimeType;
                            printNative.DocumentData = _documentData;
                            printNative.NativeDllPath = _viewer.NativeDllsPath;
                            using (OverlayStringFormatter overlaySF = new OverlayStringFormatter())
                            {
                                // Annotation overlays are requested for every page callback; when
                                // the index argument is 16 or higher, hidden annotations are
                                // included as well.
                                if (!printNative.Print(parent_hwnd, a_DisplayDialog, a_PrinterName, delegate (Graphics g, System.Drawing.Point p, System.Drawing.Point t, int i) { GetAnnoOverlays(overlaySF, i >= 16 ? false : true); }))
                                {
                                    Logger.GetNativeLogger().Error("Viewer.Print: " + Filename + ", " + string.Format(Alvavex.EvteVia.Properties.Resources.CoModError, printNative.ComodErrNr, printNative.ComodErrText, printNative.Filename));
                                    _viewer.ShowMessageBox(MessageBoxId.PrintError, string.Format(Alvavex.EvteVia.Properties.Resources.CoModError, printNative.ComodErrNr, printNative.ComodErrText, printNative.Filename), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                    return false;
                                }
                            }
                            return true;
                        default:
                            // No PDF - No valid print request
                            return false;
                    }
                }
                #endregion
                #region Print plain

                using (PrintDocument printDocument = new PrintDocument())
                {
                    // set page print method
                    printDocument.PrintPage += new PrintPageEventHandler(PrintDocument_PrintPage);
                    _printpageNo = 0;

                    #region Setup print document options / print dialog

                    // Print Dialog
                    if (a_DisplayDialog)
                    {
                        PrintDialogEx printDialog = new PrintDialogEx();
                        printDialog.PrintAnnotations = _viewer.PrintAnnotations;
                        printDialog.AllowSomePages = true;
                        printDialog.ParentHWND = parent_hwnd;
                        printDialog.PrinterSettings = printDocument.PrinterSettings;
                        System.Windows.Forms.DialogResult res = printDialog.ShowDialog();
                        if (res == DialogResult.OK) // print
                        {
                            if (printDocument.PrinterSettings.PrintRange == PrintRange.SomePages)
                            {
                                // PrinterSettings.FromPage is one-based and _printpageNo is
                                // zero-based. For example, printing pages 3 to 5 starts with
                                // _printpageNo = 2.
                                _printpageNo = printDocument.PrinterSettings.FromPage - 1;
                            }
                            _viewer.PrintAnnotations = printDialog.PrintAnnotations;
                        }
                        else // if user does not want to print, leave
                        {
                            return false;
                        }
                    }
                    else if (!string.IsNullOrEmpty(a_PrinterName))
                    {
                        printDocument.PrinterSettings.PrinterName = a_PrinterName;
                    }
                    #endregion

                    // Print
                    try
                    {
                        int pagesToPrint;
                        if (printDocument.PrinterSettings.PrintRange == PrintRange.SomePages)
                        {
                            // The page count for a range: pages 3 to 5 give 5 - 3 + 1 = 3 pages
                            // for the progress dialog.
                            pagesToPrint = (printDocument.PrinterSettings.ToPage - printDocument.PrinterSettings.FromPage + 1);
                        }
                        else
                        {
                            pagesToPrint = PageCanvasList.Count;
                        }
                        using (var ctrl = new PrintControllerWithDialog(_viewer, pagesToPrint))
                        {
                            printDocument.PrintController = ctrl;
                            printDocument.Print();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Normally we find this exception, when the not allowed "PrintToFile" property is pressed.
                        // This is a windows issue.
                        Logger.GetGUILogger().Error("Viewer.Print: " + Filename, ex);
                        _viewer.ShowMessageBox(MessageBoxId.PrintError, ex.Message, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return false;
                    }
                }

                #endregion
                return true;
            }
            // no print for this file type
            return false;
        }

        internal void GetAnnoOverlays(OverlayStringFormatter overlaySF, bool visibleOnly)
        {
            foreach (var annotationLayer in _annotationLayers)
            {
                // An empty stand-alone layer is skipped; non-empty layers overlay each annotation
                // on its own page.
                if (annotationLayer.IsStandAloneLayer && annotationLayer.Annotations.Count == 0)
                {
                    continue;
                }
                foreach (var annotationElement in annotationLayer.Annotations)
                {
                    if (annotationElement.Visible || !visibleOnly)
                    {
                        overlaySF.Page = annotationElement.Page;
                        annotationElement.Renderer.CreateOverlay(overlaySF);
                    }
                }
            }
        }

        /// <summary>
        /// Save formular Data to file
        /// </summary>
        /// <param name="formfilename">formular data file name</param>
        /// <param name="type">file type as in enum FormFieldFileType (CSV | XFDF)</param>
        /// <returns>true, if at least one formular field is found with a value not null</returns>
        public bool SaveFormToFile(string formfilename, FormFieldFileType type)
        {
            if (!IsOpen || MimeType != MimeType.PDF) // pdf only
            {
                return false;
            }
            try
            {
                FormData[] fd = FormData;
                bool success_to_save = false;
                if (fd != null)
                {
                    if (type == FormFieldFileType.CSV)
                    {
                        using (var csv = new CsvFile(formfilename, "", ""))
                        {
                            // Columns are added once per distinct field name; a duplicate name
                            // writes its value into the same cell, and the last value wins.
                            foreach (var f in fd)
                            {
                                if (!csv.HasColumn(f.Name))
                                {
                                    csv.AddColumn(f.Name);
                                }
                            }
                            foreach (var f in fd)
                            {
                                csv.SetCell(f.Data, f.Name, 0);
                            }
                            success_to_save = csv.WriteCsv();
                        }
                    }
                    else if (type == FormFieldFileType.XFDF)
                    {
                        var x = new XFDF();
                        success_to_save = x.Save(formfilename, fd, Filename);
                    }
                    if (success_to_save)
                        _viewer.ShowMessageBox(MessageBoxId.FormDataExportOKInformation, Alvavex.EvteVia.Properties.Resources.FormDataExportOK, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    else
                        _viewer.ShowMessageBox(MessageBoxId.FormDataExportError, Alvavex.EvteVia.Properties.Resources.FormDataExportError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return success_to_save;
                }
                return false;
            }
            catch (System.Exception ex)
            {
                Logger.GetGUILogger().Error("SaveFormToFile", ex);
                return false;
            }
        }

        /// <summary>
        /// LoadFormFromFile
        /// </summary>
        /// <param name="formfilename">Form data filename</param>
        /// <param name="type">file type as in enum FormFieldFileType (CSV | XFDF)</param>
        /// <returns>FormularData structure with name, data</returns>
        public bool LoadFormFromFile(string formfilename, FormFieldFileType type)
        {
            if (!IsOpen || MimeType != MimeType.PDF) // pdf only
            {
                return false;
            }
            try
            {
                FormData[] fd = null;
                if (type == FormFieldFileType.CSV)
                {
                    using (var csv = new CsvFile(formfilename, "", ""))
                    {
                        // The CSV layout is one column per form field, with the header as the
                        // field name and row 0 as its value.
                        if (!csv.ReadCells(0, -1))
                        {
                            return false;
                        }
                        // when we have no formdata column, there is nothing to load
                        if (csv.GetColumnCount() <= 0)
                        {
                            return false;
                        }
                        fd = new FormData[csv.GetColumnCount()];
                        // columns[i] ==> Name of Form Element
                        // GetCell(i,0) ==> Data to fill in
                        for (int i = 0; i < csv.GetColumnCount(); i++)
                        {
                            // FormData is assigned through array elements, so it must be a value
                            // type or this would throw on null entries.
                            fd[i].Name = csv.GetColumn(i);
                            fd[i].Data = csv.GetCell(i, 0);
                        }
                    }
                }
                else if (type == FormFieldFileType.XFDF)
                {
                    var x = new XFDF();
                    fd = x.LoadFormData(formfilename);
                }
                FormData = fd;
            }
            catch (System.Exception ex)
            {
                Logger.GetGUILogger().Error("LoadFormFromFile", ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the states of a group formfield seperated by ",". It is not
        /// supported in database mode.
        /// </summary>
        /// <param name="i">Formfield number</param>
        public string GetFieldStates(int i)
        {

            return _viewerForm.GetFieldStates(i);
        }

        /// <summary>
        /// Returns the value of a formfield.
        /// </summary>
        /// <param name="i">Formfield number</param>
        public string GetFieldValue(int i)
        {

            return _viewerForm.GetFieldValue(i);
        }

        /// <summary>
        /// Returns the type of a spcific field in the loaded document.
        /// </summary>
        /// <param name="i">Formfield number</param>
        public LogicalFormfieldType GetFieldType(int i)
        {
            return _viewerForm.GetFieldType(i);
        }

        /// <summary>
        /// Returns the name of a formfield.
        /// </summary>
        /// <param name="i">Formfield number</param>
        public string GetFieldName(int i)
        {
            return _viewerForm.GetFieldName(i);
        }

        /// <summary>
        /// Provides the formulardata to store in a form working file.
        /// Only the current document supports the data.
        /// </summary>
        public FormData[] FormData
        {
            get
            {
                if (_viewerForm == null)
                {
                    return null;
                }
                return _viewerForm.FormData;
            }
            set
            {
                if (_viewerForm == null)
                {
                    return;
                }
                _viewerForm.FormData = value;
            }
        }

        /// <summary>
        /// Indicates if the opened document hast formfields.
        /// Only the current document supports the data.
        /// </summary>
        public bool HasFormFields
        {
            get
            {
                return (_viewerForm != null && _viewerForm.LogicalFields.Count > 0);
            }
        }

        /// <summary>
        /// Sets the value of a formfield.
        /// </summary>
        /// <param name="i">Formfield number</param>
        /// <param name="s">New value to set</param>
        public void SetFieldValue(int i, string s)
        {
            _viewerForm.SetFieldValue(i, s);
        }

        /// <summary>
        /// Handles the form changed event by marking the formular fields as changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="FieldEventArgs"/> instance containing the event data.</param>
        private void Document_FormChanged(object sender, FieldEventArgs e)
        {
            Changed |= ChangedType.FormularFields;
        }

        private List<SaveDocument> CheckDocPagesAndGeneratePageList()
        {
            if (!IsOpen)
            {
                return null;
            }

            List<SaveDocument> a_SaveDocumentList = new List<SaveDocument>(); // list of files used by document with pages used
            SaveDocument a_SaveDocument = null;
            a_SaveDocument = new SaveDocument();
            // Reads the first page without checking the count, so an open document is expected to
            // have at least one page.
            a_SaveDocument.FileName = PageCanvasList[0].DocumentFilename;
            a_SaveDocument.DocumentData = PageCanvasList[0].DocumentData;
            // When pages were never rearranged the whole first source file is used as "All"; the
            // file name and DocumentData of later pages are not checked.
            if ((Changed & ChangedType.PagesRearranged) != ChangedType.PagesRearranged)
            {
                a_SaveDocument.PageNumbers.Add("All");
                a_SaveDocumentList.Add(a_SaveDocument);

                return a_SaveDocumentList;
            }

            // PageRearrange was made - generate page order for output document
            int documentPageCount = PageCanvasList.Count;
            int pageRangeStart = 0;
            int pageRangeEnd = 0;
            // Walks the pages in display order and merges consecutive origin page numbers of the
            // same source into ranges such as "3-5"; a change of file name or DocumentData starts
            // a new SaveDocument entry.
            for (int i = 1; i <= documentPageCount; i++)
            {
                PageCanvas pageCanvas = PageCanvasList[i - 1];
                if (pageCanvas == null)
                {
                    return null;
                }

                if (i == 1)
                {
                    pageRangeStart = pageCanvas.OriginPageNr;
                    pageRangeEnd = pageRangeStart;
                }
                else if (a_SaveDocument.FileName != pageCanvas.DocumentFilename || a_SaveDocument.DocumentData != pageCanvas.DocumentData)
                {
                    // next file ...
                    if (pageRangeStart == pageRangeEnd)
                    {
                        a_SaveDocument.PageNumbers.Add(string.Format("{0}", pageRangeStart));
                    }
                    else
                    {
                        a_SaveDocument.PageNumbers.Add(string.Format("{0}-{1}", pageRangeStart, pageRangeEnd));
                    }
                    a_SaveDocumentList.Add(a_SaveDocument);
                    a_SaveDocument = new SaveDocument();
                    a_SaveDocument.FileName = pageCanvas.DocumentFilename;
                    a_SaveDocument.DocumentData = pageCanvas.DocumentData;
                    pageRangeStart = pageCanvas.OriginPageNr;
                    pageRangeEnd = pageRangeStart;
                }
                else if (pageRangeEnd + 1 != pageCanvas.OriginPageNr)
                {
                    // next range ...
                    if (pageRangeStart == pageRangeEnd)
                    {
                        a_SaveDocument.PageNumbers.Add(string.Format("{0}", pageRangeStart));
                    }
                    else
                    {
                        a_SaveDocument.PageNumbers.Add(string.Format("{0}-{1}", pageRangeStart, pageRangeEnd));
                    }
                    // This is true only when the origin page number goes back or repeats, for
                    // example 4 followed by 2, so a new SaveDocument entry for the same file
                    // starts; a forward gap such as 2 followed by 5 only adds another range to the
                    // current entry.
                    if (pageRangeEnd + 1 >= pageCanvas.OriginPageNr)
                    {
                        a_SaveDocumentList.Add(a_SaveDocument);
                        a_SaveDocument = new SaveDocument();
                        a_SaveDocument.FileName = pageCanvas.DocumentFilename;
                        a_SaveDocument.DocumentData = pageCanvas.DocumentData;
                    }
                    pageRangeStart = pageCanvas.OriginPageNr;
                    pageRangeEnd = pageRangeStart;
                }
                else
                {
                    pageRangeEnd = pageCanvas.OriginPageNr;
                }
            }
            // The last open range is closed here; for a single page whose origin number is 0 no
            // page number is added.
            if (pageRangeStart != 0 && pageRangeEnd != 0)
            {
                if (pageRangeStart == pageRangeEnd)
                {
                    a_SaveDocument.PageNumbers.Add(string.Format("{0}", pageRangeStart));
                }
                else
                {
                    a_SaveDocument.PageNumbers.Add(string.Format("{0}-{1}", pageRangeStart, pageRangeEnd));
                }
            }
            a_SaveDocumentList.Add(a_SaveDocument);

            return a_SaveDocumentList;
        }

        #region Printing Methods

        #region Print Print event routine
        /// <summary>
        /// This is the print page event which is used with plain printing.
        /// </summary>
        private void PrintDocument_PrintPage(object sender, PrintPageEventArgs ev)
        {
            if (_printpageNo >= 0 && _printpageNo < PageCanvasList.Count)
            {
                var canvasToPrint = PageCanvasList[_printpageNo];
                canvasToPrint.surface_Print(sender, ev);
                _printpageNo += 1;

                // For a page range, printing stops at ToPage or at the end of the document,
                // whichever comes first. Because ToPage is one-based, _printpageNo 5 stops after
                // page 5.
                ev.HasMorePages = (ev.PageSettings.PrinterSettings.PrintRange == PrintRange.SomePages)
                    ? (_printpageNo < Math.Min(PageCanvasList.Count, ev.PageSettings.PrinterSettings.ToPage))
                    : (_printpageNo < PageCanvasList.Count);
            }
            else
            {
                ev.HasMorePages = false;
            }

        }
        #endregion

        /// <summary>
        /// Returns true if print is allowed by rights and documenttype.
        /// </summary>
        public bool IsPrintEnabled
        {
            get
            {
                // Printing is allowed when the document has no permission set, when its
                // permissions allow printing, or when the owner password was entered.
                return ((DocPermissions == null) || // neither drm nor pdf password protected used
                        (DocPermissions.Printing) || // pdf password allows printing
                        HasOwnerPassword // no permissions should be checked
                        );
            }
        }

        /// <summary>
        /// Returns true if formfields filling in is allowed by rights and documenttype.
        /// </summary>
        public bool IsFormfieldsFillingInEnabled
        {
            get
            {
                return _formfieldsFillingInEnabled;
            }
        }

        /// <summary>
        /// Checks, if a password has been entered at least once and it is the owner password.
        /// The PDF viewer component extracts it from the file and checks the parameter.
        /// If the user has the owner password he wants to overwrite or ignore the permissions
        /// set by the creator.
        /// </summary>
        public bool HasOwnerPassword
        {
            get
            {
                // Passwords are keyed by the DocumentData's string form for documents held in
                // memory and by the file name otherwise.
                Password pw = PasswordManager.GetPassword(_documentData != null ? _documentData.ToString() : Filename);
                if ((pw != null) && (!string.IsNullOrEmpty(pw.PasswordString)) && (pw.Type == PasswordType.Owner))
                    return true;
                else
                    return false;
            }
        }

        #endregion

        /// <summary>
        /// Searches the next occurence of current searchstring.
        /// Searching for words may not be done - the given searchString is used databaseless.
        /// The searchString must not be empty.
        /// A match-case search has the effect, that after loading a page that is not visible,
        /// the string is searched case-intensitive, until the case-sensitive search begins
        /// matching to a next position.
        /// </summary>
        /// <param name="wrapSearch">
        /// When set to True, the search will wrap back to the beginning of the document, 
        /// to search the entire document.
        /// </param>
        /// <param name="scrollToResult">
        /// After a successfull search, the current position will be scrolled on the visual
        /// part of the document.
        /// </param>
        /// <returns>returns False, when a search string has not yet been set.</returns>
        public bool SearchNext(bool wrapSearch, bool scrollToResult)
        {
            if (_currentSearchHit == null)
            {
                return false;
            }

            bool found = false;

            // now look in all pages
            // first page from current to last page

            for (int i = _currentSearchHit.Page - 1; i < _pageCanvasList.Count; i++)
            {
                SearchHit res = _pageCanvasList[i].SearchNext(_currentSearchHit, true, _currentSearchHit.SearchText);
                if (res != null)
                {
                    _currentSearchHit = res;
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                // then wraps out to look from start to current page
                if (wrapSearch)
                {
                    // The wrap pass goes through the current page too, from its top, so hits
                    // before the current one on that page are found.
                    for (int i = 0; i < _currentSearchHit.Page; i++)
                    {
                        SearchHit res = _pageCanvasList[i].SearchNext(_currentSearchHit, false, _currentSearchHit.SearchText);
                        if (res != null)
                        {
                            _currentSearchHit = res;
                            found = true;
                            break;
                        }
                    }
                }
            }

            if (found || _currentSearchHit != null)
            {
                if (scrollToResult)
                {
                    ScrollToCurrentSearchResultIfNotVisible();
                }
            }

            if (found)
            {
                RefreshDisplayPanel();
            }

            return found;
        }

        /// <summary>
        /// Searches the previous occurence of current searchstring,
        /// using the wrapsearch and scrollToResult variables from the Viewer.
        /// This method simply uses the values from the viewer instance associated with this document.
        /// </summary>
        /// <returns></returns>
        public bool SearchPrevious()
        {
            return SearchPrevious(_viewer.SearchWrap, _viewer.SearchScrollToResult);
        }

        /// <summary>
        /// Searches the previous occurence of current searchstring.
        /// Searching for words may not be done - the given searchString is used databaseless.
        /// The searchString must not be empty.
        /// A match-case search has the effect, that after loading a page that is not visible,
        /// the string is searched case-intensitive, until the case-sensitive search begins
        /// matching to a next position.
        /// </summary>
        /// <param name="wrapSearch">
        /// When set to True, the search will wrap back to the beginning of the document, 
        /// to search the entire document.
        /// </param>
        /// <param name="scrollToResult">
        /// After a successfull search, the current position will be scrolled on the visual
        /// part of the document.
        /// </param>
        /// <returns>returns False, when a search string has not yet been set.</returns>
        public bool SearchPrevious(bool wrapSearch, bool scrollToResult)
        {
            if (_currentSearchHit == null)
            {
                return false;
            }

            bool found = false;

            // now look in all pages
            // first page from current to firstpage

            for (int i = _currentSearchHit.Page - 1; i >= 0; i--)
            {
                SearchHit res = _pageCanvasList[i].SearchPrevious(_currentSearchHit, true, _currentSearchHit.SearchText);
                if (res != null)
                {
                    _currentSearchHit = res;
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                // then wraps out to look from last to page following current page
                if (wrapSearch)
                {
                    // The backward wrap pass runs from the last page down to the current page, so
                    // hits after the current one on that page are covered.
                    for (int i = _pageCanvasList.Count - 1; i >= _currentSearchHit.Page - 1; i--)
                    {
                        SearchHit res = _pageCanvasList[i].SearchPrevious(_currentSearchHit, false, _currentSearchHit.SearchText);
                        if (res != null)
                        {
                            _currentSearchHit = res;
                            found = true;
                            break;
                        }
                    }
                }
            }

            if (found || _currentSearchHit != null)
            {
                if (scrollToResult)
                {
                    ScrollToCurrentSearchResultIfNotVisible();
                }
            }

            if (found)
            {
                RefreshDisplayPanel();
            }

            return found;
        }

        /// <summary>
        /// Scrolls to the current search hit, if it is due to the current scrolling
        /// state not visible on the screen.
        /// </summary>
        private void ScrollToCurrentSearchResultIfNotVisible()
        {
            if (_viewer.CurrentDocument != this)
            {
                return;
            }

            // Determine the bounds of the current hit relative
            // to the pagecanvas: may consist of multiple actual lines.
            float left = float.MaxValue;
            float top = float.MaxValue;
            float bottom = 0;
            float right = 0;

            for (int i = 0; i < _currentSearchHit.List.Count; i++)
            {
                left = Math.Min(left, _currentSearchHit.List[i].X);
                top = Math.Min(top, _currentSearchHit.List[i].Y);
                right = Math.Max(right, _currentSearchHit.List[i].Right);
                bottom = Math.Max(bottom, _currentSearchHit.List[i].Bottom);
            }

            // The scroll target is the union of all rectangles of the hit, which can span several
            // text lines.
            ScrollingState.ScrollToUnscaledRect(_currentSearchHit.Page, new PointF(left, top), _currentSearchHit.Page, new PointF(right, bottom), 3.0f,
                false);
        }

        /// <summary>
        /// Refreshes the Viewer panel the document is displayed.
        /// </summary>
        internal void RefreshDisplayPanel()
        {
            if (_viewer.CurrentDocument == this)
            {
                _viewer.RefreshDisplayPanel();
            }
        }

        /// <summary>
        ///  Deletes all temporary files
        /// </summary>
        private void DeleteTmpFiles()
        {
            // Each failed deletion is logged and skipped, and the list is cleared in any case, so
            // no deletion is retried.
            for (int i = 0; i < _tmpFilesToDelete.Count; i++)
            {
                try
                {
                    System.IO.File.Delete(_tmpFilesToDelete[i]);
                }
                catch (Exception ex)
                {
                    Logger.GetGUILogger().Error("Couldn't delete tmp file", ex);
                }
            }
            _tmpFilesToDelete.Clear();
        }

        /// <summary>
        /// Re-arranges the pages of the viewer that edit-mode changes are done in 
        /// a controlled order. Re-arranging pages is used after page 
        /// insert or deletion.
        /// </summary>
        private void ReArrangeViewerPages()
        {
            if (_viewer.CurrentDocument == this)
            {
                // Check the size of the longest page for automatic scrollcanvas size 
                // calculations.
                CheckMaxDimensions();

                // rearrange pages
                UpdatePageCanvasLocations(1, ZoomFactor);
                ScrollingState.Update(true);
            }
        }

        /// <summary>
        /// Updates the locations of the PageCanvas objects in the pagecanvaslist from the 
        /// starting index to the end.
        /// </summary>
        /// <param name="startPage">a one based page number</param>
        /// <param name="zoomFactor">the zoom factor used to scale the page heights</param>
        internal bool UpdatePageCanvasLocations(int startPage, float zoomFactor)
        {

            int firstVisiblePage = ScrollingState.GetFirstVisiblePage();
            int lastVisiblePage = ScrollingState.GetLastVisiblePage();

            // Nothing is arranged when there are no pages or when the first visible page lies
            // after the last one; true is still returned.
            if (_pageCanvasList.Count == 0 || firstVisiblePage > lastVisiblePage)
            {
                return true;
            }

            // Start position of the first page to arrange
            int currentY = 0;

            // When arranging starts after the first visible page, the running Y begins at the
            // LocationY of the visible page before startPage, so pages above startPage keep their
            // positions.
            if (startPage > firstVisiblePage)
            {
                currentY = _pageCanvasList[ScrollingState.GetPreviousVisiblePage(startPage - 1) - 1].LocationY;
            }
            else
            {
                // This will reset also the first page location - which should be 0
                _pageCanvasList[ScrollingState.GetFirstVisiblePage() - 1].LocationY = currentY;
            }

            // Holds the zero-based index of the last non-hidden page already placed; it starts at
            // the page whose LocationY seeds currentY, and its height is added before the next page is placed.
            int lastValidVisibleNotHiddenPage = startPage > firstVisiblePage ? ScrollingState.GetPreviousVisiblePage(startPage - 1) - 1 : firstVisiblePage - 1;

            // The loop starts at the later of the first visible page and startPage, converted to a
            // zero-based index; each page's Y position is the previous non-hidden page's Y plus
            // that page's scaled height with margins, so hidden pages keep their old LocationY and
            // take no space.
            for (int i = Math.Max(lastValidVisibleNotHiddenPage + 1, startPage - 1); i < _pageCanvasList.Count; i++)
            {
                if (!_pageCanvasList[i].Hidden)
                {
                    currentY += _pageCanvasList[lastValidVisibleNotHiddenPage].ScaledHeightWithMargins(zoomFactor);
                    _pageCanvasList[i].LocationY = currentY;
                    lastValidVisibleNotHiddenPage = i;
                }
            }

            return true;
        }

        /// <summary>
        /// Clears the rotation infos for all pages of the document viewer has created.
        /// </summary>
        internal bool ClearRotationInfos()
        {
            if (!IsOpen)
            {
                return false;
            }

            for (int i = 0; i < _pageCanvasList.Count; i++)
            {
                // Each page's rotation and the base rotation are folded into RotationOffset, so
                // the drawn orientation is kept while the rotation values reset to zero.
                _pageCanvasList[i].RotationOffset += _pageCanvasList[i].Rotation;
                _pageCanvasList[i].RotationOffset += _baseRotation;
                _pageCanvasList[i].Rotation = 0;
            }
            _baseRotation = 0;
            return true;
        }

        /// <summary>
        /// Calls the delegate for new created thumbnails.
        /// </summary>
        /// <param name="bmp">the created thumbnail</param>
        /// <param name="originPage">the origin page number</param>
        /// <param name="filename">the document filename</param>
		internal bool SendThumbnailCreated(Bitmap bmp, int originPage, string filename)
        {
            if (dd != null)
            {
                dd(this, new ThumbnailCreatedEventArgs(bmp, originPage, filename));
            }
            else
            {
                // With no subscriber the thumbnail is disposed here; otherwise the subscriber owns
                // the bitmap.
                bmp.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Calls the delegate for search results.
        /// </summary>
        /// <param name="pagesSearched">number of pages searched</param>
        internal bool SendSearchEnd(int pagesSearched)
        {
            // Hack to resolve problem with missing feedback from PDFview-control
            if (cn != null)
            {
                return cn(this, new SearchEventArgs(this, pagesSearched));
            }
            else
            {
                // Without a subscriber the viewer is told the search succeeded when the text was
                // empty or at least one hit was recorded.
                _viewer.SetSearchResult(this, _search.SearchText == "" || _currentSearchHit != null);
                RefreshDisplayPanel();
                return true;
            }
        }

        /// <summary>
        /// Calls the delegate for search hits.
        /// </summary>
        public delegate bool SendSearchHitDelegate(int pagesSearched, List<RectangleF> list, int page);

        internal bool SendSearchHit(int pagesSearched, List<RectangleF> list, int page)
        {
            // Handle cross-thread issues that may occur when using invokes later on

            if (_viewer.InvokeRequired)
            {
                SendSearchHitDelegate d = new SendSearchHitDelegate(SendSearchHit);
                return (bool)_viewer.Invoke(d, new object[] { pagesSearched, list, page });
            }
            else
            {
                try // logging purpose
                {
                    // Only the first hit becomes the current hit and is scrolled to; later hits
                    // are counted only.
                    if (_currentSearchHit == null)
                    {
                        _currentSearchHit = new SearchHit(list, page, _search.SearchText);

                        // scroll only once
                        if (_search.ScrollToResult)
                        {
                            ScrollToCurrentSearchResultIfNotVisible();
                        }

                        _viewer.SetSearchResult(this, true);
                    }

                    _searchHits++;
                    // Next and previous buttons make sense only once there is more than one hit.
                    _viewer.SearchEnabledButtons(_searchHits > 1 ? true : false);

                    if (co != null)
                    {
                        return co(this, new SearchHitEventArgs(this, pagesSearched, list, page, _search.SearchText));
                    }
                }
                catch (System.Exception ex)
                {
                    Alvavex.EvteVia.Logger.GetNativeLogger().Info("SendSearchHit exception", ex);
                }
                // Exceptions are logged and the search goes on by returning true.
                return true; // Search should continue
            }
        }

        internal bool SendSearchPageFinished(int pagesSearched)
        {
            // Hack to resolve problem with missing feedback from PDFview-control

            if (cp == null)
            {
                return true;
            }

            return cp(this, new SearchEventArgs(this, pagesSearched));
        }


        #region handle Page related Annotations routines
        /// <summary>
        /// deletes all those annotations, which has the given page number.
        /// moves all other annotations for pages higher than the given page number
        /// to one page down, as they will be moved by deleting a page in the document.
        /// </summary>
        /// <param name="pageNr">one based page number</param>
        private void DeletePageAnno(int pageNr)
        {
            List<AnnotationElement> delList;

            foreach (var annotationLayer in _annotationLayers)
            {
                // at first remove all annotations, which hav to be removed
                delList = new List<AnnotationElement>();
                // Deletions are collected first and removed after the loop, because removing from
                // Annotations while enumerating it would throw.
                foreach (var annotationElement in annotationLayer.Annotations)
                {
                    if (annotationElement.Page == pageNr)
                    {
                        // remove annotationElement from list of the annotationLayer
                        delList.Add(annotationElement);
                    }
                    else if (annotationElement.Page > pageNr)
                    {
                        // adapt all annotations with page numbers greater than current pageNr
                        annotationElement.Page -= 1;
                    }
                }
                foreach (var a_AnnotationElement in delList)
                {
                    annotationLayer.Annotations.Remove(a_AnnotationElement);
                    a_AnnotationElement.Dispose();
                }
            }
        }

        /// <summary>
        /// Swaps all page references in all page annotations
        /// </summary>
        /// <param name="p_SourcePageNr">The source page number</param>
        /// <param name="p_TargetPageNr">The target page number</param>
        private void SwapPageAnno(int p_SourcePageNr, int p_TargetPageNr)
        {
            foreach (var annotationLayer in _annotationLayers)
            {
                foreach (var annotationElement in annotationLayer.Annotations)
                {
                    // The else-if keeps an annotation that was just moved to the target page from
                    // being swapped back in the same pass.
                    if (annotationElement.Page == p_SourcePageNr)
                    {
                        // annotation of the source page goes to the target page
                        annotationElement.Page = p_TargetPageNr;
                    }
                    else if (annotationElement.Page == p_TargetPageNr)
                    {
                        // annotation of the target page goes to the source page
                        annotationElement.Page = p_SourcePageNr;
                    }
                }
            }
        }

        /// <summary>
        /// Moves all annotations from pages between the given pages.
        /// </summary>
        /// <param name="sourcePage">The source page number</param>
        /// <param name="targetPage">The target page number</param>
        /// <param name="beforeTarget">True, if the annotations should be moved before the target page. Otherwise false.</param>
        public void MovePageAnno(int sourcePage, int targetPage, bool beforeTarget)
        {
            int newSourcePage, offset;
            // Moving a page forward: the pages between the source and the insert position shift
            // down by one. For example, moving page 2 after page 5 gives offset 5; annotations on
            // pages 3 to 5 go to 2 to 4, and those on page 2 go to 5.
            if (sourcePage < targetPage)
            {
                // Source page will be inserted before target page; offset is the insertpage.
                offset = beforeTarget ? targetPage - 1 : targetPage;
                foreach (var annotationLayer in _annotationLayers)
                {
                    // Adapt all page to match the reabberanged page layout
                    foreach (var annotationElement in annotationLayer.Annotations)
                    {
                        if (annotationElement.Page > sourcePage && annotationElement.Page <= offset)
                        {
                            annotationElement.Page -= 1;
                        }
                        else if (annotationElement.Page == sourcePage)
                        {
                            annotationElement.Page = offset;
                        }
                    }
                }
            }
            else if (sourcePage > targetPage)
            {
                // Source page will be inserted before target page; offset is the insertpage.
                offset = beforeTarget ? targetPage : targetPage + 1;
                foreach (var annotationLayer in _annotationLayers)
                {
                    // Adapt all page to match the reabberanged page layout
                    foreach (var annotationElement in annotationLayer.Annotations)
                    {
                        if (annotationElement.Page >= offset && annotationElement.Page < sourcePage)
                        {
                            annotationElement.Page += 1;
                        }
                        else if (annotationElement.Page == sourcePage)
                        {
                            annotationElement.Page = offset;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks if a formfield is selected and thus is ready to have input.
        /// </summary>
        /// <returns></returns>
        public bool FormFieldHasFocus()
        {
            return _viewerForm != null && _viewerForm.CurrentEditField != null;
        }

        /// <summary>
        /// Inserts a free page position into all annotations, that are have a higher page number.
        /// </summary>
        /// <param name="page">one based page number where the gap is needed</param>
        internal void InsertPageAnno(int page)
        {
            foreach (var annotationLayer in _annotationLayers)
            {
                foreach (var annotationElement in annotationLayer.Annotations)
                {
                    // Annotations on the gap page itself also move up, so the one-based page slot
                    // is left empty for the inserted page.
                    if (annotationElement.Page >= page)
                    {
                        annotationElement.Page += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Copy from one page to an other and create a new sibling from source annotations.
        /// </summary>
        /// <param name="sourcePage">Page to copy from</param>
        /// <param name="targetPage">Page to copy to</param>
        /// <param name="beforeTarget">True, if the annotations should be copied before the target page. Otherwise false.</param>
        /// <returns></returns>
        public bool CopyPageAnno(int sourcePage, int targetPage, bool beforeTarget)
        {
            // The copy lands on targetPage - 1 when beforeTarget is set, otherwise on targetPage.
            // The caller is expected to have opened that page slot with InsertPageAnno first,
            // because existing annotations are not shifted here.
            int offset = beforeTarget ? targetPage - 1 : targetPage;
            foreach (var annotationLayer in _annotationLayers)
            {
                // Count is read once before the loop, so copies appended by AddAnnotation are not
                // visited again.
                int annotationCount = annotationLayer.Annotations.Count;
                for (int i = 0; i < annotationCount; i++)
                {
                    if (annotationLayer.Annotations[i].Page == sourcePage)
                    // this is the condition for document render - if layer was copied, annotations.count is 0
                    {
                        AnnotationElement siblingCreatedFromSource = annotationLayer.Annotations[i].Copy();
                        siblingCreatedFromSource.Page = offset;
                        
                        annotationLayer.AddAnnotation(siblingCreatedFromSource);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Prepare to load pages from an external file or an applocally created document or page insert.
        /// </summary>
        /// <param name="page">one based page number where the annotations will be inserted</param>
        /// <param name="layers">layers that will be inserted</param>
        /// <param name="setModifier">indicates whether we should set a modification timestamp and a modifier</param>
        internal void CreatePageAnno(int page, List<AnnotationLayer> layers, bool setModifier)
        {
            for (int layerIndex = 0; layerIndex < layers.Count; layerIndex++)
            {
                var layer = layers[layerIndex];
                layer.Renderer.Viewer = _viewer;

                if (setModifier)
                {
                    layer.ModificationTime = DateTime.Now;
                    layer.Modifier = _viewer.User.Name;
                }

                // Every annotation of an inserted layer is placed on the one page; any earlier
                // page numbers are overwritten.
                for (int annotationIndex = 0; annotationIndex < layer.AnnotationCount; annotationIndex++)
                {
                    layer.Annotations[annotationIndex].Page = page;
                }

                _annotationLayers.Add(layer);
            }
        }
        #endregion

        /// <summary>
        /// safely helper method to being able to clear annotation from all document and viewer 
        /// annotation helper routines
        /// </summary>
        private void ClearAnnotation()
        {
            if (_viewer.CurrentDocument == this)
            {
                _viewer.outlookNavBar.LayersList.Clear();
            }
            _standAloneAnnotationLayer = null;
            _activeAnnotationLayer = null;
            // A new list is assigned instead of clearing the old one, so anyone still holding the
            // old list keeps its contents.
            _annotationLayers = new List<AnnotationLayer>();
            _selectedAnnoList.Clear();
        }

        /// <summary>
        /// Method to remove a selected annotation from viewer
        /// </summary>
        /// <param name="anno">the annotation to unselect</param>
        /// <returns>true, if we found the given annotation in our list of selected annotations</returns>
        public bool RemoveSelectedAnnotation(AnnotationElement anno)
        {
            if (_selectedAnnoList.Contains(anno))
            {
                _selectedAnnoList.Remove(anno);
                anno.Selected = false;
                if (_viewer.CurrentDocument == this)
                {
                    _viewer.RefreshPage(anno.Page);
                }
                _viewer.SendAnnoUnSelectedEvent(new AnnotationEventArgs(anno));
                return true;
            }
            return false;
        }

    }
}
