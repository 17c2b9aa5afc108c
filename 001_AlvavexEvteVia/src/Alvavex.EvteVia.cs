/*
 * Applies the records found in a converted document's metafile comments, and starts converting a
 * source file into pages. HandleMetaObjectFromCommentRecord dispatches each decoded meta object by
 * its id. Fonts go to the font cache, permissions switch print and save actions in the viewer, and
 * properties fill the document's property data. Form fields, actions and maps go to the viewer
 * form, outlines go to the navigation bar, and text rectangles become text runs on the page.
 * ConvertStart picks a converter by MIME type, wires its page, file and error events back into
 * this document and queues it on the viewer's converter thread. Document_PageCompleted then
 * handles each finished page on the UI thread, tells the converter which pages to render next and
 * registers the page through PageReady.
 */
namespace Alvavex.EvteVia 
{
  using System;
  using System.Windows.Forms;
  using System.Windows.Documents;
  using AlvavexMetafile.Io;
  using AlvavexMetafile.Io.MetaObject;
  using AlvavexMetafile.Formfield;
  using System.Runtime.InteropServices;
  using System.IO;
  using Alvavex.EvteVia.Converter;
  using System.Diagnostics;
  using System.Xml.Serialization;
  using System.Threading;
  using Elegant.Ui;
  using System.Reflection;
  using System.Windows.Xps.Packaging;
  using Alvavex.AlvavexMetafile.Commentordering;
  using Alvavex.EvteVia.Attachments;

  using Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject;
  using AlvavexMetafile;

  public partial class Document :  IDocument
  {
    /// <summary>
    /// Applies one meta object read from a comment record of page p_page. A null object is ignored,
    /// and ids without a case, LOGFONT among them, do nothing. Each cast relies on the id matching
    /// its Cmo subclass; a mismatch throws InvalidCastException to the caller.
    /// </summary>
    internal void HandleMetaObjectFromCommentRecord(MetaObject p_obj, 
                                                    Alvavex.EvteVia.PageCanvas p_page)
    {
      if (p_obj == null)
        return;

      switch (p_obj.GetId())
      {
        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.LOGFONT:
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.BEGINFONT:
          // The font record goes to HandleMetaObject, which loads TrueType data into the font
          // cache or writes Type 1 data to temp files.
          HandleMetaObject((CmoBeginFont)p_obj, p_page);
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.PDFPERMISSIONS:
          CmoPdfPermissions l_cmo = (CmoPdfPermissions)p_obj;

          // A permission record replaces any earlier permission set of this document.
          this._docPermissions = new DocPermissions(l_cmo);

          // Print is enabled or disabled in the viewer UI according to the printing permission
          // alone.
          if (DocPermissions.Printing)
          {
            _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.EnableAction, UIAction.Print));
          }
          else
          {
            _viewer.SendUIEvent(new ViewerEventArgs(UIEvent.DisableAction, UIAction.Print));
          }
          // Save and Save As are left as they are when any of these five modifying permissions is
          // granted, and both are disabled only when none is. Example: a document that only allows
          // annotation changes keeps Save enabled.
          if (DocPermissions.BookmarksCreateAndAssemble || DocPermissions.FormfieldsCreateModify || DocPermissions.FormfieldsSave     ||
              DocPermissions.ModifyAnnotations          || DocPermissions.ModifyOther)
          {
          }
          else
          {
            this._viewer.SendUIEvent(new ViewerEventArgs(UIEvent.DisableAction, UIAction.Save));
            this._viewer.SendUIEvent(new ViewerEventArgs(UIEvent.DisableAction, UIAction.SaveAs));
          }
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.DOCPROPERTY:
          // Assigning the record routes its key/value pair through the DocumentProperties setter
          // below.
          this.DocumentProperties = (CmoDocProperty)p_obj;
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.ELECTRONICSIGNATURE:
          _viewerForm.CreateField((Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.CmoElectronicSignature)p_obj, p_page.PageNr);
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.CIBFORMFIELD:
          _viewerForm.CreateField((Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.CmoAlvavexFormfield)p_obj, p_page.PageNr);
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.LOGICALFORMFIELD:
          // A logical form field carries no page, so it is only declared on the viewer form. The
          // physical fields and form controls in the cases around it are created at this page's
          // number.
          _viewerForm.DeclareField((Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.CmoLogicalFormField)p_obj);
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.PHYSICALFORMFIELD:
          _viewerForm.CreateField((Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.CmoPhysicalFormField)p_obj, p_page.PageNr);
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.EMFGRAPHICSBLOCK:
          // Graphics blocks are added to this page as appearances rather than as fields.
          _viewerForm.AddAppearance((Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.CmoEMFGraphicsBlock)p_obj, p_page.PageNr);
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.FORMTEXT:
          this._viewerForm.CreateField((Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.CmoFormText)p_obj, p_page.PageNr);
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.FORMCHECKBOX:
          this._viewerForm.CreateField((Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.CmoFormCheckBox)p_obj, p_page.PageNr);
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.FORMDROPDOWNTEXT:
          this._viewerForm.CreateField((Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.CmoFormDropDownText)p_obj, p_page.PageNr);
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.FORMDROPDOWNLIST:
          this._viewerForm.CreateField((Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.CmoFormDropDownList)p_obj, p_page.PageNr);
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.ACTION:
          // Actions and maps are added to the viewer form as a whole, without a page number.
          CmoAction l_action = (CmoAction)p_obj;

