/*
 * Turns converter callbacks into the document's page list and finishes loading. PageReady builds,
 * inserts or refreshes PageCanvas objects page by page, using GetCurrentFileResult to name each
 * page's result files. Document_FileCompleted finishes the load: it reads annotation and XFDF
 * files, queues OCR or starts the search, and raises the completion events. InsertExternTiff and
 * InsertExternPdf queue another converter whose page, file and error callbacks return here.
 * CheckForPermissions checks a PDF's password and permissions before it is inserted. The Save
 * overloads pass their arguments on to the shared Save implementation.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.IO;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Alvavex.EvteVia.Converter;
using Alvavex.EvteVia.Properties;

namespace Alvavex.EvteVia
{
  public partial class Document : IDocument
  {
    #region Events

    internal void Document_FileCompleted(object sender, EventArgs e)
    {

      // A closed document whose event came from a converter returns at once, without marshaling; a
      // null sender gets past this check, but the !_open check after marshaling stops it as well.
      if ( !_open && sender != null )
      {
        return;
      }

      // Cross Thread call
      if (_viewer.InvokeRequired)
      {
        EventArgsDel del = Document_FileCompleted;
        // Invoke blocks the converter thread until the UI thread has run this handler again with
        // the same arguments, so all the work below runs on the UI thread.
        _viewer.Invoke(del, new[] { sender, e });
        return;
      }


      try
      {
        if ( !_open )
        {
          return;
        }


        var fe = (FileConverterEventArgs)e;

        if (fe == null)
        {
          return;
        }

        IFileConverter converter = null;

        if (sender != null)
        {
          converter = (IFileConverter)sender;

        }

        if (converter != null)
        {
          // Every page not yet marked converted is checked against the first name in its file
          // list, so a page whose PageReady call was skipped can still end up marked as converted.
          for (var index = 0; index < _pageCanvasList.Count; index++)
          {
            // In case of PageReady method wasn't called for OCR,
            // Check here also 
            if (!_pageCanvasList[index].Converted)
            {
              _pageCanvasList[index].Converted = System.IO.File.Exists(_pageCanvasList[index].Data.Filename[0]);
            }
          }
        }

        // InsertAtPageNr -1 means nothing was inserted; otherwise the inserted file's ".anno"
        // sidecar is loaded, with its pages offset by the insert position.
        if (_viewer.IsStandAlone && fe != null && fe.InsertAtPageNr != -1)
        {
          // Check for external annotaions
          var annoFilename = fe.OrigFilename + ".anno";
          LoadAnnoFromFile(annoFilename, fe.InsertAtPageNr);
        }

        // If a AlvavexPad (Tablet/Signo/Wacom) device is used and the form contains signature fields, the fields have to be handled
        if (_viewerForm.HasSignatureFields() && this == _viewer.CurrentDocument)
        {
          // add to the NavigationBar
          _viewer.outlookNavBar.SignaturesList.AddSignatures(ViewerForm.GetSignatureLogicalFields());
          // Signature fields are added to the navigation bar only when this document is the one
          // being shown.
          _viewer.outlookNavBar.SignaturesList.OnFieldSelected += new SignaturesListEventHandler(_viewer.SignaturesList_OnFieldSelected);
        }


        // Layout is recomputed from page 1 so that every canvas added during conversion gets its
        // final position before the scroll state is refreshed.
        UpdatePageCanvasLocations(1, ScrollingState.ZoomFactor);
        ScrollingState.Update(true);

        // Get annotation (xfdf) file name
        string xfdfFilename = string.Empty;
        // An explicitly set XfdfFilename wins; otherwise a sidecar named after the document plus
        // ".xfdf" is used, and if neither exists no annotations are loaded.
        if ( !string.IsNullOrEmpty(XfdfFilename) && File.Exists(XfdfFilename) )
        {
          xfdfFilename = XfdfFilename;
        }
        else if ( !string.IsNullOrEmpty(Filename) && File.Exists(Filename + ".xfdf") )
        {
          xfdfFilename = Filename + ".xfdf";
        }

        if ( !string.IsNullOrEmpty(xfdfFilename) )
        {
          try
          {
            using (var fs = new FileStream(xfdfFilename, FileMode.Open, FileAccess.Read))
            {
              XFDF.LoadAnnotations(null, fs, PageCanvasList, this, false, _viewer.XfdfInputOrientation);
            }
            // _xfdfFile is only recorded when loading succeeded, because a failure jumps to the
            // catch block first.
            _xfdfFile = xfdfFilename;
          }
          catch (Exception xfdfEx)
          {
            Logger.GetNativeLogger().Error(xfdfEx);
          }
          // The input orientation goes back to BottomLeft after each load attempt, whether it
          // succeeded or failed, so a one-off orientation only applies to one file.
          _viewer.XfdfInputOrientation = XfdfOrientation.BottomLeft;
          _viewer.Invalidate(true);
        }
 
        if (fe != null)
        {
          _convertionState = ConvertionState.ConvertionFinished;

        }

        if ( cs != null )
        {
          cs(this, new ViewerEventArgs(UIEvent.Unknown, PageCount, PageCount));
        }

        // Form fields can be filled in when there are no permissions at all, when saving form
        // fields is allowed, or when the document has an owner password.
        _formfieldsFillingInEnabled = DocPermissions == null || DocPermissions.FormfieldsSave || HasOwnerPassword;

        // The file-completed event goes out before NotifyConversionEnd, so listeners see it before
        // the DocumentPages and DocumentLoaded UI events.
        _viewer.SendOnFileCompleted(this, new ViewerEventArgs(UIEvent.Unknown, PageCount, PageCount));
        NotifyConversionEnd(false);

        this.ScrollingState.Update(true);


        // OCR
        if (MimeType == MimeType.TIF)
        {
          // For TIF, a page with no text views gets an OCR job.
          foreach (PageCanvas pageCanvas in PageCanvasList)
          {
            if (pageCanvas.TextViewBaseList.Count == 0)
            {
              _ocrJobManager.Add(pageCanvas);
            }
          }
        }
        else if (MimeType == MimeType.PDF)
        {
          var isOcrAdded = false;
          // For PDF, only pages that have an image but no text are queued for OCR.
          foreach (PageCanvas pageCanvas in PageCanvasList)
          {
            if (!pageCanvas.HasText() && pageCanvas.HasImage())
            {
              _ocrJobManager.Add(pageCanvas);
              isOcrAdded = true;
            }
          }

          // If no OCR process has been added, start the search
          if (!isOcrAdded)
          {
            // When OCR was queued the search is not started here; when nothing was queued it
            // starts at once.
            DoStartSearch();
          }
        }
      }
      catch (Exception ex)
      {
        Logger.GetGUILogger().Error("Document_FileCompleted: ", ex);
      }
    }


    /// <summary>
    /// Runs when the main PDF conversion ends and copies its encryption settings to the document
    /// after marshaling to the UI thread.
    /// </summary>
    internal void Document_FileCompletedMainDocument(object sender, EventArgs e)
    {
      // Cross Thread call
      if (_viewer.InvokeRequired)
      {
        EventArgsDel del = Document_FileCompletedMainDocument;
        _viewer.Invoke(del, new[] { sender, e });
        return;
      }


      var fe = (FileConverterEventArgs)e;

      if (fe == null)
      {
        return;
      }

      var converter = (IFileConverter)sender;

      if (converter == null)
      {
        return;
      }

      // The sender is cast straight to PDF2EMF, so this handler expects to be attached only to
      // that converter.
      PdfEncryptionLevel = ((PDF2EMF) sender).EncryptionLevel;
      PdfEncryptionAlgorithm = ((PDF2EMF)sender).EncryptionAlgorithm;
    }


    /// <summary>
    /// Reads an annotation XML file and passes it to ReadFromXml, with pageOffset added to its page
    /// numbers; a missing file is a silent no-op.
    /// </summary>
    internal void LoadAnnoFromFile(string annoFilename, int pageOffset)
    {
      try
      {
        // Cross Thread call
        if (_viewer.InvokeRequired)
        {
          var del = new LoadAnnoFromFileDelegate(LoadAnnoFromFile);
          _viewer.Invoke(del, new object[] { annoFilename, pageOffset });
          return;
        }


        var fileInfo = new FileInfo(annoFilename);
        if (!fileInfo.Exists)
        {
          return;
        }

        var annoXml = "";
        using (var fs = new FileStream(annoFilename, FileMode.Open, FileAccess.Read))
        {
          using (var sr = new StreamReader(fs))
          {
            annoXml = sr.ReadToEnd();
          }
        }

        // The file is read fully and closed before parsing starts, so ReadFromXml works on a
        // string and never holds the file open.
        ReadFromXml(annoXml, pageOffset);

      }
      catch (Exception ex)
      {
        // Errors are logged together with the file name and never reach the caller.
        Logger.GetGUILogger().Error("Viewer.LoadAnnoFromFile: " + annoFilename, ex);
      }
    }

    /// <summary>
    /// Handles a converter failure: the document is closed first, and the error message, error
    /// state and end notification follow only when the converter says it was stopped by an error.
    /// </summary>
    internal void Document_OnConvertError(object sender, FileConverterEventArgs fe)
    {
      try
      {
        // Cross Thread call
        if (_viewer.InvokeRequired)
        {
          var del = new Document_OnConvertErrorDelegate(Document_OnConvertError);
          _viewer.Invoke(del, new[] { sender, fe });
          return;
        }
        // Close runs even when fe is null, so any conversion error event tears the document down.
        Close();

        if (fe == null)
        {
          return;
        }
        if (fe.IsConvertStoppedByError)
        {
          _viewer.ShowMessageBoxError(MessageBoxId.OpenError, fe.Text);

          _convertionState = ConvertionState.ConvertionError;

          NotifyConversionEnd(true);
        }
      }
      catch (ObjectDisposedException)
      {
        // Viewer object is already disposed
      }
    }

    /// <summary>
    /// Stops the load timer and ends loading. On success the thumbnails are synchronized; on error
    /// the document is closed. DocumentPages and DocumentLoaded are sent in both cases.
    /// </summary>
    internal void NotifyConversionEnd(bool p_Error)
    {
      _stopWatch.Stop();

      if (_viewer.CurrentDocument == this)
      {
        // The loading cursor belongs to the visible document, so a background document's
        // completion leaves it alone.
        _viewer.ResetLoadingCursor();
      }
      if (!p_Error)
      {
        _viewer.SynchronThumbnail();
      }
      else
      {
        Close();
      }

      _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.DocumentPages, PageCount));
      _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.DocumentLoaded,  0));
    }

    #endregion Events

    // use also for renderer
    internal static string[] GetCurrentFileResult(string destFilename, MimeType mimeType, int pageNumber,
      RenderMode mode)
    {
      try
      {
        string[] currentFilename = null;
        string filename = destFilename;


        // Only the first ".emf" or ".tif" found is removed, and only when it is not at index 0;
        // ".emf" is checked first, so ".tif" is only removed when the name holds no ".emf".
        if ( filename.IndexOf(".emf") > 0 )
        {
          filename = filename.Remove(filename.IndexOf(".emf"), 4);
        }
        else
        {
          if ( filename.IndexOf(".tif") > 0 )
          {
            filename = filename.Remove(filename.IndexOf(".tif"), 4);
          }
        }

        // Example: destFilename "out.emf" and page 3 in vector mode become "out00003.emf"; in
        // other render modes they become "out-image00003.png" and "out-doc00003.view"; types that
        // are not EMF-converted give "out00003.tif".
        if ( Global.IsEMFConverted(mimeType) )
        {
          if ( mode == RenderMode.VectorGraphics )
          {
            filename += String.Format("{0:00000}.{1}", pageNumber, "emf");
            currentFilename = new string[1];
            currentFilename[0] = filename;
          }
          else
          {
            currentFilename = new string[2];
            string filenameEmf = filename + String.Format("-image{0:00000}.{1}", pageNumber,
                                                                   "png");
            string filenameText = filename + String.Format("-doc{0:00000}.{1}", pageNumber,
                                                                    "view");
            currentFilename[0] = filenameEmf;
            currentFilename[1] = filenameText;
          }
        }
        else
        {
          currentFilename = new string[1];
          filename += String.Format("{0:00000}.{1}", pageNumber,
                                    "tif");

          currentFilename[0] = filename;
        }

        return currentFilename;
      }
      catch (Exception e)
      {
        // Any exception is logged and null is returned, and callers treat a null result as "no
        // file result".
        Logger.GetGUILogger().Error("Viewer.GetCurrentEmfResult", e);
      }

      return null;
    }

    /// <summary>
    /// The XPS page and its size, rounded to points; the WPF types stay in this method, so
    /// PageReady also runs where WPF is missing (Mono).
    /// </summary>
    private object GetXpsPage(int newPageNr, ref int width, ref int height)
    {
      // DocumentPaginator counts pages from zero, so the viewer's 1-based page number is lowered
      // by one; adding 0.5 before truncating rounds a positive size such as 595.8 to 596.
      DocumentPage documentPage = ((FixedDocumentSequence)_docSeqXps).DocumentPaginator.GetPage(newPageNr - 1);
      width = (int)(documentPage.Size.Width + 0.5);
      height = (int)(documentPage.Size.Height + 0.5);
      return documentPage;
    }

    /// <summary>
    /// Called for each converted page. It either refreshes an existing canvas for a replaced
    /// PDF/TIF page, or creates canvases for one or more source pages and puts them into the page
    /// list. It then updates the current page, the page events and the Goto action.
    /// </summary>
    private PageCanvas PageReady(int pageNo, string[] filename, string filetemplate, MimeType mimeType, int width,
                                int height, bool insertion, string sourceFilename, int originPageNumber,
                                int pagecount, int flags, bool hidden, bool firstPage)
    {

      // Cross Thread call
      if (_viewer.InvokeRequired)
      {
        var del = new PageReadyDelegate(PageReady);
        _viewer.Invoke(del, new object[] { pageNo, filename, filetemplate, mimeType, width, height, insertion, sourceFilename, originPageNumber, pagecount, flags, hidden, firstPage });
        // When the call had to be marshaled, the worker-thread caller gets null, because the
        // canvas built on the UI thread is not passed back.
        return null;
      }

      PageCanvas pageCanvas = null;

      // PDF/TIF convert with DLL
      if (originPageNumber > 0 && !firstPage && (mimeType == MimeType.TIF || mimeType == MimeType.PDF))
      {
        // the page has been replaced
        // only update the pagecanvas response

        string[] currentFilename = null;
        // When the converter passes no file names, or an empty first name, they are derived from
        // the template; otherwise the converter's names are used as given.
        if (filename == null ||
            filename.GetLength(0) == 0 ||
            (filename.GetLength(0) > 0 && string.IsNullOrEmpty(filename[0])))
        {
          currentFilename = GetCurrentFileResult(filetemplate, mimeType, pageNo, _renderMode);
          // If no file result was computed, return
          if ( currentFilename == null || currentFilename.GetLength(0) == 0 )
          {
            return null;
          }
        }
        else
        {
          currentFilename = filename;
        }
        var exists = true;

        for (var i = 0; i < currentFilename.GetLength(0); i++)
        {
          // A page counts as converted only when every one of its result files exists, for example
          // both the png and the view file in raster mode.
          exists &= File.Exists(currentFilename[i]);
        }

        pageCanvas = _pageCanvasList[pageNo - 1];
        pageCanvas.Converted = exists;
        pageCanvas.Data.Flags = flags;
        if (hidden)
        {
          var pcList = new List<PageCanvas>();
          pcList.Add(pageCanvas);
          HideSelected(pcList, pageCanvas.PageNr, true, false);
          if ( pageCanvas.Parent != null )
          {
            _viewer.ScrollTo(this, ScrollingState);
          }
        }

        // An unchanged size only needs a repaint, and only when the page is in the visible page
        // range and in the scrolling area; a changed size moves every following canvas, so layout
        // is recomputed from this page on.
        if (height == pageCanvas.NonScaledPageHeight && width == pageCanvas.NonScaledPageWidth)
        {
          if (pageNo >= ScrollingState.PageStart && pageNo <= ScrollingState.PageEnd)
          {
            if ( _viewer.ScrollingArea.Contains(pageCanvas) )
            {
              pageCanvas.Invalidate(true);
            }
          }
        }
        else
        {
          pageCanvas.NonScaledPageHeight = height;
          pageCanvas.NonScaledPageWidth = width;
          UpdatePageCanvasLocations(pageNo, ScrollingState.ZoomFactor);
          if ( _viewer.ScrollingArea.Contains(pageCanvas) )
          {
            ScrollingState.Update(true);  
          }     
        }
      }
      else
      {
        try
        {
          // Calculate last document (temp file) page number
          int lastDocumentPageNumber = originPageNumber;
          if (!insertion)
          {
            // On a plain load the start page is capped at the list count plus one, so it can never
            // skip past the next free slot.
            lastDocumentPageNumber = Math.Min(originPageNumber, _pageCanvasList.Count + 1);
          }

          // set pagecount to current document
          if (pagecount == 0)
          {
            // A pagecount of 0 makes the loop run exactly once, for the start page.
            pagecount = lastDocumentPageNumber;
          }

          // Calculate first viewer page number to scroll to
          // (in case of inserting a new page, ...)
          int thumbnailStartPage = -1;
          
          for (; lastDocumentPageNumber <= pagecount; lastDocumentPageNumber++)
          {
            // Source pages map onto viewer pages by their offset. Example: pageNo 5,
            // originPageNumber 2, pagecount 4 gives viewer pages 5, 6 and 7 for source pages 2, 3
            // and 4.
            int newPageNr = pageNo + lastDocumentPageNumber - originPageNumber;

            if (thumbnailStartPage == -1)
            {
              // The first viewer page touched is where the layout update after the loop starts.
              thumbnailStartPage = newPageNr;
            }
            
            string[] currentFilename = null;

            if (filename == null ||
                filename.GetLength(0) == 0 ||
                (filename.GetLength(0) > 0 && string.IsNullOrEmpty(filename[0])))
            {
              currentFilename = GetCurrentFileResult(filetemplate, mimeType, lastDocumentPageNumber, _renderMode);

              // If no file result was computed, return
              if (currentFilename == null || currentFilename.GetLength(0) == 0)
              {
                return null;
              }
            }
            else
            {
              currentFilename = filename;
            }

            var exists = true;

            for (var i = 0; i < currentFilename.GetLength(0); i++)
            {
              exists &= File.Exists(currentFilename[i]);
            }


            object documentPage = null;
            if (mimeType == MimeType.XPS)
            {
                // For XPS, width and height are replaced by the rounded size of the page itself
                // before the canvas is built.
                documentPage = GetXpsPage(newPageNr, ref width, ref height);
            }

            pageCanvas = new PageCanvas(_viewer, this, exists, currentFilename,
                                        _documentData, mimeType, newPageNr, lastDocumentPageNumber,
                                        width, height);

            if (mimeType == MimeType.XPS)
            {
                pageCanvas.SetDocumentPage(documentPage);
            }

            pageCanvas.DocumentFilename = sourceFilename;

            // Done before the canvas joins the list, so the maximum page size already covers it
            // when locations are recomputed.
            CheckPageSize(pageCanvas);

            _viewer.DefinePageCanvasEventHandler(pageCanvas);

            // Flags and hiding apply only to the source page the converter reported, not to the
            // other pages created in the same loop.
            if (lastDocumentPageNumber == originPageNumber)
            {
              pageCanvas.Data.Flags = flags;
              if (hidden)
              {
                var pcList = new List<PageCanvas>();
                pcList.Add(pageCanvas);
                HideSelected(pcList, pageCanvas.PageNr, true, false);
                if ( pageCanvas.Parent != null )
                {
                  ScrollingState.Update(true);
                }
              }
            }
            if (pageCanvas.OriginPageNr != 0)
            {
              if (insertion)
              {
                // An insert moves every later canvas one place down, so their PageNr values are
                // raised by one, and page annotations and form pages are shifted to match.
                PageCanvasList.Insert(newPageNr - 1, pageCanvas);
                for (int i = newPageNr; i < PageCanvasList.Count; i++)
                  PageCanvasList[i].PageNr++;
                // shift page annotations
                InsertPageAnno(newPageNr);
                ViewerForm.InsertPage(newPageNr);
              }

              else if ( PageCanvasList.Count < newPageNr )
              {
                // Without insertion, a page number past the end of the list is appended, and an
                // existing slot is overwritten in place.
                PageCanvasList.Add(pageCanvas);
              }
              else if (PageCanvasList.Count >= newPageNr)
              {
                var pc = PageCanvasList[newPageNr - 1];
                PageCanvasList[newPageNr - 1] = pageCanvas;
              }
            }
            else
            {
              // A canvas with origin page 0 goes into the comments-only list and ends the loop, so
              // no further pages are created for this call.
              PageCanvasListCommentsOnly.Add(pageCanvas);

              // load form data in case of multiple documents
              if (!string.IsNullOrEmpty(XfdfFilename) && File.Exists(XfdfFilename))
              {
                // Form data is reloaded from the XFDF file whenever such a canvas is added.
                var xfdf = new XFDF();
                FormData = xfdf.LoadFormData(XfdfFilename);
              }

              if (_viewer.UseAlvavexPad && _viewer.IsSignatureAPIAvailable() && (_viewerForm.HasAlvavexSigFields() || (_viewerForm.HasSignatureFields() && _viewer.PadConfiguration.Provider == "StepOver")))
              {
                _viewerForm.CheckForSignatures();
              }
              break;
            }
          }

          // thumbnailStartPage is still -1 only if the loop never ran, when the start page is
          // already above pagecount.
          UpdatePageCanvasLocations(thumbnailStartPage, ScrollingState.ZoomFactor);

          if (_viewer.ScrollingArea.Contains(pageCanvas))
          {
            ScrollingState.Update(true);
          }

          if ( firstPage )
          {
            // The Form and Sign actions are set from the form's fields once, on the first page;
            // Sign is only enabled when there are form fields at all.
            if (_viewerForm.HasFields())
            {
              _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.EnableAction, UIAction.Form));
              if (_viewerForm.HasSignatureFields())
              {
                _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.EnableAction, UIAction.Sign));
              }
            }
            else
            {
              _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.DisableAction, UIAction.Form));
              _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.DisableAction, UIAction.Sign));
            }

            if (RotationEnabled)
              _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.EnableAction, UIAction.Rotate));
            else
              _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.DisableAction, UIAction.Rotate));
          }
        }
        catch (Exception ex)
        {
          Logger.GetGUILogger().Error("PageReady: ", ex);
        }
      }

      // When the page that was asked to open first arrives it becomes current, unless it came from
      // an insertion, and the view scrolls to its top-left corner.
      if (pageNo == ScrollingState.GetFirstVisiblePage(_openPage))
      {
        if (!insertion)
        {
          CurrentPage = pageNo;
        }

        ScrollingState.Update(pageNo, new Point( 0,0) );
      }

      // Page-completed notifications are only raised for pages with a nonzero origin number.
      if (originPageNumber != 0)
      {
        if (cq != null)
        {
          cq(this, new ViewerEventArgs(UIEvent.Unknown, pageNo,
                                                            _pageCanvasList.Count));
        }

        if (cr != null)
        {
          cr(this, new ViewerEventArgs(UIEvent.Unknown, pageNo, _pageCanvasList.Count));
        }

        _viewer.SendOnPageCompleted(this, new ViewerEventArgs(UIEvent.Unknown, pageNo, _pageCanvasList.Count));
      }

      _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.DocumentLoading, 0));

      if (MimeType == MimeType.PDF || MimeType == MimeType.TIF)
      {
        if (firstPage)
        {

          // For PDF/TIF the page count is known from the first page, so Goto is enabled only for
          // more than one page; other types show no count here and enable Goto once page 2
          // arrives.
          if (pagecount > 1)
          {
            _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.EnableAction, UIAction.Goto));
          }
          else
          {
            _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.DisableAction, UIAction.Goto));
          }
        }
      }
      else
      {
        if (pageNo == 1)
        {
          _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.DisableAction, UIAction.Goto));
        }
        else if (pageNo == 2)
        {
          _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.EnableAction, UIAction.Goto));
        }
      }

      return pageCanvas;

    }

    /// <summary>
    /// Queues a TIFF conversion of an outside file, with pages inserted at pageNo; the results come
    /// back through this document's page, file and error handlers.
    /// </summary>
    public bool InsertExternTiff(int pageNo, string fileName)
    {
      string destFileName = CreateResultFileName(MimeType.TIF, _viewer.TmpDirectory);
      var converter = new TiffConverter();

      converter.SourceFileName = fileName;
      converter.InsertAtPageNr = pageNo;
      converter.SourceMimeType = MimeType;

      converter.DestFileName = _viewer.TmpDirectory + destFileName;
      converter.PageCompleted += new FileConverterEventHandler(Document_PageCompleted);
      converter.FileCompleted += new FileConverterEventHandler(Document_FileCompleted);
      converter.OnConvertError += new FileConverterEventHandler(Document_OnConvertError);

      // The canvas of the current page (_currentPage is 1-based) is remembered before the work is
      // queued, while the page list is still unchanged.
      _insertAtPagecanvas = _pageCanvasList[_currentPage - 1];

      _viewer.FileConverterThread.Add(converter, this, 1000);
      // The document is marked as rearranged as soon as the work is queued, and true is returned
      // before any page has been converted.
      Changed |= ChangedType.PagesRearranged;

      return true;
    }


    /// <summary>
    /// Inserts another PDF into this PDF after checking its permissions. It returns false for page
    /// 0, a missing canvas, a type other than PDF on either side, or a password request that was
    /// turned down.
    /// </summary>
    public bool InsertExternPdf(int pageNo, bool isAddBeforePage, string fileName, bool p_InsertCompleteDocFile, string docFileName, int p_DocFilePageNo, MimeType p_DocMimeType)
    {
      // No page canvas / current page canvas reference for given page no
      // Only PDF documents may be inserted into PDF documents
      if (pageNo == 0 || PageCanvasList[pageNo - 1] == null ||
          p_DocMimeType != MimeType.PDF || this.MimeType != MimeType.PDF)
      {
        return false;
      }

      // When CheckForPermissions reports a restriction, the insert goes ahead only if a password
      // for the file has been stored.
      if (p_DocMimeType == MimeType.PDF && CheckForPermissions(docFileName))
      {
        if (PasswordManager.GetPassword(docFileName) == null)
        {
          // password request denied by user
          Viewer.ShowMessageBox(MessageBoxId.PDFPermissionsError, string.Format(Resources.PDFPermissionErrorDraggedFile, Viewer.CurrentDocument.Filename), MessageBoxButtons.OK, MessageBoxIcon.Warning);
          return false;
        }
      }

      var destFileName = CreateResultFileName(MimeType.PDF, _viewer.TmpDirectory);

      IFileConverter converter = new PDF2EMF();
      converter.SourceFileName = docFileName;
      // Adding before page 3 makes the insert position 2, and adding after it makes 3, so the new
      // pages follow that position.
      converter.InsertAtPageNr = isAddBeforePage ? pageNo - 1 : pageNo;
      // The ".emf" suffix is stripped again by GetCurrentFileResult when each page's result names
      // are built.
      converter.DestFileName = _viewer.TmpDirectory + destFileName + ".emf";
      converter.NativeDllPath = _viewer.NativeDllsPath;
      converter.PageCompleted += new FileConverterEventHandler(Document_PageCompleted);
      converter.FileCompleted += new FileConverterEventHandler(Document_FileCompleted);
      converter.OnConvertError += new FileConverterEventHandler(Document_OnConvertError);


      ((PDF2EMF)converter).PasswordRequest += new PasswordRequestEventHandler(PasswordRequest);

      _insertAtPagecanvas = _pageCanvasList[_currentPage - 1];

      _viewer.FileConverterThread.Add(converter, this, 1000);
      Changed |= ChangedType.PagesRearranged;

      return true;
    }

    /// <summary>
    /// Picks the native library path by process bitness: an 8-byte IntPtr means a 64-bit process.
    /// With no native path set, an empty string is returned.
    /// </summary>
    private string _moduleName()
    {
        if (!string.IsNullOrEmpty(Viewer.NativeDllsPath))
        {
            var s = IntPtr.Size;
            if (s == 8)
            {
                return Path.Combine(Viewer.NativeDllsPath, @"cibpdf64.dll");
            }
            else
            {
                return Path.Combine(Viewer.NativeDllsPath, @"cibpdf32.dll");
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Opens the file with the PDF toolbox. It returns false when the file opens without a
    /// password, or when a password is accepted and stored. It returns true when the user gives no
    /// password, or when a user password opens the file but all three of modify, copy and assemble
    /// report non-empty values.
    /// </summary>
    private bool CheckForPermissions(string fileName)
    {
      var toolbox = new de.alvavex.comod.AlvavexPdfToolbox(_moduleName());
      var jobId = toolbox.JobCreate();
      toolbox.JobSetProperty(jobId, "InputFilename", fileName);
      try
      {
        toolbox.JobJoin(jobId);
      }
      catch (de.alvavex.comod.AlvavexPdfToolboxException e)
      {
        // Only error code 324 leads to a password prompt; any other toolbox error leaves the
        // catch, and false is returned.
        if (e.ErrorCode == 324)
        {
          var pwOk = false;
          string password = null;

          var type = PasswordType.User;

          // The prompt repeats until a password is accepted, the user gives none, or a return path
          // is reached.
          while (!pwOk)
          {
            //ask for password
            password = Viewer.GetPassword(fileName, null);
            // no password found, return
            if (string.IsNullOrEmpty(password))
            {
              toolbox.JobFree(ref jobId);
              jobId = 0;
              return true;
            }
            toolbox.JobSetProperty(jobId, "EncryptUserPassword", password);
            toolbox.JobSetProperty(jobId, "EncryptOwnerPassword", "");

            try
            {
              toolbox.JobJoin(jobId);

              var modify = toolbox.JobGetProperty(jobId, "PdfPermissionModify");
              var copy = toolbox.JobGetProperty(jobId, "PdfPermissionCopy");
              var assemble = toolbox.JobGetProperty(jobId, "PdfPermissionAssemble");

              // Any empty permission value marks the user password as accepted, so it is stored
              // below.
              if (modify == "" || copy == "" || assemble == "")
              {
                pwOk = true;
              }
              else
              {
                // This return does not store the password and skips the JobFree call at the end of
                // the method.
                return true;

              }
            }
            catch (de.alvavex.comod.AlvavexPdfToolboxException pdfException)
            {
              if (pdfException.ErrorCode == 324)
              {
                // try password for owner
                toolbox.JobSetProperty(jobId, "EncryptOwnerPassword", password);
                toolbox.JobSetProperty(jobId, "EncryptUserPassword", "");
                try
                {
                  toolbox.JobJoin(jobId);

                  pwOk = true;
                  type = PasswordType.Owner;
                }
                catch (de.alvavex.comod.AlvavexPdfToolboxException toolboxException)
                {
                  // A second failure with 324 shows a warning, and the loop asks again; any other
                  // error code is rethrown to the caller.
                  if (toolboxException.ErrorCode == 324 && Viewer != null)
                    Viewer.ShowMessageBox(MessageBoxId.PdfPasswordNotOKError, Resources.PasswordNotOk,
                             MessageBoxButtons.OK, 
                             MessageBoxIcon.Warning);
                  else
                  {
                    throw toolboxException;
                  }
                }
              }
            }

            if (pwOk)
            {
              PasswordManager.SetPassword(new Password() { Id = fileName, PasswordString = password, Type = type });
            }
          } //! while
        }
      }

      toolbox.JobFree(ref jobId);
      jobId = 0;
      return false;
    }

    /// <summary>
    /// The password prompt is keyed by the converter's DocumentData text when it has any, and
    /// otherwise by its source file name; other senders get the generic prompt.
    /// </summary>
    internal string PasswordRequest(object sender)
    {
      if (sender is IFileConverter)
      {
        var cc = (IFileConverter)sender;
        var fileNameOrId = cc.DocumentData != null ? cc.DocumentData.ToString() : cc.SourceFileName;
        return _viewer.GetPassword(fileNameOrId, this);
      }
      else
      {
        return _viewer.GetPassword();
      }
    }





    /// <summary>
    /// Update the maximum page width and height if required
    /// </summary>
    /// <param name="pageCanvas"></param>
    private bool CheckPageSize(PageCanvas pageCanvas)
    {
      // Keeps the largest padded page width and height seen so far. Only pages with a positive
      // PageNr count.
      bool result = false;
      if (pageCanvas.PageNr > 0)
      {
        if (_maxPageWidth == 0)
        {
          // The first page sets the maximum without reporting a change. Example: 0 then 600
          // returns false, and a later 650 returns true and stores 650.
          _maxPageWidth = pageCanvas.NonScaledPageWidthWithPadding;
        }
        else
        {
          if (_maxPageWidth < pageCanvas.NonScaledPageWidthWithPadding)
          {
            result = true;
            _maxPageWidth = pageCanvas.NonScaledPageWidthWithPadding;
          }
        }

        if (_maxPageHeight == 0)
        {
          _maxPageHeight = pageCanvas.NonScaledPageHeightWithPadding;
        }
        else
        {
          if (_maxPageHeight < pageCanvas.NonScaledPageHeightWithPadding)
          {
            result = true;
            _maxPageHeight = pageCanvas.NonScaledPageHeightWithPadding;
          }
        }

        // The info height is simply taken from the most recent page, not kept as a maximum.
        _pageInfoHeight = pageCanvas.InfoHeight;
      }

      return result;
    }



    #region Save 

    /// <summary>
    /// Saves the document with the given name if the MimeType matches and computes the file ending.
    /// </summary>
    public bool SaveAs(string filename, MimeType mimyType)
    {
        // A type that differs from the document's own type is refused with false, and nothing is
        // written.
        if ( mimyType != MimeType)
        {
        return false;
      }
      return SaveAs(filename);
    }

    public bool SaveAs(Stream stream, MimeType mimyType)
    {
        if (mimyType != MimeType)
        {
            return false;
        }
        // Writes to the stream instead of a file, so both names are empty and the stream is passed
        // through.
        return Save("", "", false, true, -1, stream, false);
    }

    /// <summary>
    /// Saves the document with the same MimeType and computes the file ending.
    /// </summary>
    public bool SaveAs(string saveAsFileName)
    {
      return Save(saveAsFileName, "", false, true, -1, null);
    }

    /// <summary>
    /// Saves the document with the given name if the MimeType matches and computes the file ending.
    /// </summary>
    public bool SaveUI(string filename, MimeType mimyType)
    {
      if (mimyType != MimeType)
      {
        return false;
      }
      return Save(filename, "", false, true, -1, null, true);
    }

    /// <summary>
    /// Saves the document with the same name and the same MimeType and computes the file ending.
    /// </summary>
    public bool Save()
    {
      // When applied redaction annotations exist and the viewer allows only Save As for them, the
      // same trailing true that SaveUI passes is used.
      if (HasAppliedRedactAnnots() && _viewer.BlackeningUseOnlySaveAs)
      {
        return Save("", "", false, true, -1, null, true);
      }
      return Save("", "", false, true, -1, null);
    }

    #endregion

  }
}
