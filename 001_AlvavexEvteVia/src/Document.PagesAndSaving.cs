/*
 * Implements the page operations of Document on _pageCanvasList, whose order is the page order.
 * Every insert, delete, move and swap renumbers the canvases so that PageNr equals the list
 * position plus one, moves the annotation pages along, ORs PagesRearranged into Changed,
 * rearranges the viewer and raises its event. Annotation selection, XML import and export, and
 * blackening all work over _annotationLayers. ConvertToPDF queues a converter and reports back
 * through ConvertToPDFCompleted. Save picks PdfSave, TIFF2TIFF or a plain byte copy by MIME type,
 * then writes side-file annotations and clears Changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Alvavex.EvteVia.Annotation;
using Alvavex.EvteVia.Archive;
using Alvavex.EvteVia.Converter;
using Alvavex.EvteVia.Dialogs;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("EvteVia.Tests")]

namespace Alvavex.EvteVia
{
    /// <summary>
    /// Page navigation and page editing, annotation selection and XML, blackening, conversion
    /// and saving of a document.
    /// </summary>
    public partial class Document : IDocument
    {
        #region event fields

        /// <summary>
        /// Of these handler fields, RotatePages raises dg, PageFlipped raises cu, MovePage raises
        /// cv and SwapPage raises cw.
        /// </summary>
        private SearchEventHandler cn;
        private SearchEventHandler co;
        private SearchEventHandler cp;
        private ViewerEventHandler cq;
        private ViewerEventHandler cr;
        private ViewerEventHandler cs;
        private ViewerEventHandler ct;
        private ViewerEventHandler cu;
        private ViewerEventHandler cv;
        private ViewerEventHandler cw;
        // OnCutChanged, OnHiddenChanged and SelectionChanged are the events that Document.cs raises
        // through its fields _onClearCut, _onHidePages and _onSelectionChanged.
        private ViewerEventHandler cz { get { return _onClearCut; } set { _onClearCut = value; } }
        private ViewerEventHandler da { get { return _onHidePages; } set { _onHidePages = value; } }
        private ViewerEventHandler db;
        private ViewerEventHandler dc;
        private ThumbnailCreatedEventHandler dd;
        private SelectionEventHandler df { get { return _onSelectionChanged; } set { _onSelectionChanged = value; } }
        private RotationEventHandler dg;

        #endregion

        #region Navigation

        public bool GotoPage(int page)
        {
            // Searches towards the start of the document when the page is hidden.
            return GotoPage(page, true);
        }

        /// <summary>
        /// Shows the page at the top of the view. A hidden page is passed over towards the start
        /// of the document when up is set, otherwise towards its end.
        /// </summary>
        public bool GotoPage(int page, bool up)
        {
            // Page numbers are one-based; a closed document or a number outside 1 to PageCount
            // fails at once.
            if (!IsOpen || page < 1 || page > PageCount)
            {
                return false;
            }

            int target = up ? ScrollingState.GetPreviousVisiblePage(page) : ScrollingState.GetFirstVisiblePage(page);
            // When the forward search runs past the last page, the search goes backwards from the
            // page instead.
            if (target > PageCount)
            {
                target = ScrollingState.GetPreviousVisiblePage(page);
            }
            // If the page found is still hidden, the call fails without moving.
            if (_pageCanvasList[target - 1].Hidden)
            {
                return false;
            }

            // CurrentPage is set first, and the result is whether the scroll update succeeded.
            CurrentPage = target;
            return ScrollingState.Update(target, new PointF(0, 0));
        }

        #endregion

        #region Rotation / Flip

        public bool Rotate90(int pageNo) { return RotatePages(GetPages(pageNo), 90); }
        public bool Rotate180(int pageNo) { return RotatePages(GetPages(pageNo), 180); }
        public bool Rotate270(int pageNo) { return RotatePages(GetPages(pageNo), 270); }
        /// <summary>
        /// The All and Selected variants pass a new list, never the canvas list itself.
        /// </summary>
        public bool Rotate90All() { return RotatePages(new List<PageCanvas>(_pageCanvasList), 90); }
        public bool Rotate180All() { return RotatePages(new List<PageCanvas>(_pageCanvasList), 180); }
        public bool Rotate270All() { return RotatePages(new List<PageCanvas>(_pageCanvasList), 270); }
        public bool Rotate90Selected() { return RotatePages(GetSelectedPages(), 90); }
        public bool Rotate180Selected() { return RotatePages(GetSelectedPages(), 180); }
        public bool Rotate270Selected() { return RotatePages(GetSelectedPages(), 270); }

        private List<PageCanvas> GetPages(int pageNo)
        {
            List<PageCanvas> pages = new List<PageCanvas>();
            // An out-of-range number gives an empty list, which RotatePages refuses with false.
            if (pageNo >= 1 && pageNo <= PageCount)
            {
                pages.Add(_pageCanvasList[pageNo - 1]);
            }
            return pages;
        }

        private List<PageCanvas> GetSelectedPages()
        {
            return _pageCanvasList.FindAll(delegate(PageCanvas pc) { return pc.Selected; });
        }

        /// <summary>
        /// Rotates the pages clockwise; refused when the document does not allow rotation.
        /// </summary>
        private bool RotatePages(List<PageCanvas> pages, int angle)
        {
            // An empty list also fails, so rotating with nothing selected changes nothing.
            if (!IsOpen || !RotationEnabled || pages.Count == 0)
            {
                return false;
            }

            foreach (PageCanvas pc in pages)
            {
                // Any angle other than 90 or 180 turns the page by 270; the callers only pass 90,
                // 180 or 270.
                if (angle == 90)
                    pc.Rotate90();
                else if (angle == 180)
                    pc.Rotate180();
                else
                    pc.Rotate270();
            }

            // The OR keeps change flags set earlier, such as Annotations, until Save clears them
            // all.
            Changed |= ChangedType.PagesRearranged;
            ReArrangeViewerPages();
            RefreshDisplayPanel();
            if (dg != null)
            {
                dg(this, EventArgs.Empty);
            }
            return true;
        }

        /// <summary>
        /// Mirrors the whole document horizontally.
        /// </summary>
        public bool FlipX()
        {
            if (!IsOpen)
                return false;
            // A document flip toggles one document-wide flag, so flipping twice restores the view.
            _baseFlipX = !_baseFlipX;
            return PageFlipped(0);
        }

        public bool FlipY()
        {
            if (!IsOpen)
                return false;
            _baseFlipY = !_baseFlipY;
            return PageFlipped(0);
        }

        public bool FlipX(int pageNo)
        {
            if (!IsOpen || pageNo < 1 || pageNo > PageCount)
                return false;
            // A page flip goes to that canvas itself, apart from the document-wide flag.
            _pageCanvasList[pageNo - 1].FlipX();
            return PageFlipped(pageNo);
        }

        public bool FlipY(int pageNo)
        {
            if (!IsOpen || pageNo < 1 || pageNo > PageCount)
                return false;
            _pageCanvasList[pageNo - 1].FlipY();
            return PageFlipped(pageNo);
        }

        /// <summary>
        /// Both kinds of flip end here: the change is recorded, the panel is redrawn, and cu is
        /// raised with the page number, which is 0 for the whole document.
        /// </summary>
        private bool PageFlipped(int pageNo)
        {
            Changed |= ChangedType.PagesRearranged;
            RefreshDisplayPanel();
            if (cu != null)
            {
                cu(this, new ViewerEventArgs(UIEvent.Unknown, pageNo));
            }
            return true;
        }

        #endregion

        #region Page editing

        /// <summary>
        /// Adds an empty page of the size of the given page before or after it.
        /// </summary>
        public bool AddPage(int p_PageNr, bool p_IsAddBeforePage)
        {
            if (!IsOpen || !Editable || p_PageNr < 1 || p_PageNr > PageCount)
            {
                return false;
            }
            PageCanvas neighbour = _pageCanvasList[p_PageNr - 1];
            PageCanvasData data = new PageCanvasData();
            // An empty file list is what CopyPage takes as a blank page.
            data.Filename = new string[0];
            data.MimeType = MimeType;
            data.NonScaledPageWidth = neighbour.Data.NonScaledPageWidth;
            data.NonScaledPageHeight = neighbour.Data.NonScaledPageHeight;
            return CopyPage(data, 0, p_PageNr, p_IsAddBeforePage, true);
        }

        /// <summary>
        /// Inserts a new page made from the page data before or after the target page. The
        /// page's annotation layers are inserted with it.
        /// </summary>
        private bool CopyPage(PageCanvasData data, int pageOffset, int targetPageNr, bool beforeTarget, bool sendEvents)
        {
            // With target 3, the new page becomes page 3 when inserted before and page 4 when
            // inserted after; a pageOffset of 2 moves that to 5 or 6.
            int newPageNr = (beforeTarget ? targetPageNr : targetPageNr + 1) + pageOffset;

            PageCanvas pc = new PageCanvas(_viewer, this, data);
            pc.PageNr = newPageNr;
            // an added empty page has no page files to read
            if (data.Filename != null && data.Filename.Length > 0)
            {
                pc.Init();
            }
            _viewer.DefinePageCanvasEventHandler(pc);

            _pageCanvasList.Insert(newPageNr - 1, pc);
            RenumberPages();
            InsertPageAnno(newPageNr);
            if (data.Layers != null)
            {
                CreatePageAnno(newPageNr, data.Layers, false);
            }
            if (_viewerForm != null)
            {
                _viewerForm.InsertPage(newPageNr);
            }

            Changed |= ChangedType.PagesRearranged;
            ReArrangeViewerPages();
            // Callers can pass sendEvents false to insert without raising _onInsertPages.
            if (sendEvents && _onInsertPages != null)
            {
                _onInsertPages(this, new ViewerEventArgs(UIEvent.DocumentPages, newPageNr));
            }
            return true;
        }

        public bool DeletePage(int pageNr, bool doDispose)
        {
            List<int> pages = new List<int>();
            pages.Add(pageNr);
            // A single page goes through DeletePages without the question dialog.
            return DeletePages(pages, doDispose, false);
        }

        /// <summary>
        /// Deletes the pages; a document keeps at least one page, so deleting all pages is
        /// refused.
        /// </summary>
        public bool DeletePages(List<int> deletePageNrs, bool doDispose, bool displayDialog)
        {
            if (!IsOpen || !Editable || deletePageNrs == null || deletePageNrs.Count == 0)
            {
                return false;
            }

            List<int> pages = new List<int>();
            foreach (int pageNr in deletePageNrs)
            {
                // One invalid number refuses the whole call before anything is removed, and
                // duplicates count once.
                if (pageNr < 1 || pageNr > PageCount)
                    return false;
                if (!pages.Contains(pageNr))
                    pages.Add(pageNr);
            }

            // The count is taken after duplicates are dropped. In a 3-page document, deleting 1,
            // 2, 3 is refused with a message, while 2, 2, 3 deletes two pages.
            if (pages.Count >= PageCount)
            {
                _viewer.ShowMessageBoxError(MessageBoxId.LastPageDeleteError, "The last page of a document cannot be deleted.");
                return false;
            }

            // The question defaults to Cancel, and any answer but OK stops the deletion.
            if (displayDialog &&
                _viewer.ShowMessageBox(MessageBoxId.PageDeleteQuestion, string.Format("Delete {0} page(s)?", pages.Count),
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.OK)
            {
                return false;
            }

            // from the back, so the numbers of the pages still to delete stay valid
            pages.Sort();
            // Deleting pages 2 and 4 of five removes index 3 first. Removing page 2 first would
            // shift page 4 to index 2, and page 5 would be removed instead.
            pages.Reverse();
            foreach (int pageNr in pages)
            {
                PageCanvas pc = _pageCanvasList[pageNr - 1];
                _pageCanvasList.RemoveAt(pageNr - 1);
                // The page leaves the selection, cut, hidden and copied lists, so none of them
                // keeps a removed canvas.
                _selectedPages.Remove(pc);
                _cutPages.Remove(pc);
                _hiddenPages.Remove(pc);
                _copiedPages.Remove(pc);
                DeletePageAnno(pageNr);
                // The canvas is also taken off the scrolling area, so it no longer shows.
                _viewer.ScrollingArea.Controls.Remove(pc);
                // Without doDispose the canvas is only detached, and its resources are left to the
                // caller.
                if (doDispose)
                {
                    pc.ClearRessource();
                    pc.CleanUp();
                }
            }
            // Page numbers are renewed once, after all removals.
            RenumberPages();

            Changed |= ChangedType.PagesRearranged;
            ReArrangeViewerPages();
            // When the current page no longer exists, the view goes to the new last page.
            if (_currentPage > PageCount)
            {
                GotoPage(PageCount, true);
            }
            if (_onPageDeleted != null)
            {
                // The event carries the new page count.
                _onPageDeleted(this, new ViewerEventArgs(UIEvent.DocumentPages, PageCount));
            }
            return true;
        }

        public bool MovePage(int p_SourcePageNr, int p_TargetPageNr, bool beforeTarget)
        {
            // The same page for source and target, or any number out of range, is refused.
            if (!IsOpen || !Editable || p_SourcePageNr == p_TargetPageNr ||
                p_SourcePageNr < 1 || p_SourcePageNr > PageCount || p_TargetPageNr < 1 || p_TargetPageNr > PageCount)
            {
                return false;
            }

            // the same position rule MovePageAnno uses for the annotations
            int newPageNr;
            // The new number counts positions after the source is taken out. In five pages, moving
            // 2 before 4 gives 3, moving 2 after 4 gives 4, and moving 4 after 1 gives 2.
            if (p_SourcePageNr < p_TargetPageNr)
                newPageNr = beforeTarget ? p_TargetPageNr - 1 : p_TargetPageNr;
            else
                newPageNr = beforeTarget ? p_TargetPageNr : p_TargetPageNr + 1;

            // The annotations are moved using the original numbers, before the canvas list
            // changes.
            MovePageAnno(p_SourcePageNr, p_TargetPageNr, beforeTarget);
            PageCanvas pc = _pageCanvasList[p_SourcePageNr - 1];
            _pageCanvasList.RemoveAt(p_SourcePageNr - 1);
            _pageCanvasList.Insert(newPageNr - 1, pc);
            RenumberPages();

            Changed |= ChangedType.PagesRearranged;
            ReArrangeViewerPages();
            if (cv != null)
            {
                // The event carries the old and the new page number.
                cv(this, new ViewerEventArgs(UIEvent.DocumentPages, p_SourcePageNr, newPageNr));
            }
            return true;
        }

        public bool SwapPage(int p_SourcePageNr, int p_TargetPageNr)
        {
            if (!IsOpen || !Editable || p_SourcePageNr == p_TargetPageNr ||
                p_SourcePageNr < 1 || p_SourcePageNr > PageCount || p_TargetPageNr < 1 || p_TargetPageNr > PageCount)
            {
                return false;
            }

            // Only the two canvases change places; every other page keeps its position.
            PageCanvas pc = _pageCanvasList[p_SourcePageNr - 1];
            _pageCanvasList[p_SourcePageNr - 1] = _pageCanvasList[p_TargetPageNr - 1];
            _pageCanvasList[p_TargetPageNr - 1] = pc;
            // After the swap, both canvases take the numbers of their new positions.
            RenumberPages();
            SwapPageAnno(p_SourcePageNr, p_TargetPageNr);

            Changed |= ChangedType.PagesRearranged;
            ReArrangeViewerPages();
            if (cw != null)
            {
                cw(this, new ViewerEventArgs(UIEvent.DocumentPages, p_SourcePageNr, p_TargetPageNr));
            }
            return true;
        }

        private void RenumberPages()
        {
            for (int i = 0; i < _pageCanvasList.Count; i++)
            {
                // This keeps the rule that PageNr is the list position plus one, which the page
                // methods here rely on when they index with PageNr - 1.
                _pageCanvasList[i].PageNr = i + 1;
            }
        }

        #endregion

        #region Annotation

        //adds an annotation to the list of selected annotations.
        public bool AddSelectedAnnotation(AnnotationElement anno, bool removeOldSelectedFirst)
        {
            if (anno == null)
            {
                return false;
            }
            if (removeOldSelectedFirst)
            {
                RemoveAllSelectedAnnotation(false);
            }
            // Selecting an annotation that is already selected sends no event, but still refreshes
            // and returns true.
            if (!_selectedAnnoList.Contains(anno))
            {
                _selectedAnnoList.Add(anno);
                anno.Selected = true;
                _viewer.SendAnnoSelectedEvent(new AnnotationEventArgs(anno));
            }
            RefreshDisplayPanel();
            return true;
        }

        public bool IsAnnotationSelected(AnnotationElement anno)
        {
            return _selectedAnnoList.Contains(anno);
        }

        public bool HasSelectedAnnotations()
        {
            return _selectedAnnoList.Count > 0;
        }

        /// <summary>
        /// Removes the selected annotations from their layers. The caller gets the removed
        /// annotations and disposes them; annotations whose deletion a handler cancelled or whose
        /// layer forbids deleting stay.
        /// </summary>
        public bool DeleteSelectedAnnotation(out List<AnnotationElement> deletedAnnotation)
        {
            deletedAnnotation = new List<AnnotationElement>();
            // Loops over a copy so the selection can shrink inside the loop without breaking the
            // enumeration.
            foreach (AnnotationElement anno in new List<AnnotationElement>(_selectedAnnoList))
            {
                // The layer is found by searching every layer for the annotation; an annotation in
                // no layer is skipped.
                AnnotationLayer layer = _annotationLayers.Find(delegate(AnnotationLayer l) { return l.Annotations.Contains(anno); });
                // BeforeDeleting is sent only when the layer allows deleting, and a false reply
                // keeps both the annotation and its selection.
                if (layer == null || !layer.DeleteEnabled || !_viewer.SendAnnoElementEvent(AnnoEvent.BeforeDeleting, anno))
                {
                    continue;
                }
                RemoveSelectedAnnotation(anno);
                layer.Annotations.Remove(anno);
                _viewer.SendAnnoElementEvent(AnnoEvent.Deleted, anno);
                deletedAnnotation.Add(anno);
            }
            RefreshDisplayPanel();
            // True only when at least one annotation was removed.
            return deletedAnnotation.Count > 0;
        }

        public string GetXml()
        {
            return GetXml(0, 0);
        }

        public string GetXml(int saveFromBehindPageNr, int maxPageNr)
        {
            return AnnotationEngine.CreateXml(saveFromBehindPageNr, maxPageNr, _annotationLayers);
        }

        /// <summary>
        /// Adds the annotation layers of the XML; their pages are moved by pageOffset.
        /// </summary>
        public bool ReadFromXml(string xml, int pageOffset)
        {
            List<AnnotationLayer> layers;
            // Layers that come back are added even when the read reports failure.
            bool result = AnnotationEngine.ReadFromXml(xml, PageCount, pageOffset, out layers, _viewer);
            if (layers != null)
            {
                foreach (AnnotationLayer layer in layers)
                {
                    AddLayer(layer);
                }
            }
            RefreshDisplayPanel();
            return result;
        }

        public bool SaveAnnoToFile(string annofilename)
        {
            try
            {
                // The XML of all layers is written as UTF-8. Any error is logged and gives false,
                // with no message to the user.
                File.WriteAllText(annofilename, GetXml(), Encoding.UTF8);
                return true;
            }
            catch (Exception ex)
            {
                Logger.GetGUILogger().Error("Document.SaveAnnoToFile: " + annofilename, ex);
                return false;
            }
        }

        internal string AnnoFileName(string filename)
        {
            // "scan.tif" gives "scan.tif.anno": the extension is kept, not replaced.
            return filename + ".anno";
        }

        /// <summary>
        /// A stand-alone viewer keeps its annotations in one layer of its own while a document
        /// is open.
        /// </summary>
        internal void CreateOrRemoveStandAloneAnnotationLayer()
        {
            if (_viewer.IsStandAlone && IsOpen)
            {
                // The layer is made once and reused; leaving stand-alone mode or closing the
                // document removes it again.
                if (_standAloneAnnotationLayer == null)
                {
                    _standAloneAnnotationLayer = new AnnotationLayer();
                    _standAloneAnnotationLayer.Name = "StandAloneLayer";
                    AddLayer(_standAloneAnnotationLayer);
                }
            }
            else if (_standAloneAnnotationLayer != null)
            {
                RemoveLayer(_standAloneAnnotationLayer);
                _standAloneAnnotationLayer = null;
            }
        }

        #endregion

        #region Blackening

        /// <summary>
        /// Burns the pending blackening annotations into their pages (PDF and TIFF only).
        /// </summary>
        public bool BlackeningApply()
        {
            if (!IsOpen || !HasRedact || (MimeType != MimeType.PDF && MimeType != MimeType.TIF))
            {
                return false;
            }

            XFDF xfdf = new XFDF();
            // Only pages with pending blackening get a call, each with the XFDF of its own page,
            // whose zero-based index is PageNr - 1.
            foreach (PageCanvas pc in new List<PageCanvas>(_pageCanvasList))
            {
                if (HasPendingBlackening(pc.PageNr))
                {
                    pc.BlackeningApply(xfdf.Save(_annotationLayers, Filename, AnnotationType.Blackening, pc.PageNr - 1, AnnotationRedactType.NotApplied));
                }
            }
            // The annotations are marked as changed even when no page had pending blackening.
            Changed |= ChangedType.Annotations;
            return true;
        }

        private bool HasPendingBlackening(int pageNr)
        {
            foreach (AnnotationLayer layer in _annotationLayers)
            {
                foreach (AnnotationElement anno in layer.Annotations)
                {
                    // Deleted annotations never count, and only NotApplied ones are pending;
                    // HasAppliedRedactAnnots looks for Applied ones on any page instead.
                    if (anno.Page == pageNr && anno.Type == AnnotationType.Blackening &&
                        anno.Status != ArchiveStatus.Deleted && anno.RedactType == AnnotationRedactType.NotApplied)
                        return true;
                }
            }
            return false;
        }

        private bool HasAppliedRedactAnnots()
        {
            foreach (AnnotationLayer layer in _annotationLayers)
            {
                foreach (AnnotationElement anno in layer.Annotations)
                {
                    if (anno.Type == AnnotationType.Blackening && anno.Status != ArchiveStatus.Deleted &&
                        anno.RedactType == AnnotationRedactType.Applied)
                        return true;
                }
            }
            return false;
        }

        #endregion

        #region Conversion

        /// <summary>
        /// Converts a non-PDF document into a PDF beside it with the viewer's PdfConvert*
        /// settings. The result is reported as a Success/Failure UI event of PDFConversion.
        /// </summary>
        public bool ConvertToPDF()
        {
            if (!IsOpen || MimeType == MimeType.PDF)
            {
                return false;
            }

            // "scan.tif" is converted to "scan.pdf" in the same folder.
            string destFileName = Path.ChangeExtension(Filename, ".pdf");
            if (File.Exists(destFileName))
            {
                SaveBehavior behavior = _viewer.PdfConvertSaveOver;
                // The stored behaviour is used unless the viewer asks every time. In that case the
                // dialog's choice replaces it, and closing the dialog without OK cancels the
                // conversion.
                if (_viewer.PdfConvertSaveOverVisible)
                {
                    using (SaveOverDialog dialog = new SaveOverDialog(_viewer, destFileName))
                    {
                        if (dialog.ShowDialog(_viewer) != DialogResult.OK)
                            return false;
                        behavior = dialog.SelectedBehavior;
                    }
                }
                // AutoNumbering switches to a free name and Overwrite keeps the name; any other
                // behaviour, such as Warning, ends the call with false.
                if (behavior == SaveBehavior.AutoNumbering)
                    destFileName = GetUniqueFilename(destFileName);
                else if (behavior != SaveBehavior.Overwrite)
                    return false;
            }

            IFileConverter converter;
            switch (MimeType)
            {
                // These source types go through RTF2PDF, which alone gets the license, PDF
                // version, fonts, passwords and permissions; every other type goes to Anything2PDF
                // with none of them.
                case MimeType.RTF:
                case MimeType.TEXT:
                case MimeType.TIF:
                case MimeType.BMP:
                case MimeType.JPEG:
                case MimeType.PNG:
                case MimeType.GIF:
                    RTF2PDF rtf2pdf = new RTF2PDF();
                    rtf2pdf.Viewer = _viewer;
                    rtf2pdf.SourceMimeType = MimeType;
                    rtf2pdf.LicenseCompany = _viewer.LicenseCompany;
                    rtf2pdf.LicenseKey = _viewer.LicenseKey;
                    rtf2pdf.PdfVersion = _viewer.PdfConvertPDFVersion;
                    rtf2pdf.EmbedFonts = _viewer.PdfConvertEmbedFonts;
                    // A password whose switch is off is passed as an empty string.
                    rtf2pdf.OwnerPassword = _viewer.PdfConvertOwnerPasswordActive ? _viewer.PdfConvertOwnerPassword : "";
                    rtf2pdf.UserPassword = _viewer.PdfConvertUserPasswordActive ? _viewer.PdfConvertUserPassword : "";
                    rtf2pdf.EnablePrinting = _viewer.PdfConvertAllowPrinting;
                    rtf2pdf.EnableAssembling = _viewer.PdfConvertAllowAssembling;
                    rtf2pdf.EnableNotes = _viewer.PdfConvertAllowNotes;
                    rtf2pdf.EnableClipboard = _viewer.PdfConvertAllowClipboard;
                    rtf2pdf.EnableExtract = _viewer.PdfConvertAllowExtract;
                    rtf2pdf.EnableForms = _viewer.PdfConvertAllowForms;
                    rtf2pdf.EnableModifying = _viewer.PdfConvertAllowModifying;
                    converter = rtf2pdf;
                    break;
                default:
                    Anything2PDF anything2pdf = new Anything2PDF();
                    anything2pdf.Viewer = _viewer;
                    anything2pdf.SourceMimeType = MimeType;
                    converter = anything2pdf;
                    break;
            }

            // A document held in memory is converted from its bytes, otherwise from its file.
            if (_documentData != null)
                converter.DocumentData = _documentData;
            else
                converter.SourceFileName = Filename;
            converter.DestFileName = destFileName;
            converter.NativeDllPath = _viewer.NativeDllsPath;
            // Data carries the target name to ConvertToPDFCompleted, since the converter may
            // report a different output file.
            converter.Data = destFileName;
            converter.FileCompleted += new FileConverterEventHandler(ConvertToPDFCompleted);
            // The converter is only queued here, so true means queued. Success or failure arrives
            // later in ConvertToPDFCompleted.
            _viewer.FileConverterThread.Add(converter, this, 100);
            return true;
        }

        private void ConvertToPDFCompleted(object sender, FileConverterEventArgs e)
        {
            string destFileName = (string)((IFileConverter)sender).Data;
            // A stop by error, a missing output name, or an output file that does not exist all
            // count as failure.
            if (e.IsConvertStoppedByError || string.IsNullOrEmpty(e.Filename) || !File.Exists(e.Filename))
            {
                ConvertFailedMessage(e);
                return;
            }
            // a converter that printed into a file of its own hands that file over
            if (e.Filename != destFileName)
            {
                // The copy overwrites an existing target, as AutoNumbering or Overwrite allowed.
                File.Copy(e.Filename, destFileName, true);
                File.Delete(e.Filename);
            }
            _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.Success, UIAction.PDFConversion, destFileName));
        }

        #endregion

        #region Save

        public bool Save(string fileName, string backgroundFilename, bool splitPages, bool withAnnotations, int openPage, Stream destStream)
        {
            // The short overload never shows the save dialog.
            return Save(fileName, backgroundFilename, splitPages, withAnnotations, openPage, destStream, false);
        }

        /// <summary>
        /// Writes the document in its page order, rotations, hidden pages, form data and
        /// annotations (by the viewer's AnnotationSaveType) to fileName, or to destStream, or
        /// over its own file when fileName is empty. A PDF is written through PdfSave, a TIFF with
        /// applied blackening through TIFF2TIFF; other types are copied and their annotations go
        /// to a side file. displayDialog asks for the file name first.
        /// </summary>
        public bool Save(string fileName, string backgroundFilename, bool splitPages, bool withAnnotations, int openPage, Stream destStream, bool displayDialog)
        {
            if (!IsOpen)
            {
                return false;
            }

            // An empty fileName saves over the document's own file.
            string target = string.IsNullOrEmpty(fileName) ? _filename : fileName;
            // The dialog is skipped when writing to a stream. It offers only the document's own
            // extension: ".pdf" gives the filter "*.pdf|*.pdf".
            if (displayDialog && destStream == null)
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    string ext = Path.GetExtension(_filename);
                    dialog.FileName = Path.GetFileName(target);
                    dialog.InitialDirectory = Path.GetDirectoryName(target);
                    dialog.Filter = string.Format("*{0}|*{0}", ext);
                    if (dialog.ShowDialog(_viewer) != DialogResult.OK)
                    {
                        return false;
                    }
                    target = dialog.FileName;
                }
            }

            AnnotationSaveType saveType = _viewer.AnnotationSaveType;
            bool success;
            // A PDF is always saved through PdfSave, to a file or to a stream.
            if (MimeType == MimeType.PDF)
            {
                // Annotations go into the PDF only when withAnnotations is set and the save type
                // is SaveIntoPdf; the other save types are written as side files below.
                success = SavePdf(target, backgroundFilename, splitPages, withAnnotations && saveType == AnnotationSaveType.SaveIntoPdf, openPage, destStream);
            }
            else if (MimeType == MimeType.TIF && HasAppliedRedactAnnots() && destStream == null)
            {
                // The redacted TIFF path is taken only when saving to a file; a stream gets the
                // unchanged bytes through SaveCopy.
                success = SaveRedactedTiff(target);
            }
            else
            {
                success = SaveCopy(target, destStream);
            }

            // Side files only follow a successful file save; a stream save never writes them.
            if (success && destStream == null && withAnnotations && HasAnnotations)
            {
                if (saveType == AnnotationSaveType.SaveIntoXfdf)
                {
                    // The XFDF goes to the target name plus ".xfdf". Its write leaves success as
                    // it is, while the .anno write sets it.
                    File.WriteAllText(target + ".xfdf", new XFDF().Save(_annotationLayers, target, AnnotationType.None, -1, AnnotationRedactType.NotApplied), Encoding.UTF8);
                }
                else if (saveType == AnnotationSaveType.SaveIntoAnno)
                {
                    success = SaveAnnoToFile(AnnoFileName(target));
                }
            }

            if (success && destStream == null)
            {
                // Only a file save clears every change flag; after a stream save the document
                // stays marked as changed.
                Changed = ChangedType.UnChanged;
            }
            return success;
        }

        private bool SavePdf(string target, string backgroundFilename, bool splitPages, bool annotationsIntoPdf, int openPage, Stream destStream)
        {
            string ownerpw = "";
            string userpw = "";
            Password pw = null;

            PdfSave pdfSave = new PdfSave();
            pdfSave.Viewer = _viewer;
            pdfSave.NativeDllPath = _viewer.NativeDllsPath;
            // The page list decides which source files and pages go in and in what order, and the
            // passwords of those sources come back through the ref parameters.
            pdfSave.InputFileName = BuildPropertyInputFilename(CheckDocPagesAndGeneratePageList(), ref ownerpw, ref userpw, ref pw);
            pdfSave.OwnerPassword = ownerpw;
            pdfSave.UserPassword = userpw;
            pdfSave.Passwords = pw;
            pdfSave.PageRotation = BuildPropertyPageRotation();
            pdfSave.HiddenPages = HiddenPages;
            pdfSave.OpenPage = openPage;
            pdfSave.SplitPages = splitPages;
            pdfSave.FormData = FormData;
            // With no background given, the viewer's stationery setting is used.
            pdfSave.BackgroundFilename = string.IsNullOrEmpty(backgroundFilename) ? _viewer.StationeryManager.BuildProperty() : backgroundFilename;
            // ComposedPdf is set only when pages were rearranged since the last file save.
            pdfSave.ComposedPdf = (Changed & ChangedType.PagesRearranged) == ChangedType.PagesRearranged;

            XFDF xfdf = new XFDF();
            pdfSave.HasRedact = HasAppliedRedactAnnots();
            // Applied redactions travel in their own XFDF, separate from the annotations.
            if (pdfSave.HasRedact)
            {
                pdfSave.AnnotsXfdf2 = xfdf.Save(_annotationLayers, target, AnnotationType.Blackening, -1, AnnotationRedactType.Applied);
            }
            if (annotationsIntoPdf && HasAnnotations)
            {
                pdfSave.AnnotsXfdf = xfdf.Save(_annotationLayers, target, AnnotationType.None, -1, AnnotationRedactType.NotApplied);
            }

            // PdfSave opens the source for reading and writing when it copies it unchanged, which
            // the viewer's own lock refuses: the lock is let go while saving
            UnlockViewerInputFile();
            if (destStream != null)
            {
                // A stream save writes directly and relocks afterwards, whatever the result.
                pdfSave.DestMemory = destStream;
                bool saved = SaveFailedMessage(pdfSave, pdfSave.Save());
                LockViewerInputFile();
                return saved;
            }

            // written beside and moved over the target, which may be the source file
            string tmpFileName = _viewer.TmpDirectory + Guid.NewGuid().ToString() + ".pdf";
            pdfSave.OutputFileName = tmpFileName;
            // On failure the message is shown, the source is locked again, and the target is left
            // untouched.
            if (!SaveFailedMessage(pdfSave, pdfSave.Save()))
            {
                LockViewerInputFile();
                return false;
            }
            File.Copy(tmpFileName, target, true);
            File.Delete(tmpFileName);

            // the saved file now holds the page order and rotations
            ClearRotationInfos();
            PatchFileName(target, MimeType.PDF);
            return true;
        }

        private bool SaveFailedMessage(PdfSave pdfSave, bool success)
        {
            if (!success)
            {
                // Resources.CoModError is filled with the engine's error number, its text and the
                // document's file name.
                _viewer.ShowMessageBox(MessageBoxId.OpenWriteAccessError,
                    string.Format(Alvavex.EvteVia.Properties.Resources.CoModError, pdfSave.ComodErrNr, pdfSave.ComodErrText, Filename),
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return success;
        }

        /// <summary>
        /// A TIFF with applied blackening is written by the format engine (TIFF2TIFF) from its file,
        /// with the applied redactions of each page burnt into that page.
        /// </summary>
        private bool SaveRedactedTiff(string target)
        {
            TIFF2TIFF tiff2tiff = new TIFF2TIFF();
            tiff2tiff.SourceFileName = _filename;
            tiff2tiff.DestFileName = _viewer.TmpDirectory + Guid.NewGuid().ToString() + ".tif";
            tiff2tiff.NativeDllPath = _viewer.NativeDllsPath;
            tiff2tiff.RedactionData = new XFDF().Save(_annotationLayers, target, AnnotationType.Blackening, -1, AnnotationRedactType.Applied);
            // The conversion runs while the source is still locked; only the copy over the target
            // needs the lock released.
            if (!tiff2tiff.Convert())
            {
                _viewer.ShowMessageBox(MessageBoxId.OpenWriteAccessError,
                    string.Format(Alvavex.EvteVia.Properties.Resources.CoModError, tiff2tiff.ComodErrNr, tiff2tiff.ComodErrText, Filename),
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            // written beside and moved over the target, which may be the locked source file
            UnlockViewerInputFile();
            File.Copy(tiff2tiff.DestFileName, target, true);
            File.Delete(tiff2tiff.DestFileName);
            LockViewerInputFile();
            return true;
        }

        private bool SaveCopy(string target, Stream destStream)
        {
            try
            {
                // In-memory documents are saved from their bytes, others from their file read
                // whole.
                byte[] data = _documentData ?? File.ReadAllBytes(_filename);
                if (destStream != null)
                {
                    destStream.Write(data, 0, data.Length);
                }
                else if (target != _filename)
                {
                    // When the target is the document's own file, nothing is written and the call
                    // still succeeds.
                    File.WriteAllBytes(target, data);
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.GetGUILogger().Error("Document.Save: " + target, ex);
                // Errors are logged and shown to the user, and give false.
                _viewer.ShowMessageBoxError(MessageBoxId.OpenWriteAccessError, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The engine's input list: one entry per source file, "{pages};path" (pages such as
        /// 1-3,5) or the path alone for all pages, joined by ';'; '\' and ';' in a path are
        /// escaped. Documents held in memory are written to a temporary file first. The
        /// passwords of the sources are collected in the same order.
        /// </summary>
        internal string BuildPropertyInputFilename(List<SaveDocument> saveDocumentList, ref string ownerpw, ref string userpw, ref Password pw)
        {
            string result = string.Empty;
            foreach (SaveDocument saveDocument in saveDocumentList)
            {
                string name = saveDocument.FileName;
                if (saveDocument.DocumentData != null)
                {
                    // Each in-memory source becomes a temporary PDF that is registered for
                    // deletion.
                    name = _viewer.TmpDirectory + Guid.NewGuid().ToString() + ".pdf";
                    File.WriteAllBytes(name, saveDocument.DocumentData);
                    AddTmpFileToDelete(name);
                }
                // Escaping doubles each backslash and puts one before each semicolon, so the list
                // can be split on bare semicolons.
                string property = name.Replace(@"\", @"\\").Replace(";", @"\;");
                // A source whose page list is just "All" is passed without braces.
                if (!(saveDocument.PageNumbers.Count == 1 && saveDocument.PageNumbers[0] == "All"))
                {
                    property = "{" + string.Join(",", saveDocument.PageNumbers.ToArray()) + "};" + property;
                }
                saveDocument.AddPassword(ref ownerpw, ref userpw, ref pw);
                // Pages 1-3 and 5 of "b;c.pdf" after an all-pages "a.pdf" give
                // "a.pdf;{1-3,5};b\;c.pdf".
                result += (result.Length > 0 ? ";" : "") + property;
            }
            return result;
        }

        /// <summary>
        /// "page,angle" for each page shown rotated (document rotation included), joined by
        /// ';', e.g. "1,90;3,180"; empty when no page is rotated.
        /// </summary>
        internal string BuildPropertyPageRotation()
        {
            string result = string.Empty;
            for (int i = 0; i < _pageCanvasList.Count; i++)
            {
                // The document-wide rotation is added to each page's own, so it reaches every
                // page, and page numbers are written one-based.
                int rotation = Global.NormalizeRotation(_pageCanvasList[i].Rotation + _baseRotation);
                if (rotation != 0)
                {
                    result += (result.Length > 0 ? ";" : "") + string.Format("{0},{1}", i + 1, rotation);
                }
            }
            return result;
        }

        #endregion
    }
}