          if (l_action != null)
            _viewerForm.AddAction((Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.CmoAction)p_obj);
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.MAP:
          CmoMap l_cibmap = (CmoMap)p_obj;

          if (l_cibmap != null)
            _viewerForm.AddMap((Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.CmoMap)p_obj);
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.OUTLINE:
          CmoOutline outline = (CmoOutline)p_obj;

          // Outline entries go into the navigation bar only when this document is the one the
          // viewer shows; for any other document the entry is dropped.
          if (_viewer.CurrentDocument != this)
            break;

          _viewer.outlookNavBar.DocOutline.AddItem(outline.GetLevel(), outline.GetOptions());
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.XFDF:
          CmoXfdf xfdf = (CmoXfdf)p_obj;
          // The XFDF annotations are loaded onto this document's page canvases, with their
          // coordinate origin given as bottom-left.
          XFDF.LoadAnnotations(xfdf.m_Xfdf, null, this.PageCanvasList, this, false, XfdfOrientation.BottomLeft);
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.EMBEDDEDFILE:
          CmoEmbeddedFile file = (CmoEmbeddedFile)p_obj;
          // Each embedded file adds its attachment info to the list, then raises the dc handler,
          // if one is attached, once per attachment with null event args.
          _attachmentInfos.Add(file.AttachmentInfo);
          if (dc != null)
            dc(this, null);
          break;

        case   Alvavex.EvteVia.AlvavexMetafile.Io.MetaObject.MetaObject.METAID.TEXTRECT:
          // In WebView mode the page's words come as rectangles in twips. As HocrReader does for
          // OCR lines, the words of one line become one text run in unscaled page pixels, joined
          // by spaces; each word's characters are spread evenly over its rectangle, on a baseline
          // at its bottom.
          System.Collections.Generic.List<WordDescription> l_words = ((CmoTextRect)p_obj).Words;
          System.Text.StringBuilder l_line = new System.Text.StringBuilder();
          System.Collections.Generic.List<System.Drawing.PointF> l_points = new System.Collections.Generic.List<System.Drawing.PointF>();
          // l_top and l_bottom hold the pixel span of the line being built. They are set from the
          // first word whenever the line buffer is empty.
          int l_top = 0, l_bottom = 0;
          for (int w = 0; w < l_words.Count; w++)
          {
            string l_word = l_words[w].Word;
            // Empty words are skipped without closing the line, which also keeps the division by
            // the word length below from reaching zero.
            if (l_word.Length == 0)
              continue;
            // The rectangles are in twips, and 1440 is passed as the twips-per-inch value for the
            // conversion to unscaled page pixels.
            float l_left = (float)Global.CalcXFromTwips(l_words[w].Rectangle.Left, 1440);
            float l_right = (float)Global.CalcXFromTwips(l_words[w].Rectangle.Right, 1440);
            int l_wordTop = (int)Math.Round(Global.CalcYFromTwips(l_words[w].Rectangle.Top, 1440));
            int l_wordBottom = (int)Math.Round(Global.CalcYFromTwips(l_words[w].Rectangle.Bottom, 1440));
            if (l_line.Length == 0)
            {
              l_top = l_wordTop;
              l_bottom = l_wordBottom;
            }
            else
            {
              // The joining space adds a character to the text but no point of its own.
              l_line.Append(' ');
            }
            l_line.Append(l_word);
            l_top = Math.Min(l_top, l_wordTop);
            l_bottom = Math.Max(l_bottom, l_wordBottom);
            // A word of n characters adds n+1 x positions: its left edge, each boundary between
            // characters, and its right edge. Example: "abc" spanning 100 to 130 pixels gives 100,
            // 110, 120 and 130, all at the word's bottom. A line of k words therefore has exactly
            // one more point than characters, because each word's right edge also stands for the
            // following space.
            for (int i = 0; i <= l_word.Length; i++)
              l_points.Add(new System.Drawing.PointF(l_left + (l_right - l_left) * i / l_word.Length, l_wordBottom));

            // The line ends where the next word's middle lies outside the line's height.
            int l_next = w + 1 < l_words.Count ? (int)Math.Round(Global.CalcYFromTwips((l_words[w + 1].Rectangle.Top + l_words[w + 1].Rectangle.Bottom) / 2, 1440)) : -1;
            // For the last word l_next is -1, which lies below any non-negative top, so the final
            // line is flushed. Example: a line spanning 200 to 215 pixels ends when the next
            // word's middle is at 230.
            if (l_next < l_top || l_next > l_bottom)
            {
              TextViewBase l_tvb = new TextViewBase();
              l_tvb.Init(l_line.ToString(), l_points.ToArray(), l_top, l_bottom);
              p_page.TextViewBaseList.Add(l_tvb);
              // Clearing the buffer makes the next word start a fresh line and reset the top and
              // bottom.
              l_line.Length = 0;
              l_points.Clear();
            }
          }
          // The whole page list is re-sorted after each record, so runs from several TEXTRECT
          // records end up in one order.
          p_page.TextViewBaseList.Sort(TextViewBase.SortTextViewBase);
          break;

        default:
          break;
      }
    }

    /// <summary>
    /// A write-only property. Each record carries one key/value pair, and the key, compared
    /// case-insensitively, picks the field of _documentPropertiesData to fill. A later record with
    /// the same key overwrites the earlier value.
    /// </summary>
    private CmoDocProperty DocumentProperties
    {
      set
      {
        if (string.Compare(value.m_key, "Title", true) == 0)
        {
          this._documentPropertiesData.Title = value.m_value;
        }
        else if (string.Compare(value.m_key, "Creator", true) == 0)
        {
          this._documentPropertiesData.Creator = value.m_value;
        }
        else if (string.Compare(value.m_key, "ModDate", true) == 0)
        {
          this._documentPropertiesData.ModificationDateAsString = value.m_value;
        }
        else if (string.Compare(value.m_key, "Producer", true) == 0)
        {
          this._documentPropertiesData.Producer = value.m_value;
        }
        else if (string.Compare(value.m_key, "CreationDate", true) == 0)
        {
          this._documentPropertiesData.CreationDateAsString = value.m_value;
        }
        else if (string.Compare(value.m_key, "Author", true) == 0 ||
                 string.Compare(value.m_key, "Autor", true) == 0)
        {
          // Both spellings of the author key, as written above, fill the Author field.
          this._documentPropertiesData.Author = value.m_value;
        }
        else if (string.Compare(value.m_key, "Keywords", true) == 0)
        {
          this._documentPropertiesData.Keywords = value.m_value;
        }
        else if (string.Compare(value.m_key, "Subject", true) == 0)
        {
          this._documentPropertiesData.Subject = value.m_value;
        }
        else if (string.Compare(value.m_key, "OpenPage", true) == 0)
        {
          // Int32.Parse throws on a non-numeric or out-of-range value, or on null, and the
          // exception leaves this setter.
          int page = Int32.Parse(value.m_value);

          // Only values above 1 are stored in _openPage and raise the db handler. A value of 1, 0
          // or a negative number changes nothing.
          if (page > 1)
          {
            _openPage = page;

            if (db != null)
              db(this, null);
          }
        }
        else
        {
          // An unmatched key is only logged at debug level, appended directly after the text.
          Logger.GetNativeLogger().Debug("Unknown DocumentProperty" + value.m_key);
        }
      }
    }
    
    /// <summary>
    /// Registers a font embedded by a BEGINFONT record. TrueType data is copied into unmanaged
    /// memory and added to the font cache as a memory font. Type 1 data needs both its metrics part
    /// and its outline part, and is written to two temp files that share one base name, one with
    /// .pfm and one with .pfb. Exceptions in either branch are logged.
    /// </summary>
    private void HandleMetaObject(CmoBeginFont p_Meta, PageCanvas p_Page)
    {
      if (p_Meta == null)
        return;

      MetaFontType l_FontType = FontCache.ConvertFontTypeStringToMetaFontType(p_Meta.m_Type);

      if (FontCache.IsTrueTypeFont(l_FontType))
      {
        // Without data, only the name is registered, flagged false and with an empty original
        // name, and no memory font is added.
        if (p_Meta.m_Data == null || p_Meta.m_Length == 0)
        {
          this.FontCache.AddFontName(p_Meta.m_Name, false, "");
          return;
        }

        try
        {
          IntPtr l_FontPtr = IntPtr.Zero;
          // The byte array is copied into an unmanaged block of the same size, because
          // AddMemoryFont takes a pointer and a length.
          l_FontPtr = Marshal.AllocHGlobal(p_Meta.m_Data.Length);
          Marshal.Copy(p_Meta.m_Data, 0, l_FontPtr, p_Meta.m_Data.Length);
          bool l_FontAdded = false;
          l_FontAdded = _fontCache.AddMemoryFont(l_FontPtr, p_Meta.m_Data.Length, p_Meta.m_Name);
          // The name is registered even when AddMemoryFont returned false; in that case the user
          // is also warned, with the original name plus .ttf.
          this.FontCache.AddFontName(p_Meta.m_Name, true, p_Meta.m_OrigName);

          if (!l_FontAdded)
          {
            this._viewer.ShowMessageBox(MessageBoxId.FontError,
              string.Format(Alvavex.EvteVia.Properties.Resources.ErrorLoadingFont, p_Meta.m_OrigName + ".ttf"),
              MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }

          // The unmanaged copy is released once the font cache call has returned.
          Marshal.FreeHGlobal(l_FontPtr);
        }
        catch (Exception e)
        {
          Logger.GetGUILogger().Error("HandleMetaObject: ", e);
        }
      }
      else if (l_FontType == MetaFontType.TYPE1_FONT)
      {
        // Both parts must be present, or the record is skipped.
        if (MissingType1FontData(p_Meta))
          return;

        try
        {
          // GetTempFileName creates an empty file with a unique name. It is renamed to .pfm and
          // copied to .pfb, so both files share that base name and both already exist before the
          // writes.
          string l_FileName = System.IO.Path.GetTempFileName();
          string l_FileNameWithPfmExt = l_FileName + ".pfm";
          string l_FileNameWithPfbExt = l_FileName + ".pfb";

          File.Move(l_FileName, l_FileNameWithPfmExt);
          File.Copy(l_FileNameWithPfmExt, l_FileNameWithPfbExt);

          using (FileStream l_FileStream = File.OpenWrite(l_FileNameWithPfmExt))
          {
            // File.OpenWrite does not truncate, but the file starts out empty, so it ends up
            // holding exactly m_Length bytes of m_Data.
            l_FileStream.Write(p_Meta.m_Data, 0, p_Meta.m_Length);
            l_FileStream.Close();
          }

          using (FileStream l_FileStream2 = File.OpenWrite(l_FileNameWithPfbExt))
          {
            // The second part, m_Length2 bytes of m_Data2, goes to the .pfb copy. A length above
            // the array size throws ArgumentException, which the catch logs.
            l_FileStream2.Write(p_Meta.m_Data2, 0, p_Meta.m_Length2);
            l_FileStream2.Close();
          }
        }
        catch (Exception e)
        {
          Logger.GetGUILogger().Error("HandleMetaObject: ", e);
        }
      }
    }

    /// <summary>
    /// True when either Type 1 part has a null array or a zero length.
    /// </summary>
    private bool MissingType1FontData(CmoBeginFont p_Meta)
    {
      return (p_Meta.m_Data == null || p_Meta.m_Length == 0 ||
              p_Meta.m_Data2 == null || p_Meta.m_Length2 == 0);
    }

    /// <summary>
    /// False when there is no viewer form or no field is being edited; otherwise returns the edited
    /// field's IsButton value.
    /// </summary>
    internal bool IsCurrentFieldAButton()
    {
      return this._viewerForm != null && _viewerForm.CurrentEditField != null && _viewerForm.CurrentEditField.IsButton; 
    }

    /// <summary>
    /// Picks a random file prefix such as "4711_EvteVia_mf_" for converter output in resultPath.
    /// The number, from 0 to 9999, is drawn again while it is already in TmpNumberLogger or while
    /// page file 00000 or 00001 with that prefix exists. Those files use the extension tif for TIF
    /// and emf for every other type. Returns an empty string when the directory does not exist or
    /// anything throws.
    /// </summary>
    internal static string CreateResultFileName(MimeType   mimeType,
                                                string     resultPath)
    {
      DirectoryInfo l_DirInfo;

      try
      {
        // The lock on the static TmpNumberLogger makes the check and the Add below one step for
        // all callers of this method, so concurrent calls cannot be handed the same number.
        Monitor.Enter(Document.TmpNumberLogger);

        try
        {
          l_DirInfo = new System.IO.DirectoryInfo(resultPath);

          if (!l_DirInfo.Exists)
            return "";

          Random l_Random = new Random();
          int l_RandNumber = l_Random.Next(10000);
          string l_FilePrefix = l_RandNumber + "_EvteVia_mf_";

          while (TmpNumberLogger.ContainsKey(l_RandNumber) ||
            File.Exists(resultPath + "\\" + l_FilePrefix + "00000." + ((mimeType == MimeType.TIF) ? "tif" : "emf")) ||
            File.Exists(resultPath + "\\" + l_FilePrefix + "00001." + ((mimeType == MimeType.TIF) ? "tif" : "emf")))
          {
            l_RandNumber = l_Random.Next(10000);
            l_FilePrefix = l_RandNumber + "_EvteVia_mf_";
          }

          // Recording the number reserves it; this method never removes it.
          Document.TmpNumberLogger.Add(l_RandNumber, null);

          return l_FilePrefix;
        }
        finally
        {
          Monitor.Exit(Document.TmpNumberLogger);
        }
      }
      catch (Exception e)
      {
        Logger.GetGUILogger().Error("CreateResultFileName: " + resultPath, e);
      }

      // Reached only after an exception has been logged.
      return "";
    }

    /// <summary>
    /// Starts the thumbnail, at the given scale, of the first page canvas that came from page
    /// originPage of file filename. Canvases are matched by source page and file, not by their
    /// position in this document. Returns false when no canvas matches.
    /// </summary>
    internal bool StartThumbConversion(int originPage, string filename, float scale)    
    {
      for (int i = 0; i < _pageCanvasList.Count; i++)
      {
        if (_pageCanvasList[i].OriginPageNr == originPage && _pageCanvasList[i].Data.DocumentFileName == filename)
        {
          _pageCanvasList[i].StartThumbGeneration(scale);

          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Converts this document's own file with its own MIME type.
    /// </summary>
    internal bool ConvertStart()
    {
      return ConvertStart(this.Filename, this.MimeType);
    }

    /// <summary>
    /// Starts converting inputFilename into pages. Returns false when the document is not open, a
    /// conversion state is already set, or the type is unsupported. PDF, the text-like types and
    /// TIF are queued with a converter and return true at once, while their pages arrive later
    /// through the events. Images and metafiles become a single page directly, XPS pages are built
    /// from the package, and Word and PowerPoint files are first exported to PDF.
    /// </summary>
    private bool ConvertStart(string    inputFilename, 
                              MimeType  mimeType)
    {
      if (!this.IsOpen || this.ConvertionState != Alvavex.EvteVia.ConvertionState.ConvertionNone)
        return false;

      // performance test -------------------
      _stopWatch.Reset();
      _stopWatch.Start();
      // ------------------------------------

      string l_resultFilename = "";

      // _converterTime is the start point for the first page's generation time, which
      // Document_PageCompleted measures.
      _converterTime = DateTime.Now;

      IFileConverter l_filconv = null;

      switch (mimeType)
      {
        case MimeType.PDF:
          // The converter writes its output as this prefix plus .emf directly under TmpDirectory.
          l_resultFilename = CreateResultFileName(MimeType.PDF, _viewer.TmpDirectory);
          l_filconv = new PDF2EMF();

          // When the document bytes are already in memory, they are given to the converter instead
          // of the file name.
          if (this._documentData != null)
          {
            ((PDF2EMF)(l_filconv)).DocumentData = (this._documentData);
          }
          else
          {
            l_filconv.SourceFileName = inputFilename;
          }

          ((PDF2EMF)(l_filconv)).Viewer = _viewer;
          ((PDF2EMF)(l_filconv)).RenderMode = _renderMode;
          l_filconv.DestFileName = _viewer.TmpDirectory + l_resultFilename + ".emf";
          l_filconv.NativeDllPath = _viewer.NativeDllsPath;
          l_filconv.PageCompleted += new FileConverterEventHandler(Document_PageCompleted);
          l_filconv.FileCompleted += new FileConverterEventHandler(Document_FileCompleted);
          // Only the PDF converter also subscribes Document_FileCompletedMainDocument to
          // FileCompleted.
          l_filconv.FileCompleted += new FileConverterEventHandler(Document_FileCompletedMainDocument);
          l_filconv.OnConvertError += new FileConverterEventHandler(Document_OnConvertError);
          ((PDF2EMF)(l_filconv)).PasswordRequest += new PasswordRequestEventHandler(PasswordRequest);
          // Once queued, the converter runs on the viewer's converter thread, and its page events
          // reach Document_PageCompleted from that thread.
          _viewer.FileConverterThread.Add(l_filconv, this, 1000);
          break;

        case   MimeType.RTF:
        case   MimeType.GIF:
        case   MimeType.MSG:
        case   MimeType.TEXT:
        case   MimeType.XML:
          // RTF, GIF, MSG, plain text and XML all go through RTF2EMF. Their prefix is checked
          // against emf names, because every type other than TIF maps to emf.
          l_resultFilename = CreateResultFileName(MimeType.TEXT, _viewer.TmpDirectory);
          l_filconv = new RTF2EMF();
          ((RTF2EMF)(l_filconv)).Viewer = _viewer;
          l_filconv.SourceFileName = inputFilename;
          ((RTF2EMF)(l_filconv)).RenderMode = _renderMode;
          l_filconv.DocumentData = this._documentData;
          l_filconv.NativeDllPath = _viewer.NativeDllsPath;
          // The original MIME type stays on the converter, and Document_PageCompleted passes it on
          // to PageReady.
          l_filconv.SourceMimeType = mimeType;
          l_filconv.DestFileName = _viewer.TmpDirectory + l_resultFilename + ".emf";
          l_filconv.PageCompleted += new FileConverterEventHandler(Document_PageCompleted);
          l_filconv.FileCompleted += new FileConverterEventHandler(Document_FileCompleted);
          l_filconv.OnConvertError += new FileConverterEventHandler(Document_OnConvertError);
          _viewer.FileConverterThread.Add(l_filconv, this, 1000);
          break;

        case   MimeType.EMF:
        case   MimeType.WMF:
          string[] l_files = new string[1] { inputFilename };
          // EMF and WMF are used as they stand: the file itself is registered as page 1 and the
          // file is completed at once, with no converter as sender.
          this.PageReady(1, l_files, "", mimeType, 0, 0, false, inputFilename, 1, 1, -1, false, true);
          this.Document_FileCompleted(null, new FileConverterEventArgs());
          break;

        case   MimeType.TIF:
          l_resultFilename = CreateResultFileName(MimeType.TIF, _viewer.TmpDirectory);

          l_filconv = new TiffConverter();
          l_filconv.SourceFileName = inputFilename;
          l_filconv.SourceMimeType = mimeType;
          // For TIF the destination is the bare prefix, with no .emf extension.
          l_filconv.DestFileName = _viewer.TmpDirectory + l_resultFilename;
          l_filconv.PageCompleted += new FileConverterEventHandler(Document_PageCompleted);
          l_filconv.FileCompleted += new FileConverterEventHandler(Document_FileCompleted);
          l_filconv.OnConvertError += new FileConverterEventHandler(Document_OnConvertError);
          _viewer.FileConverterThread.Add(l_filconv, this, 1000);

          break;

        case   MimeType.JPEG:
        case   MimeType.PNG:
        {
          string[] l_jpgfiles = new string[1] { inputFilename};
          PageCanvas l_pc = this.PageReady(1, l_jpgfiles, "", mimeType, 0, 0, false, inputFilename, 1, 1, -1, false, true);
          // JPEG and PNG are also single pages, but the state is set to finished before completion
          // and the page is queued on the OCR job manager.
          _convertionState = ConvertionState.ConvertionFinished;
          _ocrJobManager.Add(l_pc);
          Document_FileCompleted(null, new FileConverterEventArgs());
          break;
        }

        case   MimeType.BMP:
          string[] l_bmpfiles = new string[1] { inputFilename };
          // BMP follows the EMF path, without OCR.
          this.PageReady(1, l_bmpfiles, "", mimeType, 0, 0, false, inputFilename, 1, 1, -1, false, true);
          this.Document_FileCompleted(null, new FileConverterEventArgs());
          break;

        case   MimeType.WORD:
          // Word, PowerPoint and Excel return the result of their own start method.
          return StartWord(inputFilename);

        case   MimeType.POWERPOINT:
          return StartPowerPoint(inputFilename);

        case   MimeType.EXCEL:
          return StartExcel(inputFilename);

        case   MimeType.XPS:
          try
          {
            // A FileNotFoundException while starting XPS is shown to the user and the method
            // returns false; any other exception passes to the caller.
            return StartXPS(inputFilename);
          }
          catch (FileNotFoundException e)
          {
            // Mono has no WPF: StartXPS cannot load (ReachFramework), so XPS is refused as Word is without Office
            MessageBox.Show(e.Message);
            return false;
          }

        default:
          return false;
      }

      // Reached by the types whose conversion was queued or completed inline.
      return true;
    }

    /// <summary>
    /// Exports a Word file to a PDF in the temp directory through Word automation, then converts
    /// that PDF. The document is opened without screen updating or alerts, the PDF is registered
    /// for deletion, and Word is quit whether or not the export succeeds. If the export fails
    /// before the output name is chosen, the error is shown and the method returns false.
    /// </summary>
    private bool StartWord(string inputFilename)
    {
      string l_resultFileName = null;

      Microsoft.Office.Interop.Word.ApplicationClass l_app = null;
      Object l_missing = System.Type.Missing;

      try
      {
        object l_Visible = false;
        object l_file = inputFilename;

        l_app = new Microsoft.Office.Interop.Word.ApplicationClass();
        l_app.ScreenUpdating = false;
        l_app.DisplayAlerts = Microsoft.Office.Interop.Word.WdAlertLevel.wdAlertsNone;
        l_app.Visible = false;

        Microsoft.Office.Interop.Word.WdExportFormat l_ExportFormat = Microsoft.Office.Interop.Word.WdExportFormat.wdExportFormatPDF;

        bool l_X = false;
        Microsoft.Office.Interop.Word.WdExportOptimizeFor l_Y = Microsoft.Office.Interop.Word.WdExportOptimizeFor.wdExportOptimizeForPrint;
        Microsoft.Office.Interop.Word.WdExportRange l_Z = Microsoft.Office.Interop.Word.WdExportRange.wdExportAllDocument;
        int l_A = 0;
        int l_B = 0;
        Microsoft.Office.Interop.Word.WdExportItem l_C = Microsoft.Office.Interop.Word.WdExportItem.wdExportDocumentContent;
        bool l_D = true;    // IncludeDocProps
        bool l_E = true;    // KeepIRM
        Microsoft.Office.Interop.Word.WdExportCreateBookmarks l_F = Microsoft.Office.Interop.Word.WdExportCreateBookmarks.wdExportCreateHeadingBookmarks;
        bool l_G = true;
        bool l_H = true;
        bool l_I = false;
        object l_ReadOnly = true;

        // All arguments are passed by ref. False and true go in the second and third positions,
        // and every other optional argument is Type.Missing.
        Microsoft.Office.Interop.Word.Document l_doc = l_app.Documents.Open(ref l_file, ref l_Visible, ref l_ReadOnly, ref l_missing, ref l_missing,
                                        ref l_missing, ref l_missing, ref l_missing, ref l_missing, ref l_missing, ref l_missing, ref l_missing,
                                        ref l_missing, ref l_missing, ref l_missing, ref l_missing);

        // A new GUID name keeps each export apart from earlier ones in the temp directory.
        l_resultFileName = this._viewer.TmpDirectory + "\\" + System.Guid.NewGuid().ToString() + ".pdf";

        l_doc.ExportAsFixedFormat(l_resultFileName, l_ExportFormat, l_X, l_Y, l_Z, l_A, l_B, l_C, l_D, l_E, l_F, l_G, l_H, l_I, ref l_missing);

        // The PDF is registered for deletion only after the export call has returned.
        AddTmpFileToDelete(l_resultFileName);
      }
      catch (Exception e)
      {
        MessageBox.Show(e.Message);
      }
      finally
      {
        // Quit runs in finally, so the hidden Word instance is closed after a failure too.
        if (l_app != null)
          l_app.Quit(ref l_missing, ref l_missing, ref l_missing);
      }

      if (string.IsNullOrEmpty(l_resultFileName))
        return false;

      // This recursion takes the PDF case, so the exported file is converted like any PDF and its
      // pages belong to this document.
      return ConvertStart(l_resultFileName, MimeType.PDF);
    }

    /// <summary>
    /// Follows the same pattern as StartWord for PowerPoint. The presentation is opened read-only
    /// without a window and exported as a PDF of all slides for print. In finally it is closed and
    /// released before the application is quit and released, and the PDF is then converted.
    /// </summary>
    private bool StartPowerPoint(string inputFilename)
    {
      string l_resultFileName = null;

      Microsoft.Office.Interop.PowerPoint.ApplicationClass l_app = null;
      Microsoft.Office.Interop.PowerPoint.Presentation l_objPres = null;
      Microsoft.Office.Interop.PowerPoint.Presentations l_objPress = null;
      Object l_missing = System.Type.Missing;

      try
      {
        l_app = new Microsoft.Office.Interop.PowerPoint.ApplicationClass();
        l_app.DisplayAlerts = Microsoft.Office.Interop.PowerPoint.PpAlertLevel.ppAlertsNone;

        // Any error from hiding the application is ignored, so the export still runs.
        try
        {
          l_app.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
        }
        catch (Exception) { }

        l_objPress = l_app.Presentations;
        l_objPres = l_objPress.Open(
          inputFilename,
          Microsoft.Office.Core.MsoTriState.msoTrue,
          Microsoft.Office.Core.MsoTriState.msoFalse,
          Microsoft.Office.Core.MsoTriState.msoFalse);

        l_resultFileName = this._viewer.TmpDirectory + "\\" + System.Guid.NewGuid().ToString() + ".pdf";

        l_objPres.ExportAsFixedFormat(
          l_resultFileName,
          Microsoft.Office.Interop.PowerPoint.PpFixedFormatType.ppFixedFormatTypePDF,
          Microsoft.Office.Interop.PowerPoint.PpFixedFormatIntent.ppFixedFormatIntentPrint,
          Microsoft.Office.Core.MsoTriState.msoFalse,
          Microsoft.Office.Interop.PowerPoint.PpPrintHandoutOrder.ppPrintHandoutVerticalFirst,
          Microsoft.Office.Interop.PowerPoint.PpPrintOutputType.ppPrintOutputSlides,
          Microsoft.Office.Core.MsoTriState.msoFalse,
          null,
          Microsoft.Office.Interop.PowerPoint.PpPrintRangeType.ppPrintAll,
          string.Empty,
          true, false, true, true, false,
          System.Type.Missing);

        AddTmpFileToDelete(l_resultFileName);
      }
      catch (Exception e)
      {
        System.Windows.Forms.MessageBox.Show(e.Message);
      }
      finally
      {
        // The presentation is closed and released before Quit, whether or not the export
        // succeeded.
        if (l_objPres != null)
        {
          l_objPres.Close();

          System.Runtime.InteropServices.Marshal.ReleaseComObject(l_objPres);

          l_objPres = null;
        }

        if (null != l_app)
        {
          l_app.Quit();
          System.Runtime.InteropServices.Marshal.ReleaseComObject(l_app);
          l_app = null;
        }
      }

      // An empty name means the export never got as far as choosing an output file.
      if (string.IsNullOrEmpty(l_resultFileName))
        return false;

      return ConvertStart(l_resultFileName, MimeType.PDF);
    }

    private bool StartExcel(string inputFilename)
    {
      return false;
    }

    /// <summary>
    /// Opens the XPS package read-only and registers one page for each page of its fixed document
    /// sequence, all pointing to the same source file; only the first call passes true as the last
    /// argument. The sequence is kept in _docSeqXps, and completion is signalled directly with no
    /// converter.
    /// </summary>
    private bool StartXPS(string inputFilename)
    {
      XpsDocument xpsDoc = new XpsDocument(inputFilename, FileAccess.Read);
      this._docSeqXps = xpsDoc.GetFixedDocumentSequence();

      string[] l_files = new string[1] { inputFilename };

      for (int i = 0; i < ((FixedDocumentSequence)_docSeqXps).DocumentPaginator.PageCount; i++)
      {
        this.PageReady(i + 1, l_files, "", MimeType.XPS, 0, 0, false, inputFilename, 1, 1, -1, false, i == 0);
      }

      this.Document_FileCompleted(null, new FileConverterEventArgs());

      return true;
    }

    /// <summary>
    /// Raises the cs handler with ve when one is attached.
    /// </summary>
    private void SendOnFileCompleted(ViewerEventArgs ve)
    {
      if (cs != null)
        cs(this, ve);
    }
    /// <summary>
    /// Handles one finished page from a converter. A call from another thread is run again on the
    /// viewer's UI thread. The method then sets which pages to render next, records timing, adds
    /// the page through PageReady, jumps to an inserted page, resets the loading cursor for page 1,
    /// and marks the conversion as running.
    /// </summary>
    internal void Document_PageCompleted(object sender, EventArgs e)
    {
      if (_viewer==null)
        return;

      // Invoke blocks the converter thread until the handler has run on the UI thread, so page
      // events are handled one at a time.
      if (_viewer.InvokeRequired)
      {
        EventArgsDel l_d = new EventArgsDel(Document_PageCompleted);
        _viewer.Invoke(l_d, new object[] { sender, e });
        return;
      }

      // The cast sits outside the try, so an argument of another type throws here; the null check
      // only catches a null e.
      FileConverterEventArgs l_pce = (FileConverterEventArgs)e;

      if (l_pce == null)
        return;

      try
      {
        IFileConverter l_converter = (IFileConverter)sender;

        // An InsertAtPageNr of -1 means a normal conversion; any other value places the converted
        // pages after that page of this document.
        bool l_IsInsert = l_converter.InsertAtPageNr != -1;

        string l_requestedPages;
        // The list starts with the current page and alternates outwards, up to 24 pages each way,
        // staying between 1 and the page count. Example: current page 3 of 10 gives
        // 3;2;4;1;5;6;7;8;9;10.
        l_requestedPages = this.CurrentPage.ToString();
        for (int i = 1; i < 25; i++)
        {
          if (this.CurrentPage - i > 0)
            l_requestedPages += ";" + (this.CurrentPage - i).ToString();

          if (this.CurrentPage + i <= _pageCanvasList.Count)
            l_requestedPages += ";" + (this.CurrentPage + i).ToString();
        }

        l_converter.RequestedPages = l_requestedPages;
        int l_currentPageNr = 0;

        // Example: when inserting at page 3, the converter's page 1 becomes page 4 of this
        // document.
        if (l_converter.InsertAtPageNr == -1)
          l_currentPageNr = l_pce.CurrentPageNr;
        else
        {
          l_currentPageNr = l_pce.CurrentPageNr + l_converter.InsertAtPageNr;
        }

        if (_viewer.Statistics != null)
        {
          // Open time is measured from _openTime on the source's page 1 only. Each page's
          // generation time is the gap since the previous page, or since the conversion started.
          if (l_pce.CurrentPageNr == 1)
          {
            TimeSpan ts = DateTime.Now - _openTime;
            _viewer.Statistics.SetProperty(string.Format("{0}: document open time", l_converter.SourceFileName), string.Format("{0}.{1:D3} ms", ts.Seconds, ts.Milliseconds));
          }
          TimeSpan ts2 = DateTime.Now - _converterTime;
          _viewer.Statistics.SetProperty(string.Format("{0}: page generation time {1:D3}", l_converter.SourceFileName, l_pce.CurrentPageNr), string.Format("{0}.{1:D3} ms", ts2.Seconds, ts2.Milliseconds));
          _converterTime = DateTime.Now;
        }

        // In vector mode, for EMF-converted types, the first page event also loads the converter's
        // current result files through PageReady with page number 0 and sets OriginPageCount. That
        // first event is page 1 when the total is unknown (-1), or any event reporting a single
        // generated page.
        if (_renderMode == RenderMode.VECTOR && Global.IsEMFConverted(l_converter.SourceMimeType))
        {
          if (l_pce.NumGeneratedPages == -1 && l_pce.CurrentPageNr == 1 || l_pce.NumGeneratedPages == 1)
          {
            string[] l_files = GetCurrentFileResult(l_converter.DestFileName, l_converter.SourceMimeType, 0, _viewer.RenderMode);

            if (l_files != null)
            {
              this.PageReady(0, l_files, "", l_converter.SourceMimeType, 30, 30, l_IsInsert, l_converter.SourceFileName, 0, l_pce.PageCount, -1, false, false);
            }
            OriginPageCount = l_pce.PageCount;
          }
        }

        // The page is registered with the converter's destination name as its base, plus its image
        // size, flags and hidden state. The last argument is the same first-page test as above.
        this.PageReady(
          l_currentPageNr,
          new string[] { },
          l_converter.DestFileName,
          l_converter.SourceMimeType,
          l_pce.ImageWidth,
          l_pce.ImageHeight,
          l_IsInsert,
          l_converter.SourceFileName,
          l_pce.CurrentPageNr,
          l_pce.PageCount,
          l_pce.Flags,
          l_pce.Hidden,
          (l_pce.NumGeneratedPages == -1 && l_pce.CurrentPageNr == 1 || l_pce.NumGeneratedPages == 1));

        // After an insert, the view jumps to the canvas held in _insertAtPagecanvas; clearing the
        // field makes this happen once.
        if (l_converter.InsertAtPageNr != -1 && _insertAtPagecanvas != null)
        {
          this.GotoPage(_insertAtPagecanvas.PageNr);
          _insertAtPagecanvas = null;
        }

        // The loading cursor is reset only when this document is shown, while thumbnails are
        // synchronized on page 1 either way.
        if (l_currentPageNr == 1)
        {
          if (_viewer.CurrentDocument == this)
            _viewer.ResetLoadingCursor();

          _viewer.SynchronThumbnail();
        }

        // Each page event sets the state to running.
        _convertionState = ConvertionState.ConvertionRunning;

        // The time since the previous page is recorded, then the stopwatch restarts for the next
        // page.
        _viewer.pageStatistic.Add(_stopWatch.ElapsedMilliseconds);

        // performance test--------------
        _stopWatch.Reset();
        _stopWatch.Start();
        // ----------------------------
      }
      catch (Exception)
      {
      }
    }
}
}
